using System.Text;

namespace AppServices.Utility
{
    /// <summary>
    /// Converts digits between Latin (0-9) and Persian (۰-۹) form; Arabic-Indic digits (٠-٩) are
    /// read as Persian too. Every other character is kept as it is.
    /// </summary>
    public static class persianTools
    {
        private const string persianDigits = "۰۱۲۳۴۵۶۷۸۹";
        private const string arabicDigits = "٠١٢٣٤٥٦٧٨٩";

        public static string convertToPersian(string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;
            StringBuilder sb = new StringBuilder(text.Length);
            foreach (char ch in text)
            {
                sb.Append(ch >= '0' && ch <= '9' ? persianDigits[ch - '0'] : ch);
            }
            return sb.ToString();
        }

        public static string convertFromPersian(string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;
            StringBuilder sb = new StringBuilder(text.Length);
            foreach (char ch in text)
            {
                int p = persianDigits.IndexOf(ch);
                if (p < 0)
                    p = arabicDigits.IndexOf(ch);
                sb.Append(p >= 0 ? (char)('0' + p) : ch);
            }
            return sb.ToString();
        }
    }
}
