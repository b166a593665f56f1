/*
 * Length limits and regular-expression pattern strings for validating form input. Most patterns
 * interpolate one shared allowed-character class and a length into the shape ^[...]{min,max}$, so
 * changing a length constant changes both the limit and the matching pattern. The patterns are
 * plain strings, and their escape handling depends on whether each string is verbatim.
 */
namespace Express.Configuration
{
    public static class ValidationConfiguration
    {
        public const int NamePatternMaxLength = 20;
        public const int AddressLinePatternMaxLength = 40;
        public const int CityPatternMaxLength = 30;
        public const int ZipPatternMaxLength = 10;
        public const int DutiesPatternMaxLength = 255;

        private static readonly string AsciiCharacters = @"\0\u0020-\u007e";
        private static readonly string LeftSingleQuotationMark = @"\u2018";
        private static readonly string RightSingleQuotationMark = @"\u2019";
        /// <summary>
        /// Static readonly fields initialize in declaration order, so any pattern that reads this
        /// field must be declared below it. Declared above it, the field would still be null and
        /// would interpolate as nothing, leaving these characters out of the class.
        /// </summary>
        private static readonly string AsciiAndQuotationMarks = $"{AsciiCharacters}{LeftSingleQuotationMark}{RightSingleQuotationMark}";

        /// <summary>
        /// Doubled braces escape interpolation, so the text ends in {1,40}$: 1 to 40 allowed
        /// characters, and empty input fails.
        /// </summary>
        public static readonly string Universal40AllowedCharactersPattern = $@"^[{AsciiAndQuotationMarks}]{{1,40}}$";

        public static readonly string Universal20AllowedCharactersPattern = $@"^[{AsciiAndQuotationMarks}]{{1,20}}$";

        /// <summary>
        /// Requires word characters, optionally joined by -, +, . or ', then @, then a domain with
        /// at least one dot followed by word characters.
        /// </summary>
        public static readonly string ValidEmailAddressPattern = "^\\w+([-+.']\\w+)*@\\w+([-.]\\w+)*\\.\\w+([-.]\\w+)*$";

        public static readonly string ValidPhoneNumberPattern = @"^\d\d\d-\d\d\d-\d\d\d\d$";

        public static readonly int NamePatternRegExCheckLength = 17;

        /// <summary>
        /// Worked length: one leading word character, then up to 17 word, space, hyphen,
        /// apostrophe, backtick, en dash or em dash characters, then up to 2 whitespace or word
        /// characters, giving at most 1 + 17 + 2 = 20, equal to NamePatternMaxLength. Raising
        /// NamePatternRegExCheckLength raises that total.
        /// </summary>
        public static readonly string ValidNamePattern = $@"^\w[\w\ \-\'\`\–\—]{{0,{NamePatternRegExCheckLength}}}[\s\w]{{0,2}}$";

        public static readonly int UserNamePatternMinLength = 6;
        public static readonly int UserNamePatternMaxLength = 20;
        /// <summary>
        /// Triple braces yield one literal brace around each interpolated value, producing {6,20}.
        /// Only letters, digits, @, _, . and - are allowed.
        /// </summary>
        public static readonly string ValidUserNamePattern = $"^[a-zA-Z0-9@_\\.\\-]{{{UserNamePatternMinLength},{UserNamePatternMaxLength}}}$";

        public static readonly int PasswordPatternMinLength = 6;
        public static readonly int PasswordPatternMaxLength = 50;
        /// <summary>
        /// Requires 6 to 50 characters, none of them whitespace.
        /// </summary>
        public static readonly string ValidPasswordPattern = $@"^[\S]{{{PasswordPatternMinLength},{PasswordPatternMaxLength}}}$";

        public static readonly int CompanyNamePatternMaxLength = 40;
        public static readonly string CompanyNamePattern = $@"^[{AsciiAndQuotationMarks}]{{1,{CompanyNamePatternMaxLength}}}$";

        public static readonly int FiftySignsPatternMaxLength = 50;
        public static readonly string FiftySignsPattern = $@"^[{AsciiAndQuotationMarks}]{{1,{FiftySignsPatternMaxLength}}}$";

        public static readonly int SixSignsPatternMaxLength = 6;
        public static readonly string SixSignsPattern = $@"^[{AsciiAndQuotationMarks}]{{1,{SixSignsPatternMaxLength}}}$";

        public static readonly string CityPattern = $@"^[{AsciiAndQuotationMarks}]{{1,{CityPatternMaxLength}}}$";

        public static readonly int StatePatternMaxLength = 18;
        public static readonly string StatePattern = $@"^[{AsciiAndQuotationMarks}]{{1,{StatePatternMaxLength}}}$";

        public static readonly string ZipPattern = $@"^[{AsciiAndQuotationMarks}]{{1,{ZipPatternMaxLength}}}$";

        public static readonly int EightySignsPatternMaxLength = 80;
        /// <summary>
        /// Unlike the other shared-class patterns, this one also accepts newlines and zero length.
        /// </summary>
        public static readonly string EightySignsPattern = $@"^[{AsciiAndQuotationMarks}\n]{{0,{EightySignsPatternMaxLength}}}$";

        public static readonly int StartingJobTitlePatternMaxLength = 80;
        public static readonly string StartingJobTitlePattern = $@"^[{AsciiAndQuotationMarks}]{{1,{StartingJobTitlePatternMaxLength}}}$";

        public static readonly int JobTitlePatternMaxLength = 80;
        /// <summary>
        /// The lower bound is 0 here and in the supervisor name, time-in-position, pay and
        /// reason-for-leaving patterns, so an empty value passes. StartingJobTitlePattern requires
        /// at least one character.
        /// </summary>
        public static readonly string JobTitlePattern = $@"^[{AsciiAndQuotationMarks}]{{0,{JobTitlePatternMaxLength}}}$";

        public static readonly int SupervisorsTitlePatternMaxLength = 40;

        public static readonly int SupervisorNamePatternMaxLength = 40;
        public static readonly string SupervisorNamePattern = $@"^[{AsciiAndQuotationMarks}]{{0,{SupervisorNamePatternMaxLength}}}$";

        public static readonly int TimeInLastPositionPatternMaxLength = 40;
        public static readonly string TimeInLastPositionPattern = $@"^[{AsciiAndQuotationMarks}]{{0,{TimeInLastPositionPatternMaxLength}}}$";

        public static readonly int JobPayPatternMaxLength = 30;
        public static readonly string JobPayPattern = $@"^[{AsciiAndQuotationMarks}]{{0,{JobPayPatternMaxLength}}}$";

        public static readonly string DutiesPattern = $@"^[{AsciiAndQuotationMarks}]{{1,{DutiesPatternMaxLength}}}$";

        public static readonly int EmailPatternMaxLength = 70;

        public static readonly int SkillPatternMaxLength = 40;

        public static readonly int ReasonForLeavingPatternMaxLength = 80;
        public static readonly string ReasonForLeavingPattern = $@"^[{AsciiAndQuotationMarks}]{{0,{ReasonForLeavingPatternMaxLength}}}$";

        public static readonly int IncomePatternMaxLength = 20;
        /// <summary>
        /// Allows only digits, letters, $, comma, period, hyphen, parentheses, apostrophe and
        /// whitespace, from 1 to 20 characters; other symbols fail.
        /// </summary>
        public static readonly string IncomePattern = $@"^[0-9a-zA-Z\$,.\-()''-'\s]{{1,{IncomePatternMaxLength}}}$";

        public static readonly int PastServiceViewPatternMaxLength = 100;
        /// <summary>
        /// Allows letters, digits, hyphen, parentheses, apostrophe, comma, semicolon, ampersand and
        /// whitespace, from 1 to 100 characters.
        /// </summary>
        public static readonly string PastServiceViewPattern = $@"^[0-9a-zA-Z\-()''-',;&\s]{{1,{PastServiceViewPatternMaxLength}}}$";

        /// <summary>
        /// The pattern is unanchored, so it matches inside longer text. Group 1 is a one- or
        /// two-digit number whose optional first digit is 0–3, group 2 is the separator, and group
        /// 3 is four digits.
        /// </summary>
        public static readonly string MonthYearStringPattern = @"([0-3]{0,1}[0-9]{1})(/|.|-|\s)([0-9]{4})";
        /// <summary>
        /// Also unanchored: any run of four digits anywhere in the text matches.
        /// </summary>
        public static readonly string YearOnlyPattern = @"([0-9]{4})";
        public static readonly int MaxDateStringLength = 20;
        /// <summary>
        /// This is a regular string, not a verbatim one, so C# turns \0 into a real NUL character
        /// before the regex sees it. With the space-to-tilde range and *, empty text also matches.
        /// </summary>
        public static readonly string DatePattern = "^[\0 -~]*$";
    }
}
