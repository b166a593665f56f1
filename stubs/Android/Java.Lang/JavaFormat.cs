// Stand-in machinery: java.lang.String.format-style formatting (%s %d %f %.Nf %1$s) used by getString(id, args).
using System.Globalization;
using System.Text.RegularExpressions;

namespace Java.Lang
{
    public static class JavaFormat
    {
        public static string Format(string format, params object[] args)
        {
            int next = 0;
            return Regex.Replace(format, @"%(?:(\d+)\$)?([-0,+ ]*)(\d+)?(?:\.(\d+))?([sdfxXc%])", m =>
            {
                var conv = m.Groups[5].Value;
                if (conv == "%") return "%";
                int idx = m.Groups[1].Success ? int.Parse(m.Groups[1].Value) - 1 : next++;
                // A missing argument becomes null, so %d and %f print 0 and %s prints "null",
                // where Java throws.
                var arg = idx < args.Length ? args[idx] : null;
                if (arg is IBoxed b) arg = b.Value;
                string s;
                switch (conv)
                {
                    case "d": s = System.Convert.ToInt64(arg).ToString(CultureInfo.InvariantCulture); break;
                    case "f": s = System.Convert.ToDouble(arg).ToString("F" + (m.Groups[4].Success ? m.Groups[4].Value : "6"), CultureInfo.InvariantCulture); break;
                    case "x": s = System.Convert.ToInt64(arg).ToString("x"); break;
                    case "X": s = System.Convert.ToInt64(arg).ToString("X"); break;
                    default: s = arg?.ToString() ?? "null"; break;
                }
                if (m.Groups[3].Success)
                {
                    int w = int.Parse(m.Groups[3].Value);
                    // The comma and plus flags are matched but have no effect.
                    s = m.Groups[2].Value.Contains("-") ? s.PadRight(w) : s.PadLeft(w, m.Groups[2].Value.Contains("0") ? '0' : ' ');
                }
                return s;
            });
        }
    }
}
