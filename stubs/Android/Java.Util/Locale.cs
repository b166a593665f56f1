// Stand-in for java.util.Locale (a .NET culture underneath).
using System.Globalization;

namespace Java.Util
{
    /// <summary>
    /// Wraps a .NET culture; Locale("en", "US") prints en_US, and Country is the name after its
    /// first hyphen.
    /// </summary>
    public class Locale : Java.Lang.Object
    {
        public Locale(string language) { Culture = new CultureInfo(language); }
        public Locale(string language, string country) { Culture = new CultureInfo(language + "-" + country); }
        Locale(CultureInfo c) { Culture = c; }
        public CultureInfo Culture { get; }
        public static Locale Default => new Locale(CultureInfo.CurrentCulture);
        public static Locale English => new Locale("en");
        public static Locale Us => new Locale("en", "US");
        public string Language => Culture.TwoLetterISOLanguageName;
        public string Country => Culture.Name.Contains("-") ? Culture.Name.Substring(Culture.Name.IndexOf('-') + 1) : "";
        public string DisplayName => Culture.DisplayName;
        public override string ToString() => Culture.Name.Replace('-', '_');
    }
}
