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
            // A missing '#' and three-digit forms are accepted, so "FFF" gives white, and colour
            // names such as "red" are not, while Android's parser needs the '#', takes only six or
            // eight digits, and knows a set of names.
            var s = colorString.Trim().TrimStart('#');
            if (s.Length == 3) s = "" + s[0] + s[0] + s[1] + s[1] + s[2] + s[2];
            if (s.Length == 6) s = "FF" + s;
            if (s.Length != 8) throw new ArgumentException("Unknown color " + colorString);
            return new Color(unchecked((int)uint.Parse(s, NumberStyles.HexNumber)));
        }
        public static Color Argb(int a, int r, int g, int b) => new Color(r, g, b, a);
        public static Color Rgb(int r, int g, int b) => new Color(r, g, b);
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
        public static Color Beige => new Color(245, 245, 220);
        public static Color BlueViolet => new Color(138, 43, 226);
        public static Color Brown => new Color(165, 42, 42);
        public static Color Chocolate => new Color(210, 105, 30);
        public static Color DarkGreen => new Color(0, 100, 0);
        public static Color DarkOrange => new Color(255, 140, 0);
        public static Color DarkRed => new Color(139, 0, 0);
        public static Color DarkSeaGreen => new Color(143, 188, 143);
        public static Color DarkSlateBlue => new Color(72, 61, 139);
        public static Color DarkSlateGray => new Color(47, 79, 79);
        public static Color DeepSkyBlue => new Color(0, 191, 255);
        public static Color DimGray => new Color(105, 105, 105);
        public static Color DodgerBlue => new Color(30, 144, 255);
        public static Color Fuchsia => new Color(255, 0, 255);
        public static Color Gold => new Color(255, 215, 0);
        public static Color Honeydew => new Color(240, 255, 240);
        public static Color Khaki => new Color(240, 230, 140);
        public static Color LightBlue => new Color(173, 216, 230);
        public static Color LightCyan => new Color(224, 255, 255);
        public static Color LightGreen => new Color(144, 238, 144);
        public static Color LightSeaGreen => new Color(32, 178, 170);
        public static Color LightSkyBlue => new Color(135, 206, 250);
        public static Color LightSlateGray => new Color(119, 136, 153);
        public static Color LightSteelBlue => new Color(176, 196, 222);
        public static Color LightYellow => new Color(255, 255, 224);
        public static Color Lime => new Color(0, 255, 0);
        public static Color Maroon => new Color(128, 0, 0);
        public static Color MidnightBlue => new Color(25, 25, 112);
        public static Color MintCream => new Color(245, 255, 250);
        public static Color NavajoWhite => new Color(255, 222, 173);
        public static Color Navy => new Color(0, 0, 128);
        public static Color Olive => new Color(128, 128, 0);
        public static Color OrangeRed => new Color(255, 69, 0);
        public static Color PaleGreen => new Color(152, 251, 152);
        public static Color Purple => new Color(128, 0, 128);
        public static Color Salmon => new Color(250, 128, 114);
        public static Color SandyBrown => new Color(244, 164, 96);
        public static Color SeaGreen => new Color(46, 139, 87);
        public static Color Silver => new Color(192, 192, 192);
        public static Color SkyBlue => new Color(135, 206, 235);
        public static Color SlateBlue => new Color(106, 90, 205);
        public static Color SlateGray => new Color(112, 128, 144);
        public static Color Snow => new Color(255, 250, 250);
        public static Color SpringGreen => new Color(0, 255, 127);
        public static Color SteelBlue => new Color(70, 130, 180);
        public static Color Tan => new Color(210, 180, 140);
        public static Color Teal => new Color(0, 128, 128);
        public static Color Turquoise => new Color(64, 224, 208);
        public static Color Violet => new Color(238, 130, 238);
        public static Color Wheat => new Color(245, 222, 179);
        public static Color WhiteSmoke => new Color(245, 245, 245);
    }
}
