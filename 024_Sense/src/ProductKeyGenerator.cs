/*
 * Builds dash-separated serial keys from the characters of a GUID string, given either by the
 * caller or newly made. GetSerialKey takes the leading characters, upper-cases them and passes
 * them to AppendSpecifiedStr, which groups them.
 */
using System;

namespace Sense
{
    public static class ProductKeyGenerator
    {

        /// <summary>
        /// For length 16 it takes indices 0,2,4,6, adds a dash, then takes 8,10,12,14 and stops,
        /// which gives 4 characters, a dash and 4 more. Each group is every second character from
        /// an 8-character window, and the outer index jumps to the end of that window.
        /// </summary>
        private static string AppendSpecifiedStr(int length, string str, char[] newKey)
        {
            string strAppendedStr = "";
            int charAt = 0;

            for (int i = 0; i < length; i++)
            {
                charAt = i;
                for (; charAt < 8 + i; charAt += 2)
                {
                    strAppendedStr += newKey[charAt].ToString();
                }

                // Breaks when a group ends exactly at length, so no dash follows the final group.
                if (charAt == length)
                {
                    break;
                }

                i = charAt - 1;
                strAppendedStr += str;
            }

            return strAppendedStr;
        }

        private static string GetSerialKey(SNKeyLength keyLength, string randomStr)
        {
            // The enum's numeric value is the number of characters taken. An "N"-format GUID has
            // 32 hex digits, so its letters come out as A–F.
            char[] randomarr = randomStr.Substring(0, (int)keyLength).ToUpper().ToCharArray();
            string key = "";
            switch (keyLength)
            {
                case SNKeyLength.SN16:
                    key = AppendSpecifiedStr(16, "-", randomarr);
                    break;
                case SNKeyLength.SN20:
                    key = AppendSpecifiedStr(20, "-", randomarr);
                    break;
                case SNKeyLength.SN24:
                    key = AppendSpecifiedStr(24, "-", randomarr);
                    break;
                case SNKeyLength.SN28:
                    key = AppendSpecifiedStr(28, "-", randomarr);
                    break;
                case SNKeyLength.SN32:
                    key = AppendSpecifiedStr(32, "-", randomarr);
                    break;
                // A length with no case returns an empty key.
                default:
                    break;
            }

            return key;
        }

        public static string GetSerialKeyAlphaNumeric(SNKeyLength keyLength, string strGuid)
        {
            return GetSerialKey(keyLength, strGuid);
        }

        public static string GetSerialKeyAlphaNumericRandom(SNKeyLength keyLength)
        {
            // A new GUID on every call makes each key different.
            Guid objGuid = Guid.NewGuid();
            string strGuid = objGuid.ToString("N");

            return GetSerialKey(keyLength, strGuid);
        }
    }
}
