// Stand-in for android.net.Uri (a .NET Uri or a path underneath).
namespace Android.Net
{
    public class Uri : Java.Lang.Object, Android.OS.IParcelable
    {
        public static string Encode(string s) => s == null ? null : System.Uri.EscapeDataString(s);
        public Builder BuildUpon() => new Builder(text);
        public class Builder : Java.Lang.Object
        {
            string text;
            public Builder(string text) { this.text = text; }
            public Builder AppendPath(string segment) { text = text.TrimEnd('/') + "/" + System.Uri.EscapeDataString(segment); return this; }
            public Uri Build() => new Uri(text);
        }

        public string Query => System.Uri.TryCreate(text, System.UriKind.Absolute, out var q) && q.Query.Length > 1 ? System.Uri.UnescapeDataString(q.Query.Substring(1)) : null;
        public string EncodedPath => System.Uri.TryCreate(text, System.UriKind.Absolute, out var e) ? e.AbsolutePath : text;
        readonly string text;
        Uri(string text) { this.text = text; }
        public static Uri Parse(string uriString) => new Uri(uriString);
        public static Uri FromFile(Java.IO.File file) => new Uri("file://" + file.AbsolutePath);
        public string Scheme => text.Contains(":") ? text.Substring(0, text.IndexOf(':')) : null;
        public string Path
        {
            get
            {
                if (text.StartsWith("file://")) return text.Substring(7);
                return System.Uri.TryCreate(text, System.UriKind.Absolute, out var u) ? System.Uri.UnescapeDataString(u.AbsolutePath) : text;
            }
        }
        public string Host => System.Uri.TryCreate(text, System.UriKind.Absolute, out var u) ? u.Host : null;
        public string GetQueryParameter(string key)
        {
            var q = text.Contains("?") ? text.Substring(text.IndexOf('?') + 1) : "";
            foreach (var p in q.Split('&'))
            {
                var kv = p.Split(new[] { '=' }, 2);
                if (kv[0] == key) return kv.Length > 1 ? System.Uri.UnescapeDataString(kv[1]) : "";
            }
            return null;
        }
        public override string ToString() => text;
        public override bool Equals(object obj) => obj is Uri u && u.text == text;
        public override int GetHashCode() => text.GetHashCode();
    }
}
