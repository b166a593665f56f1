using System;
using System.Collections.Generic;
using System.Linq;
using galratro.domain;

namespace BLEApp
{
    /// <summary>
    /// Static builders for the fixed-length command frames sent to the meters. Each frame starts
    /// with 0x51, ends its payload with 0xa3, and closes with a checksum byte equal to the sum of
    /// all earlier bytes modulo 256. Every value is narrowed to a byte at the end, so inputs above
    /// 255 keep only their low eight bits.
    /// </summary>
    public class CommandHelper
    {
        /// <summary>
        /// Builds the read serial number part i.
        /// </summary>
        /// <returns></returns>
        public static byte[] BuildReadSerialNumberPartI()
        {
            // The frame is 7 fixed bytes plus the checksum, 8 in all. It differs from the second
            // part only in the command byte.
            List<int> Serialnumber = new List<int>(8);
            Serialnumber.Add(0x51);
            Serialnumber.Add(0x27);
            Serialnumber.Add(0x00);
            Serialnumber.Add(0x00);
            Serialnumber.Add(0x00);
            Serialnumber.Add(0x00);
            Serialnumber.Add(0xa3);
            // With four zero bytes, only 0x51, the command byte and 0xa3 count toward the
            // checksum.
            int sum = Serialnumber.Sum() % 256;
            Serialnumber.Add(sum);
            // The cast keeps the low byte, which is harmless here because the checksum is already
            // reduced below 256.
            return new List<byte>(Serialnumber.Select(digi => (byte)digi).ToList()).ToArray();
        }

        /// <summary>
        /// Builds the read serial number part II.
        /// </summary>
        /// <returns></returns>
        public static byte[] BuildReadSerialNumberPartII()
        {
            List<int> Serialnumber = new List<int>(8);
            Serialnumber.Add(0x51);
            Serialnumber.Add(0x28);
            Serialnumber.Add(0x00);
            Serialnumber.Add(0x00);
            Serialnumber.Add(0x00);
            Serialnumber.Add(0x00);
            Serialnumber.Add(0xa3);
            int sum = Serialnumber.Sum() % 256;
            Serialnumber.Add(sum);
            return new List<byte>(Serialnumber.Select(digi => (byte)digi).ToList()).ToArray();
        }

        /// <summary>
        /// Builds the read device time.
        /// </summary>
        /// <returns></returns>
        public static byte[] BuildReadDeviceTime()
        {
            // Worked checksum: 0x51 + 0x23 + 0xa3 = 81 + 35 + 163 = 279, and 279 % 256 = 23, so
            // the last byte is 0x17.
            List<int> Serialnumber = new List<int>(8);
            Serialnumber.Add(0x51);
            Serialnumber.Add(0x23);
            Serialnumber.Add(0x00);
            Serialnumber.Add(0x00);
            Serialnumber.Add(0x00);
            Serialnumber.Add(0x00);
            Serialnumber.Add(0xa3);
            int sum = Serialnumber.Sum() % 256;
            Serialnumber.Add(sum);
            return new List<byte>(Serialnumber.Select(digi => (byte)digi).ToList()).ToArray();
        }

        /// <summary>
        /// Builds the read device model.
        /// </summary>
        /// <returns></returns>
        public static byte[] BuildReadDeviceModel()
        {
            List<int> Serialnumber = new List<int>(8);
            Serialnumber.Add(0x51);
            Serialnumber.Add(0x24);
            Serialnumber.Add(0x00);
            Serialnumber.Add(0x00);
            Serialnumber.Add(0x00);
            Serialnumber.Add(0x00);
            Serialnumber.Add(0xa3);
            int sum = Serialnumber.Sum() % 256;
            Serialnumber.Add(sum);
            return new List<byte>(Serialnumber.Select(digi => (byte)digi).ToList()).ToArray();
        }

        /// <summary>
        /// Builds the update device time.
        /// </summary>
        /// <param name="datetime">The datetime.</param>
        /// <returns></returns>
        public static byte[] BuildUpdateDeviceTime(DateTime datetime)
        {
            // Only years 2000 and later fit, because the offset is shifted left by one into a
            // single byte. That allows offsets up to 127 before the high bit is lost in the byte
            // cast.
            int _year = datetime.Year - 2000;
            int _month = datetime.Month;
            int _day = datetime.Day;
            int _hour = datetime.Hour; ;
            int _minute = datetime.Minute;
            List<int> Serialnumber = new List<int>(8);

            // The date is packed across two bytes: the low three bits of the month sit above a
            // five-bit day, and the high month bit sits under the seven-bit year.
            Serialnumber.Add(0x51);
            Serialnumber.Add(0x33);
            //The DD
            Serialnumber.Add(((_month & 0x07) << 5) + _day);
            //The YYYYYYYM
            Serialnumber.Add((_year << 1) + (_month >> 3));
            //The mm
            Serialnumber.Add(_minute);
            //The hh
            Serialnumber.Add(_hour);

            Serialnumber.Add(0xa3);
            //The checksum
            int sum = Serialnumber.Sum() % 256;
            Serialnumber.Add(sum);
            return new List<byte>(Serialnumber.Select(digi => (byte)digi).ToList()).ToArray();
        }

        /// <summary>
        /// Builds the read mean artrial pressure.
        /// </summary>
        /// <param name="indexOfUser">The index of user.</param>
        /// <param name="indexOfRecord">The index of record.</param>
        /// <returns></returns>
        public static byte[] BuildReadMeanArtrialPressure(int indexOfUser, int indexOfRecord)
        {
            // Neither index is range-checked here, and the record index fills a single byte, so
            // values above 255 keep only their low byte.
            List<int> Serialnumber = new List<int>(8);
            Serialnumber.Add(0x51);
            //The CMD
            Serialnumber.Add(0x49);
            //The CMD options
            Serialnumber.Add(0x00);
            //The 8-bit data Index
            Serialnumber.Add(indexOfRecord);
            Serialnumber.Add(0x00);
            //The user Index
            Serialnumber.Add(indexOfUser);
            Serialnumber.Add(0xa3);
            //The checksum
            int sum = Serialnumber.Sum() % 256;
            Serialnumber.Add(sum);
            return new List<byte>(Serialnumber.Select(digi => (byte)digi).ToList()).ToArray();
        }

        /// <summary>
        /// Builds the turn off command.
        /// </summary>
        /// <returns></returns>
        public static byte[] BuildTurnOffCommand()
        {
            // Every payload byte except the command is zero, so this frame is always the same.
            List<int> clear = new List<int>(8);
            clear.Add(0x51);
            //The CMD
            clear.Add(0x50);
            //The CMD options
            clear.Add(0x00);
            //The 8-bit data Index
            clear.Add(0x00);
            clear.Add(0x00);
            //The user Index
            clear.Add(0x00);
            clear.Add(0xa3);
            //The checksum
            int sum = clear.Sum() % 256;
            clear.Add(sum);
            return new List<byte>(clear.Select(digi => (byte)digi).ToList()).ToArray();
        }

        /// <summary>
        /// Builds the clear command.
        /// </summary>
        /// <param name="indexOfUser">The index of user.</param>
        /// <returns></returns>
        public static byte[] BuildClearCommand(int indexOfUser)
        {
            // The user index goes in the options byte, not in the user byte used by the record
            // reads.
            List<int> clear = new List<int>(8);
            clear.Add(0x51);
            //The CMD
            clear.Add(0x52);
            //The CMD options
            clear.Add(indexOfUser);
            //The 8-bit data Index
            clear.Add(0x00);
            clear.Add(0x00);
            //The user Index
            clear.Add(0x00);
            clear.Add(0xa3);
            //The checksum
            int sum = clear.Sum() % 256;
            clear.Add(sum);
            return new List<byte>(clear.Select(digi => (byte)digi).ToList()).ToArray();
        }

        /// <summary>
        /// Builds the read number of record command.
        /// </summary>
        /// <param name="indexOfUser">The index of user.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentOutOfRangeException"></exception>
        public static byte[] BuildReadNumberOfRecordCommand(int indexOfUser)
        {
            // Valid user indexes are 0 to 4 inclusive, and anything else throws before a frame is
            // built.
            if (indexOfUser < 0 || indexOfUser > 4)
            {
                throw new ArgumentOutOfRangeException("indexOfUser", "the number between 0 and 4.");
            }
            List<int> clear = new List<int>(8);
            clear.Add(0x51);
            //The CMD
            clear.Add(0x2b);
            //The CMD options
            clear.Add(indexOfUser);
            //The 8-bit data Index
            clear.Add(0x00);
            clear.Add(0x00);
            //The user Index
            clear.Add(0x00);
            clear.Add(0xa3);
            //The checksum
            int sum = clear.Sum() % 256;
            clear.Add(sum);
            return new List<byte>(clear.Select(digi => (byte)digi).ToList()).ToArray();
        }

        /// <summary>
        /// Builds the read record time command.
        /// </summary>
        /// <param name="indexOfUser">The index of user.</param>
        /// <param name="indexOfRecord">The index of record.</param>
        /// <returns></returns>
        public static byte[] BuildReadRecordTimeCommand(int indexOfUser, int indexOfRecord)
        {
            if (indexOfUser < 0 || indexOfUser > 4)
            {
                throw new ArgumentOutOfRangeException("indexOfUser", "the number between 1 and 4.");
            }
            if (indexOfRecord < 0)
            {
                throw new ArgumentOutOfRangeException("indexOfRecord", "the number must bigger than 0."); 
            }
            // A record index above 255 is split into low and high bytes across two slots. For
            // example, 300 becomes low 44 and high 1.
            int dataLIndex = convertDataLowIndex(indexOfRecord);
            int dataHIndex = convertDataHighIndex(indexOfRecord);
            List<int> clear = new List<int>(8);
            clear.Add(0x51);
            //The CMD
            clear.Add(0x25);
            //The CMD options
            clear.Add(dataLIndex);
            //The 8-bit data Index
            clear.Add(dataHIndex);
            clear.Add(0x00);
            //The user Index
            clear.Add(indexOfUser);
            clear.Add(0xa3);
            //The checksum
            int sum = clear.Sum() % 256;
            clear.Add(sum);
            return new List<byte>(clear.Select(digi => (byte)digi).ToList()).ToArray();
        }


        /// <summary>
        /// Builds the read body record command.
        /// </summary>
        /// <param name="indexOfUser">The index of user.</param>
        /// <param name="indexOfRecord">The index of record.</param>
        /// <returns></returns>
        public static byte[] BuildReadBodyRecordCommand(int indexOfUser,int indexOfRecord)
        {
            // This frame is shorter than the others: 6 payload bytes plus the checksum, 7 in all.
            // It uses a different option byte, and it carries no user index and no padding zero.
            List<int> Serialnumber = new List<int>(6);

            Serialnumber.Add(0x51);
            Serialnumber.Add(0x77);
            Serialnumber.Add(0x02);
            int dataLIndex = convertDataLowIndex(indexOfRecord);
            int dataHIndex = convertDataHighIndex(indexOfRecord);
            Serialnumber.Add(dataLIndex);
            Serialnumber.Add(dataHIndex);
            Serialnumber.Add(0xa3);

            int sum = Serialnumber.Sum() % 256;
            Serialnumber.Add(sum);
            return new List<byte>(Serialnumber.Select(digi => (byte)digi).ToList()).ToArray();
        }

        /// <summary>
        /// Builds the setting fora body device profile command.
        /// </summary>
        /// <param name="indexOfUser">The index of user.</param>
        /// <param name="gender">The gender.</param>
        /// <param name="height">The height.</param>
        /// <param name="age">The age.</param>
        /// <returns></returns>
        public static byte[] BuildSettingForaBodyDeviceProfileCommand(int indexOfUser, UserGender gender, int height, int age)
        {
            // This frame is 13 payload bytes plus the checksum. The third byte, 7, is written
            // before the fields that follow it.
            List<int> Serialnumber = new List<int>(15);

            Serialnumber.Add(0x51);
            Serialnumber.Add(0x78);
            Serialnumber.Add(7);

            //Set data to index 1
            Serialnumber.Add(indexOfUser);
            Serialnumber.Add((int)gender);
            Serialnumber.Add(height);
            //Device will display cm to inch; compute two datas
            int[] _inch = new int[2];
            // Convert.ToInt16 rounds to nearest with ties to even. A height of 170 gives 6.63,
            // which rounds to 7, so the two bytes become 0 and 7.
            int _tempInch = Convert.ToInt16(height * 0.39 / 10);
            _inch[0] = Convert.ToInt16(_tempInch / 255);
            _inch[1] = _tempInch - _inch[0];
            Serialnumber.Add(_inch[0]);
            Serialnumber.Add(_inch[1]);
            Serialnumber.Add(age);
            // These four trailing bytes are fixed and do not depend on any argument.
            Serialnumber.Add(0);
            Serialnumber.Add(1);
            Serialnumber.Add(1);
            Serialnumber.Add(1);


            Serialnumber.Add(0xa3);

            int sum = Serialnumber.Sum() % 256;
            Serialnumber.Add(sum);
            return new List<byte>(Serialnumber.Select(digi => (byte)digi).ToList()).ToArray();
        }

        /// <summary>
        /// Builds the read record command.
        /// </summary>
        /// <param name="indexOfUser">The index of user.</param>
        /// <param name="indexOfRecord">The index of record.</param>
        /// <returns></returns>
        public static byte[] BuildReadRecordCommand(int indexOfUser,int indexOfRecord)
        {
            // The user check matches the record-time builder: 0 to 4 is accepted.
            if (indexOfUser < 0 || indexOfUser > 4)
            {
                throw new ArgumentOutOfRangeException("indexOfUser", "the number between 1 and 4.");
            }
            // The low and high bytes are sent as options and data index, in that order.
            int dataLIndex = convertDataLowIndex(indexOfRecord);
            int dataHIndex = convertDataHighIndex(indexOfRecord);
            List<int> clear = new List<int>(8);
            clear.Add(0x51);
            //The CMD
            clear.Add(0x26);
            //The CMD options
            clear.Add(dataLIndex);
            //The 8-bit data Index
            clear.Add(dataHIndex);
            clear.Add(0x00);
            //The user Index
            clear.Add(indexOfUser);
            clear.Add(0xa3);
            //The checksum
            int sum = clear.Sum() % 256;
            clear.Add(sum);
            return new List<byte>(clear.Select(digi => (byte)digi).ToList()).ToArray();
        }

        /// <summary>
        /// Converts the data high index.
        /// </summary>
        /// <param name="dataIndex">Index of the data.</param>
        /// <returns></returns>
        private static int convertDataHighIndex(int dataIndex)
        {
            // This returns 0 for any index up to 255. Above that it gives the bits from bit 8
            // upward, which exceed one byte once the index passes 65535.
            int dataSHIndex = 0;
            if (dataIndex > 0xff)
            {
                dataSHIndex = dataIndex >> 8;
            }
            return dataSHIndex;
        }

        /// <summary>
        /// Converts the data low index.
        /// </summary>
        /// <param name="dataIndex">Index of the data.</param>
        /// <returns></returns>
        private static int convertDataLowIndex(int dataIndex)
        {
            // Both branches give dataIndex & 0xff for non-negative input. A negative index falls
            // into the first branch and passes through unmasked.
            if (dataIndex <= 0xff)
            {
                return dataIndex;
            }
            else
            {
                return dataIndex & 0xff;

            }
        }
    }
}
