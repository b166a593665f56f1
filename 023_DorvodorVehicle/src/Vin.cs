/*
 * Validates and decodes 17-character vehicle identification strings using lookup tables that the
 * static constructor builds once. Country, manufacturer and model year each come from one table,
 * keyed by the first character, the first three characters and the character at index 9. The check
 * digit is found by a three-step pipeline: ConvertVinCharsTo maps each character to a number,
 * AddWeightsToVinPositions multiplies by a per-position weight, and GetCheckDigitFromWeighedValues
 * takes the sum modulo 11. CalculateVinCheckDigit uses that pipeline to write the check position,
 * and CheckIsValid uses it to verify one. Instances store the normalized string and forward to the
 * static methods.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Dorvodor.Vehicle
{
    /// <summary>
    /// Holds one normalized VIN string plus the validation status computed when the instance was
    /// built; all decoding and checking is done by static members so callers can also use them
    /// without an instance.
    /// </summary>
    public class Vin
    {

        /// <summary>
        /// Zero-based index of the character looked up in DictCountryOfOrigin.
        /// </summary>
        private const int CountryOfOriginKeyIndex = 0;
        /// <summary>
        /// Zero-based index of the character looked up in DictModelYear; a string needs at least
        /// ten characters for a year to be returned.
        /// </summary>
        private const int ModelYearKeyIndex = 9;
        /// <summary>
        /// The manufacturer key is the substring of MfgKeyLength characters starting here, i.e. the
        /// first three characters.
        /// </summary>
        private const int MfgKeyStartIndex = 0;
        private const int MfgKeyLength = 3;

        /// <summary>
        /// Multipliers applied position by position in AddWeightsToVinPositions; its 17 entries
        /// match a full-length VIN, and index 8 (the check position) has weight 0 so that character
        /// never affects the sum.
        /// </summary>
        private static readonly List<byte> VinWeights;

        /// <summary>
        /// Numeric value of each letter for the check-digit sum. Digits are not listed because
        /// ConvertVinCharsTo parses them directly; I, O and Q have no entry and so count as 0
        /// there.
        /// </summary>
        private static readonly Dictionary<char, byte> VinNumberValues;

        /// <summary>
        /// Maps the character at index 9 to a single year between 1990 and 2019. Keys '0', 'I',
        /// 'O', 'Q', 'U' and 'Z' are absent, so those characters yield no year.
        /// </summary>
        private static readonly Dictionary<char, int> DictModelYear;

        /// <summary>
        /// Maps the first character to a country name; characters without an entry give an empty
        /// result.
        /// </summary>
        private static readonly Dictionary<char, string> DictCountryOfOrigin;

        /// <summary>
        /// Maps the first three upper-case characters to a manufacturer name; several values hold
        /// more than one name separated by commas.
        /// </summary>
        private static readonly Dictionary<string, string> DictManufacturer;

        /// <summary>
        /// Accepts one or more characters from 0-9 and the letters other than I, O and Q, in either
        /// case, and nothing else, so spaces or punctuation fail the match.
        /// </summary>
        private static readonly Regex VinRegexValidCharacters;
        /// <summary>
        /// Matches one digit followed by the same digit 16 more times, i.e. a run of 17 identical
        /// digits anywhere in the string.
        /// </summary>
        private static readonly Regex VinRegexRepeatingNumber;
        /// <summary>
        /// Used on a single-character string, so it matches only when that character is a digit or
        /// an upper-case X.
        /// </summary>
        private static readonly Regex CheckDigitRegex;

        #region Constructors
        /// <summary>
        /// Runs once before first use of the class and fills every lookup table and regex; all
        /// other static members read these without further checks.
        /// </summary>
        static Vin()
        {
            #region prime weighted list

            // Example of how weights combine: for 1M8GDM9AXKP042788 the character values are
            // 1,4,8,7,4,4,9,1,0,2,7,0,4,2,7,8,8, and the products with these weights sum to 351.
            VinWeights = new List<byte>
            {
                8,
                7,
                6,
                5,
                4,
                3,
                2,
                10,
                0,
                9,
                8,
                7,
                6,
                5,
                4,
                3,
                2
            };

            #endregion prime weighted list

            #region prime number list

            // Letters map to values 1 through 9 in repeating runs; for example A and J both give
            // 1, and S gives 2.
            VinNumberValues = new Dictionary<char, byte>
            {
                {'A', 1},
                {'B', 2},
                {'C', 3},
                {'D', 4},
                {'E', 5},
                {'F', 6},
                {'G', 7},
                {'H', 8},
                {'J', 1},
                {'K', 2},
                {'L', 3},
                {'M', 4},
                {'N', 5},
                {'P', 7},
                {'R', 9},
                {'S', 2},
                {'T', 3},
                {'U', 4},
                {'V', 5},
                {'W', 6},
                {'X', 7},
                {'Y', 8},
                {'Z', 9}
            };

            #endregion prime number list

            #region prime dictModelYear list

            // For example, a VIN whose index-9 character is K decodes to 2019, and one with L
            // decodes to 1990.
            DictModelYear = new Dictionary<char, int>
            {
                {'1', 2001},
                {'2', 2002},
                {'3', 2003},
                {'4', 2004},
                {'5', 2005},
                {'6', 2006},
                {'7', 2007},
                {'8', 2008},
                {'9', 2009},
                {'A', 2010},
                {'B', 2011},
                {'C', 2012},
                {'D', 2013},
                {'E', 2014},
                {'F', 2015},
                {'G', 2016},
                {'H', 2017},
                {'J', 2018},
                {'K', 2019},
                {'L', 1990},
                {'M', 1991},
                {'N', 1992},
                {'P', 1993},
                {'R', 1994},
                {'S', 1995},
                {'T', 1996},
                {'V', 1997},
                {'W', 1998},
                {'X', 1999},
                {'Y', 2000}
            };

            #endregion prime dictModelYear list

            #region prime dictCountryOfOrigin list

            // For example, a leading 1, 4 or 5 all decode to UNITED STATES, while 7, 8 and 0 have
            // no entry and decode to an empty string.
            DictCountryOfOrigin = new Dictionary<char, string>
            {
                {'1', "UNITED STATES"},
                {'2', "CANADA"},
                {'3', "MEXICO"},
                {'4', "UNITED STATES"},
                {'5', "UNITED STATES"},
                {'6', "AUSTRALIA"},
                {'9', "BRAZIL"},
                {'J', "JAPAN"},
                {'K', "KOREA"},
                {'L', "CHINA, TAIWAN"},
                {'M', "THAILAND"},
                {'R', "SAUDI ARABIA"},
                {'S', "UNITED KINGDOM"},
                {'T', "HUNGARY"},
                {'V', "FRANCE"},
                {'W', "GERMANY"},
                {'X', "RUSSIAN FEDERATION"},
                {'Y', "BELGIUM, SWEDEN"},
                {'Z', "ITALY"}
            };

            #endregion prime dictCountryOfOrigin list

            #region prime dictManufacturer list

            // For example, a VIN starting with 1M8 decodes to MCI; lookups are exact on all three
            // characters, so a prefix not listed returns an empty string.
            DictManufacturer = new Dictionary<string, string>
            {
                {"10T", "Ottawa"},
                {"137", "AM General,Hummer"},
                {"15G", "Gillig"},
                {"17N", "John Deere"},
                {"18X", "WRV"},
                {"19U", "Acura"},
                {"1A4", "Chrysler"},
                {"1A8", "Chrysler"},
                {"1AC", "AMC"},
                {"1AM", "AMC"},
                {"1B3", "Dodge"},
                {"1B4", "Dodge"},
                {"1B6", "Dodge"},
                {"1B7", "Dodge"},
                {"1BA", "Blue Bird"},
                {"1BB", "Blue Bird"},
                {"1BD", "Blue Bird"},
                {"1C3", "Chrysler"},
                {"1C4", "Chrysler"},
                {"1C8", "Chrysler"},
                {"1C9", "Chance"},
                {"1CY", "Crane Carrier"},
                {"1D3", "Dodge"},
                {"1D4", "Dodge"},
                {"1D5", "Dodge"},
                {"1D7", "Dodge"},
                {"1D8", "Dodge"},
                {"1EC", "Fleetwood"},
                {"1F1", "Ford"},
                {"1F6", "Ford"},
                {"1FA", "Ford"},
                {"1FB", "Ford"},
                {"1FC", "Ford"},
                {"1FD", "Ford"},
                {"1FE", "Ford"},
                {"1FM", "Ford"},
                {"1FT", "Ford"},
                {"1FU", "Freightliner"},
                {"1FV", "Freightliner"},
                {"1G1", "Chevrolet"},
                {"1G2", "Pontiac"},
                {"1G3", "Oldsmobile"},
                {"1G4", "Buick"},
                {"1G5", "GMC,Pontiac"},
                {"1G6", "Cadillac"},
                {"1G8", "Chevrolet,Saturn"},
                {"1GA", "Chevrolet"},
                {"1GB", "Chevrolet"},
                {"1GC", "Chevrolet"},
                {"1GD", "GMC"},
                {"1GE", "Cadillac"},
                {"1GF", "Flexible"},
                {"1GG", "Isuzu"},
                {"1GH", "GMC,Oldsmobile"},
                {"1GJ", "GMC"},
                {"1GK", "GMC"},
                {"1GM", "Pontiac"},
                {"1GN", "Chevrolet"},
                {"1GT", "GMC"},
                {"1GY", "Cadillac"},
                {"1HG", "Honda"},
                {"1HS", "International"},
                {"1HT", "International"},
                {"1HV", "International"},
                {"1J4", "Jeep"},
                {"1J7", "Jeep"},
                {"1J8", "Jeep"},
                {"1JC", "AMC,Jeep"},
                {"1JD", "AMC"},
                {"1JT", "AMC,Jeep"},
                {"1L1", "Lincoln"},
                {"1LN", "Lincoln"},
                {"1M1", "Mack"},
                {"1M2", "Mack"},
                {"1M3", "Mack"},
                {"1M8", "MCI"},
                {"1ME", "Mercury"},
                {"1MR", "Lincoln"},
                {"1N4", "Nissan"},
                {"1N6", "Datsun,Nissan"},
                {"1N9", "Neoplan"},
                {"1NK", "Kenworth"},
                {"1NP", "Peterbilt"},
                {"1NX", "Toyota"},
                {"1P3", "Plymouth"},
                {"1P4", "Plymouth"},
                {"1P7", "Plymouth"},
                {"1P9", "Panoz"},
                {"1RF", "Roadmaster"},
                {"1S9", "Saleen"},
                {"177", "Thomas"},
                {"1T8", "Thomas"},
                {"1TU", "TMC"},
                {"1V1", "Volkswagen"},
                {"1VW", "Volkswagen"},
                {"1WA", "Autostar"},
                {"1WB", "Autostar"},
                {"1WU", "White Volvo"},
                {"1WV", "Winnebago"},
                {"1XK", "Kenworth"},
                {"1XM", "AMC"},
                {"1XP", "Peterbilt"},
                {"1Y1", "Chevrolet,Geo"},
                {"1YV", "Mazda"},
                {"1Z3", "Mitsubishi"},
                {"1Z5", "Mitsubishi"},
                {"1Z7", "Mitsubishi"},
                {"1ZV", "Ford"},
                {"1ZW", "Mercury"},
                {"2A3", "Chrysler"},
                {"2A4", "Chrysler"},
                {"2A8", "Chrysler"},
                {"2B1", "Orion"},
                {"2B3", "Dodge"},
                {"2B4", "Dodge"},
                {"2B5", "Dodge"},
                {"2B6", "Dodge"},
                {"2B7", "Dodge"},
                {"2B8", "Dodge"},
                {"2BC", "AMC,Jeep"},
                {"2C1", "Chevrolet,Geo"},
                {"2C3", "Chrysler"},
                {"2C4", "Chrysler"},
                {"2C7", "Pontiac"},
                {"2C8", "Chrysler"},
                {"2CC", "AMC,Eagle"},
                {"2CK", "Geo,Pontiac"},
                {"2CM", "AMC"},
                {"2CN", "Chevrolet,Geo"},
                {"2D4", "Dodge"},
                {"2D6", "Dodge"},
                {"2D7", "Dodge"},
                {"2D8", "Dodge"},
                {"2E3", "Eagle"},
                {"2FA", "Ford"},
                {"2FD", "Ford"},
                {"2FM", "Ford"},
                {"2FT", "Ford"},
                {"2FU", "Freightliner"},
                {"2FV", "Freightliner"},
                {"2FW", "Sterling"},
                {"2FZ", "Sterling"},
                {"2G0", "GMC"},
                {"2G1", "Chevrolet"},
                {"2G2", "Pontiac"},
                {"2G3", "Oldsmobile"},
                {"2G4", "BuickX"},
                {"2G5", "GMC"},
                {"2G7", "Pontiac"},
                {"2G8", "Chevrolet"},
                {"2GA", "Chevrolet"},
                {"2GB", "Chevrolet"},
                {"2GD", "GMC"},
                {"2GJ", "GMC"},
                {"2GK", "GMC"},
                {"2GN", "Chevrolet"},
                {"2GT", "GMC"},
                {"2HG", "Honda"},
                {"2HH", "Acura"},
                {"2HJ", "Honda"},
                {"2HK", "Honda"},
                {"2HM", "Hyundai"},
                {"2HN", "Acura"},
                {"2HS", "International"},
                {"2HT", "International"},
                {"2J4", "Jeep"},
                {"2LM", "Lincoln"},
                {"2M2", "Mack"},
                {"2ME", "Mercury"},
                {"2MH", "Mercury"},
                {"2MR", "Mercury"},
                {"2NK", "Kenworth"},
                {"2NP", "Peterbilt"},
                {"2P3", "Plymouth"},
                {"2P4", "Plymouth"},
                {"2P5", "Plymouth"},
                {"2P9", "Prevost"},
                {"2PC", "Prevost"},
                {"2S2", "Suzuki"},
                {"2S3", "Suzuki"},
                {"2T1", "Toyota"},
                {"2T2", "Lexus"},
                {"2WK", "Western Star Trucks"},
                {"2WL", "Western Star Trucks"},
                {"2XK", "Kenworth"},
                {"2XM", "Eagle"},
                {"2XP", "Peterbilt"},
                {"3A4", "Chrysler"},
                {"3A8", "Chrysler"},
                {"3AB", "Dina"},
                {"3AK", "Freightliner"},
                {"3AL", "Freightliner"},
                {"3B3", "Dodge"},
                {"3B4", "Dodge"},
                {"3B6", "Dodge"},
                {"3B7", "Dodge"},
                {"3BK", "Kenworth"},
                {"3BP", "Peterbilt"},
                {"3C3", "Chrysler"},
                {"3C4", "Chrysler"},
                {"3C8", "Chrysler"},
                {"3CA", "Chrysler"},
                {"3D3", "Dodge"},
                {"3D5", "Dodge"},
                {"3D6", "Dodge"},
                {"3D7", "Dodge"},
                {"3FA", "Ford"},
                {"3FC", "Ford"},
                {"3FD", "Ford"},
                {"3FE", "Ford,Freightliner"},
                {"3FR", "Ford"},
                {"3FT", "Ford"},
                {"3G1", "Chevrolet"},
                {"3G2", "Pontiac"},
                {"3G4", "Buick"},
                {"3G5", "Buick"},
                {"3G7", "Pontiac"},
                {"3GB", "Chevrolet"},
                {"3GC", "Chevrolet"},
                {"3GD", "GMC"},
                {"3GE", "Chevrolet"},
                {"3GK", "GMC"},
                {"3GN", "Chevrolet"},
                {"3GT", "GMC"},
                {"3GY", "Cadillac"},
                {"3HA", "International"},
                {"3HG", "Honda"},
                {"3HM", "Honda"},
                {"3HS", "International"},
                {"3HT", "International"},
                {"3LN", "Lincoln"},
                {"3MA", "Mercury"},
                {"3ME", "Mercury"},
                {"3N1", "Nissan"},
                {"3NK", "Kenworth"},
                {"3NM", "Peterbilt"},
                {"3P3", "Plymouth"},
                {"3TM", "Toyota"},
                {"3VW", "Volkswagen"},
                {"3WK", "Kenworth"},
                {"45V", "Utilimaster"},
                {"46G", "Gillig"},
                {"49H", "Sterling"},
                {"4A3", "Mitsubishi"},
                {"4A4", "Mitsubishi"},
                {"4B3", "Dodge"},
                {"4C3", "Chrysler"},
                {"4CD", "Oshkosh"},
                {"4DR", "International"},
                {"4E3", "Eagle"},
                {"4F2", "Mazda"},
                {"4F4", "Mazda"},
                {"4G1", "Chevrolet"},
                {"4G2", "Pontiac"},
                {"4GD", "GMC"},
                {"4GT", "Isuzu"},
                {"4JG", "Mercedes-Benz"},
                {"4KB", "Chevrolet"},
                {"4KD", "GMC"},
                {"4KL", "Isuzu"},
                {"4M2", "Mercury"},
                {"4N1", "Nissan"},
                {"4N2", "Nissan"},
                {"4NU", "Isuzu"},
                {"4P3", "Plymouth"},
                {"4S1", "Isuzu"},
                {"4S2", "Isuzu"},
                {"4S3", "Subaru"},
                {"4S4", "Subaru"},
                {"4S6", "Honda"},
                {"4S7", "Spartan"},
                {"4SL", "Magnum"},
                {"4T1", "Toyota"},
                {"4T3", "Toyota"},
                {"4TA", "Toyota"},
                {"4US", "BMW"},
                {"4UZ", "Freightliner"},
                {"4V1", "Volvo"},
                {"4V2", "Volvo"},
                {"4V4", "Volvo"},
                {"4V5", "Volvo"},
                {"4VA", "Volvo"},
                {"4VG", "Volvo"},
                {"4VH", "Volvo"},
                {"4VL", "Volvo"},
                {"4VM", "Volvo"},
                {"4VZ", "Spartan"},
                {"5AS", "GEM"},
                {"5B4", "Workhorse"},
                {"5CK", "Western Star Trucks"},
                {"5FN", "Honda"},
                {"5FY", "New Flyer"},
                {"5GA", "Buick"},
                {"5GR", "Hummer"},
                {"5GT", "Hummer"},
                {"5GZ", "Saturn"},
                {"5J6", "Honda"},
                {"5J8", "Acura"},
                {"5KJ", "Western Star Trucks"},
                {"5KK", "Western Star Trucks"},
                {"5LM", "Lincoln"},
                {"5LT", "Lincoln"},
                {"5N1", "Nissan"},
                {"5N3", "Infiniti"},
                {"5NM", "Hyundai"},
                {"5NP", "Hyundai"},
                {"5PV", "Hino"},
                {"5S3", "Saab"},
                {"5SX", "Amercian LeFrance"},
                {"5T4", "Workhorse"},
                {"5TB", "Toyota"},
                {"5TD", "Toyota"},
                {"5TE", "Toyota"},
                {"5TF", "Toyota"},
                {"5UM", "BMW"},
                {"5UX", "BMW"},
                {"5Y2", "Pontiac"},
                {"6G2", "Pontiac"},
                {"6MM", "Mitsubishi"},
                {"6MP", "Mercury"},
                {"9BF", "Ford"},
                {"9BW", "Volkswagen"},
                {"9DW", "Volkswagen"},
                {"J81", "Chevrolet,Geo"},
                {"J87", "Isuzu"},
                {"J8B", "Chevrolet"},
                {"J8D", "GMC"},
                {"J8Z", "Chevrolet"},
                {"JA3", "Mitsubishi"},
                {"JA4", "Mitsubishi"},
                {"JA7", "Mitsubishi"},
                {"JAA", "Isuzu"},
                {"JAB", "Isuzu"},
                {"JAC", "Isuzu"},
                {"JAE", "Acura"},
                {"JAL", "Isuzu"},
                {"JB3", "Dodge"},
                {"JB4", "Dodge"},
                {"JB7", "Dodge"},
                {"JC2", "Ford"},
                {"JD1", "Daihatsu"},
                {"JD2", "Daihatsu"},
                {"JE3", "Eagle"},
                {"JF1", "Subaru"},
                {"JF2", "Subaru"},
                {"JF3", "Subaru"},
                {"JF4", "Saab"},
                {"JG1", "Chevrolet,Geo"},
                {"JG7", "Pontiac"},
                {"JGC", "Geo"},
                {"JH4", "Acura"},
                {"JHB", "Hino"},
                {"JHL", "Honda"},
                {"JHM", "Honda"},
                {"JJ3", "Chrysler"},
                {"JL6", "Mitsubishi"},
                {"JLS", "Sterling"},
                {"JM1", "Mazda"},
                {"JM2", "Mazda"},
                {"JM3", "Mazda"},
                {"JN1", "Datsun,Nissan"},
                {"JN3", "Nissan"},
                {"JN4", "Nissan"},
                {"JN6", "Datsun,Nissan"},
                {"JN8", "Nissan"},
                {"JNA", "Nissan"},
                {"JNK", "Infiniti"},
                {"JNR", "Infiniti"},
                {"JNX", "Infiniti"},
                {"JP3", "Plymouth"},
                {"JP4", "Plymouth"},
                {"JP7", "Plymouth"},
                {"JR2", "Isuzu"},
                {"JS2", "Suzuki"},
                {"JS3", "Suzuki"},
                {"JS4", "Suzuki"},
                {"JT2", "Toyota"},
                {"JT3", "Toyota"},
                {"JT4", "Toyota"},
                {"JT5", "Toyota"},
                {"JT6", "Lexus"},
                {"JT8", "Lexus"},
                {"JTD", "Toyota"},
                {"JTE", "Toyota"},
                {"JTH", "Lexus"},
                {"JTJ", "Lexus"},
                {"JTK", "Scion"},
                {"JTL", "Scion"},
                {"JTM", "Toyota"},
                {"JTN", "Toyota"},
                {"JW6", "Mitsubishi"},
                {"JW7", "Mitsubishi"},
                {"KL1", "Chevrolet"},
                {"KL2", "Pontiac"},
                {"KL5", "Suzuki"},
                {"KL7", "Asuna"},
                {"KLA", "Daewoo"},
                {"KM8", "Hyundai"},
                {"KMF", "Hyundai"},
                {"KMH", "Hyundai"},
                {"KNA", "Kia"},
                {"KND", "Hyundai,Kia"},
                {"KNJ", "Ford"},
                {"KPH", "Mitsubishi"},
                {"LES", "Isuzu"},
                {"LM5", "Isuzu"},
                {"ML3", "Dodge"},
                {"RSA", "Freightliner"},
                {"RSB", "Freightliner"},
                {"SA9", "Morgan"},
                {"SAJ", "Jaguar"},
                {"SAL", "Land Rover"},
                {"SAT", "Triumph"},
                {"SAX", "Sterling"},
                {"SCA", "Rolls-Royce"},
                {"SCB", "Bentley"},
                {"SCC", "Lotus"},
                {"SCF", "Aston Martin"},
                {"SHH", "Honda"},
                {"SHS", "Honda"},
                {"TRU", "Audi"},
                {"VF1", "Eagle"},
                {"VF3", "Peugeot"},
                {"VG6", "Mack"},
                {"W06", "Cadillac"},
                {"WA1", "Audi"},
                {"WAU", "Audi"},
                {"WBA", "BMW"},
                {"WBS", "BMW"},
                {"WBX", "BMW"},
                {"WD0", "Dodge"},
                {"WD1", "Dodge"},
                {"WD2", "Dodge"},
                {"WD5", "Dodge"},
                {"WD8", "Dodge"},
                {"WDB", "Maybach,Mercedes-Benz"},
                {"WDC", "Mercedes-Benz"},
                {"WDD", "Mercedes-Benz"},
                {"WDP", "Dodge"},
                {"WDX", "Dodge"},
                {"WDY", "Dodge"},
                {"WF1", "Merkur"},
                {"WKK", "Fahrzeugwerke"},
                {"WME", "Mercedes-Benz"},
                {"WMW", "Mini"},
                {"WP0", "Porsche"},
                {"WP1", "Porsche"},
                {"WUA", "Audi"},
                {"WV2", "Volkswagen"},
                {"WV3", "Volkswagen"},
                {"WVG", "Volkswagen"},
                {"WVW", "Volkswagen"},
                {"XTA", "Lada"},
                {"YB3", "Volvo"},
                {"YS3", "Saab"},
                {"YV1", "Volvo"},
                {"YV2", "Volvo"},
                {"YV4", "Volvo"},
                {"YV5", "Volvo"},
                {"ZA9", "Lamborghini"},
                {"ZAM", "Maserati"},
                {"ZAR", "Alfa Romeo"},
                {"ZC2", "Chrysler"},
                {"ZFA", "Fiat"},
                {"ZFF", "Ferrari"},
                {"ZHW", "Lamborghini"}
            };

            #endregion prime dictManufacturer list

            // Compiled once here and shared by every call to CheckIsValid.
            VinRegexValidCharacters = new Regex("^[a-hj-npr-zA-HJ-NPR-Z0-9]+$");
            VinRegexRepeatingNumber = new Regex("([0-9])\\1{16}");
            CheckDigitRegex = new Regex("[0-9X]$");
        }

        #region "Constructors"
        /// <summary>
        /// Creates an instance with an empty string, whose status is therefore
        /// VinCheckStatus.Empty.
        /// </summary>
        public Vin()
        {
            vinString = string.Empty;
            CheckStatus = CheckIsValid(vinString);
        }

        /// <summary>
        /// Normalizes the input first, filling the check digit where CalculateVinCheckDigit decides
        /// to, and then validates the normalized result, so a 17-character input with X or a letter
        /// at position 8 can come out Valid.
        /// </summary>
        public Vin(string vinString)
        {
            this.vinString = CalculateVinCheckDigit(vinString);
            CheckStatus = CheckIsValid(this.vinString);
        }
        #endregion "Constructors"
        #endregion Constructors

        /// <summary>
        /// Holds the normalized form returned by CalculateVinCheckDigit: trimmed and upper-cased,
        /// or empty for null or empty input.
        /// </summary>
        private string vinString;
        /// <summary>
        /// Set only by the constructors; the VinString setter does not change it, while the
        /// instance CheckIsValid() recomputes from the current string.
        /// </summary>
        public VinCheckStatus CheckStatus { get; private set; }
        #region "Properties"
        /// <summary>
        /// True only when CheckStatus equals VinCheckStatus.Valid; every other status, including
        /// Empty, gives false.
        /// </summary>
        public bool IsValid
        {
            get { return ((CheckStatus == VinCheckStatus.Valid) ? true : false); }
        }

        public string VinString
        {
            get
            {
                return vinString;
            }
            set
            {
                // Passes the assigned value through the same normalization as the constructor, so
                // a null assignment stores an empty string.
                vinString = CalculateVinCheckDigit(value);
            }
        }
        /// <summary>
        /// Returns the stored string trimmed and upper-cased, or an empty string when it is null or
        /// empty.
        /// </summary>
        public string Trimmed
        {

            get
            {
                if (string.IsNullOrEmpty(VinString))
                {
                    return string.Empty;
                }
                return VinString.Trim().ToUpper();
            }
        }
        #endregion "Properties"

        #region static methods

        #region GetCountryOfOrigin (static)
        /// <summary>
        /// Decodes the country from the first character after trimming and upper-casing, returning
        /// an empty string for null, blank or unlisted input; for example "1M8GDM9AXKP042788" gives
        /// UNITED STATES.
        /// </summary>
        public static string GetCountryOfOrigin(string vinString)
        {
            if (string.IsNullOrEmpty(vinString))
            {
                return string.Empty;
            }

            // Trimming comes before the character lookup so leading spaces do not become the key,
            // and upper-casing makes lower-case letters match the table keys.
            vinString = vinString.Trim().ToUpper();
            if (string.IsNullOrEmpty(vinString))
            {
                return string.Empty;
            }

            // Guards the indexed read below; after the blank check this only fires if the key
            // index were set above zero.
            if (vinString.Length <= CountryOfOriginKeyIndex)
            {
                return string.Empty;
            }
            string result;

            return DictCountryOfOrigin.TryGetValue(vinString[CountryOfOriginKeyIndex], out result) ? result : string.Empty;
        }
        #endregion GetCountryOfOrigin (static)

        #region GetModelYear (static)
        /// <summary>
        /// Returns the model year as a number, or 0 when the input is null, blank, shorter than ten
        /// characters after trimming, or has an unlisted character at index 9.
        /// </summary>
        public static int GetModelYear(string vinString)
        {
            if (string.IsNullOrEmpty(vinString))
            {
                return 0;
            }

            vinString = vinString.Trim().ToUpper();
            if (string.IsNullOrEmpty(vinString))
            {
                return 0;
            }

            // Index 9 needs a length of at least 10, so a string of 9 or fewer characters returns
            // 0 instead of throwing.
            if (vinString.Length <= ModelYearKeyIndex)
            {
                return 0;
            }

            int result;
            return DictModelYear.TryGetValue(vinString[ModelYearKeyIndex], out result) ? result : 0;
        }
        #endregion GetModelYear (static)

        #region GetManufacturer (static)
        /// <summary>
        /// Returns the manufacturer for the first three characters after trimming and upper-casing,
        /// or an empty string for null, blank, too-short or unlisted input.
        /// </summary>
        public static string GetManufacturer(string vinString)
        {
            if (string.IsNullOrEmpty(vinString))
            {
                return string.Empty;
            }

            vinString = vinString.Trim().ToUpper();
            if (string.IsNullOrEmpty(vinString))
            {
                return string.Empty;
            }

            // The input must have at least four characters; an exactly three-character string such
            // as "1M8" returns an empty string even though it is a table key.
            if (vinString.Length <= MfgKeyLength)
            {
                return string.Empty;
            }

            // Takes characters 0 to 2, e.g. "1M8" from "1M8GDM9AXKP042788", which maps to MCI.
            var key = vinString.Substring(MfgKeyStartIndex, MfgKeyLength);
            string result;

            return DictManufacturer.TryGetValue(key, out result) ? result : string.Empty;
        }
        #endregion GetManufacturer (static)

        
        #region ConvertVin (static)
        /// <summary>
        /// Public entry point to the same normalization used by the constructor and the VinString
        /// setter.
        /// </summary>
        public static string ConvertVin(string vin)
        {
            return CalculateVinCheckDigit(vin);
        }
        #endregion ConvertVin (static)

        #region CheckIsValid (static)
        /// <summary>
        /// Returns the first failing status in a fixed order: empty, invalid characters, 17
        /// repeated digits, too short, too long, bad check-digit character, mismatching check
        /// digit; otherwise Valid. The input is not trimmed, so surrounding spaces give
        /// InvalidCharacters.
        /// </summary>
        public static VinCheckStatus CheckIsValid(string vin)
        {
            // Null and the empty string both report Empty; the length test adds nothing beyond
            // IsNullOrEmpty.
            if (string.IsNullOrEmpty(vin) || vin.Length == 0)
            {
                return VinCheckStatus.Empty;
            }

            // Upper-casing lets a lower-case x at position 8 pass CheckDigitRegex, which only
            // accepts an upper-case X.
            vin = vin.ToUpper();

            if (!VinRegexValidCharacters.IsMatch(vin))
            {
                return VinCheckStatus.InvalidCharacters;
            }

            // Runs before the length checks, so any string containing 17 identical digits reports
            // RepeatingNumber even if it is 18 characters or longer.
            if (VinRegexRepeatingNumber.IsMatch(vin))
            {
                return VinCheckStatus.RepeatingNumber;
            }

            // Reached only by strings made of valid characters, so "ABC" reports TooShort rather
            // than any other status.
            if (vin.Length < 17)
            {
                return VinCheckStatus.TooShort;
            }

            if (vin.Length > 17)
            {
                return VinCheckStatus.TooLong;
            }

            // Position 8 must be a digit or X before the sum is computed; a letter there reports
            // InvalidCheckDigit here without reaching the comparison.
            if (!CheckDigitRegex.IsMatch(vin[8].ToString()))
            {
                return VinCheckStatus.InvalidCheckDigit;
            }

            var vinArray = vin.ToCharArray();

            // Runs the conversion, weighting and modulo-11 steps in that order; the result is 0 to
            // 10.
            var digit = GetCheckDigitFromWeighedValues(AddWeightsToVinPositions(ConvertVinCharsTo(vinArray)));

            // A remainder of 10 cannot be shown as one digit, so it is written as X; for
            // 1M8GDM9AXKP042788 the sum 351 leaves 10 after dividing by 11 (11 × 31 = 341), giving
            // X.
            var computedDigit = digit == 10 ? "X" : digit.ToString();

            // Compares the character actually at position 8 with the computed one; a match on
            // 1M8GDM9AXKP042788 (X against X) leads to Valid.
            if (string.Compare(vinArray[8].ToString(), computedDigit, System.StringComparison.OrdinalIgnoreCase) != 0)
            {
                return VinCheckStatus.InvalidCheckDigit;
            }

            return VinCheckStatus.Valid;
        }
        #endregion CheckIsValid (static)

        #endregion static methods

        #region "Instance methods"

        #region GetCountryOfOrigin
        /// <summary>
        /// Uses the stored, already normalized string; returns an empty string when the country
        /// character has no entry.
        /// </summary>
        public string GetCountryOfOrigin()
        {
            return GetCountryOfOrigin(VinString);
        }
        #endregion GetCountryOfOrigin

        #region GetManufacturer

        public string GetManufacturer()
        {
            return GetManufacturer(VinString);
        }

        #endregion GetManufacturer

        #region GetModelYear

        /// <summary>
        /// Returns the year as text, turning the static method's 0 (no year found) into an empty
        /// string.
        /// </summary>
        public string GetModelYear()
        {
            var year = GetModelYear(VinString);
            return year == 0 ? string.Empty : year.ToString();
        }
        #endregion GetModelYear

        #region CheckIsValid

        /// <summary>
        /// Recomputes the status from the current VinString, which may differ from CheckStatus if
        /// the setter has been used since construction.
        /// </summary>
        public VinCheckStatus CheckIsValid()
        {
            return CheckIsValid(VinString);
        }
        #endregion CheckIsValid
        #endregion "instance methods"

        #region "private methods"

        #region CalculateVinCheckDigit
        /// <summary>
        /// Returns an empty string for null or empty input. For other input, the check position is
        /// rewritten only when the length is exactly 17 and position 8 holds X or x or anything
        /// other than a digit or upper-case X; a digit already there is kept as is. The result is
        /// always trimmed and upper-cased.
        /// </summary>
        private static string CalculateVinCheckDigit(string vin)
        {
            if (string.IsNullOrEmpty(vin) || vin.Length == 0)
            {
                return string.Empty;
            }

            // The length test uses the untrimmed input, so a 17-character VIN padded with spaces
            // skips the recomputation and is only trimmed at the end.
            if (vin.Length == 17 && (string.Compare(vin[8].ToString(), "X", System.StringComparison.OrdinalIgnoreCase) == 0 || !Regex.IsMatch(vin[8].ToString(), "^[0-9X]$")))
            {
                // Upper-casing before conversion makes lower-case letters match VinNumberValues;
                // otherwise they would count as 0 and change the sum.
                var vinArray = vin.ToUpper().ToCharArray();
                var checkDigit = GetCheckDigitFromWeighedValues(AddWeightsToVinPositions(ConvertVinCharsTo(vinArray)));

                char cdChar;
                // Turns a result of 0 to 9 into its digit character; for 10 the parse fails, and
                // the line below writes X instead.
                char.TryParse(checkDigit.ToString(), out cdChar);
                vinArray[8] = checkDigit == 10 ? 'X' : cdChar;
                vin = new string(vinArray);
            }

            // Applies to both branches, so the returned string never carries surrounding
            // whitespace or lower-case letters.
            return vin.Trim().ToUpper();
        }
        #endregion CalculateVinCheckDigit

        #region GetCheckDigitFromWeighedValues
        /// <summary>
        /// Adds the weighted values in an int, so the total cannot overflow a byte, and returns the
        /// remainder after dividing by 11, which is always 0 to 10.
        /// </summary>
        private static byte GetCheckDigitFromWeighedValues(IEnumerable<byte> convertedChars)
        {
            var digit = 0;
            foreach (var convertedChar in convertedChars)
            {
                digit += convertedChar;
            }

            return (byte)(digit % 11);
        }
        #endregion GetCheckDigitFromWeighedValues

        #region AddWeightsToVinPositions
        /// <summary>
        /// Multiplies each value by the weight at the same index, at most 9 × 10 = 90, which fits
        /// in a byte.
        /// </summary>
        private static List<byte> AddWeightsToVinPositions(List<byte> convertedChars)
        {
            // This is the same list object as the argument, not a copy, so the input list is
            // overwritten in place and returned.
            var retVal = convertedChars;
            // Stops at the shorter of the two lists, so a longer input keeps its values past index
            // 16 unweighted, and they are still added to the sum.
            for (var i = 0; i < convertedChars.Count && i < VinWeights.Count; i++)
            {
                retVal[i] = (byte)(convertedChars[i] * VinWeights[i]);
            }

            return retVal;
        }
        #endregion AddWeightsToVinPositions

        #region ConvertVinCharsTo
        /// <summary>
        /// Produces one value per character in order: digits become their own value, other
        /// characters at index 8 become 0, and letters elsewhere are looked up in VinNumberValues.
        /// </summary>
        private static List<byte> ConvertVinCharsTo(char[] vinCharArray)
        {
            var dList = new List<byte>(17);

            for (var i = 0; i < vinCharArray.Length; i++)
            {
                byte charValue;
                // Digit characters are parsed directly, e.g. '8' gives 8, so digits need no entry
                // in the letter table.
                if (byte.TryParse(vinCharArray[i].ToString(), out charValue))
                {
                    dList.Add(charValue);
                }
                else if (i == 8)
                {
                    // A non-digit at the check position, such as X, counts as 0; its weight is 0
                    // as well, so it never changes the sum.
                    dList.Add(0);
                }
                else
                {
                    if (VinNumberValues.TryGetValue(vinCharArray[i], out charValue))
                    {
                        dList.Add(charValue);
                    }
                    else
                    {
                        // Characters with no table entry, such as I, O, Q or punctuation, count as
                        // 0 rather than stopping the calculation, which keeps one value per
                        // character.
                        dList.Add(0);
                    }
                }
            }

            return dList;
        }
        #endregion ConvertVinCharsTo

        #endregion "private methods"

  

    }
}
