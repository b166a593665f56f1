// Stand-in for Xamarin's Android.Graphics.Color (ARGB value).
using System;
using System.Globalization;

namespace Android.Graphics
{
    public struct Color
    {
        public Color(int argb) { value = argb; }
        public Color(byte r, byte g, byte b) : this(r, g, b, (byte)255) { }
        public Color(byte r, byte g, byte b, byte a) { value = (a << 24) | (r << 16) | (g << 8) | b; }
        public Color(int r, int g, int b) : this((byte)r, (byte)g, (byte)b, (byte)255) { }
        public Color(int r, int g, int b, int a) : this((byte)r, (byte)g, (byte)b, (byte)a) { }

        readonly int value;
        public byte A => (byte)(value >> 24);
        public byte R => (byte)(value >> 16);
        public byte G => (byte)(value >> 8);
        public byte B => (byte)value;
        public int ToArgb() => value;

        public static Color ParseColor(string colorString)
        {
            var s = colorString.Trim().TrimStart('#');
            if (s.Length == 3) s = "" + s[0] + s[0] + s[1] + s[1] + s[2] + s[2];
            if (s.Length == 6) s = "FF" + s;
            if (s.Length != 8) throw new ArgumentException("Unknown color " + colorString);
            return new Color(unchecked((int)uint.Parse(s, NumberStyles.HexNumber)));
        }
        public static Color Argb(int a, int r, int g, int b) => new Color(r, g, b, a);
        public static Color Rgb(int r, int g, int b) => new Color(r, g, b);
        public static int GetRedComponent(int color) => (color >> 16) & 0xff;
        public static int GetGreenComponent(int color) => (color >> 8) & 0xff;
        public static int GetBlueComponent(int color) => color & 0xff;
        public static int GetAlphaComponent(int color) => (color >> 24) & 0xff;

        public static implicit operator int(Color c) => c.value;
        public static bool operator ==(Color a, Color b) => a.value == b.value;
        public static bool operator !=(Color a, Color b) => a.value != b.value;
        public override bool Equals(object obj) => obj is Color c && c.value == value;
        public override int GetHashCode() => value;
        public override string ToString() => "#" + ((uint)value).ToString("X8");

        public static Color Transparent => new Color(0);
        public static Color Black => new Color(0, 0, 0);
        public static Color White => new Color(255, 255, 255);
        public static Color Red => new Color(255, 0, 0);
        public static Color Green => new Color(0, 128, 0);
        public static Color Blue => new Color(0, 0, 255);
        public static Color DarkBlue => new Color(0, 0, 139);
        public static Color Yellow => new Color(255, 255, 0);
        public static Color Gray => new Color(128, 128, 128);
        public static Color DarkGray => new Color(169, 169, 169);
        public static Color LightGray => new Color(211, 211, 211);
        public static Color Orange => new Color(255, 165, 0);
        public static Color Cyan => new Color(0, 255, 255);
        public static Color Magenta => new Color(255, 0, 255);
    }
}
