// Stand-in for Splat.SplatColor: an ARGB colour value.
using System;

namespace Splat
{
    public readonly struct SplatColor : IEquatable<SplatColor>
    {
        private readonly uint _argb;

        private SplatColor(uint argb)
        {
            _argb = argb;
        }

        public byte A => (byte)(_argb >> 24);

        public byte R => (byte)(_argb >> 16);

        public byte G => (byte)(_argb >> 8);

        public byte B => (byte)_argb;

        public static SplatColor FromArgb(int red, int green, int blue) => FromArgb(255, red, green, blue);

        public static SplatColor FromArgb(int alpha, int red, int green, int blue)
        {
            CheckComponent(alpha, nameof(alpha));
            CheckComponent(red, nameof(red));
            CheckComponent(green, nameof(green));
            CheckComponent(blue, nameof(blue));
            return new SplatColor(((uint)alpha << 24) | ((uint)red << 16) | ((uint)green << 8) | (uint)blue);
        }

        public static SplatColor FromKnownColor(KnownColor color)
        {
            return new SplatColor((uint)System.Drawing.Color.FromName(color.ToString()).ToArgb());
        }

        public int ToArgb() => (int)_argb;

        public bool Equals(SplatColor other) => _argb == other._argb;

        public override bool Equals(object obj) => obj is SplatColor other && Equals(other);

        public override int GetHashCode() => (int)_argb;

        public static bool operator ==(SplatColor left, SplatColor right) => left.Equals(right);

        public static bool operator !=(SplatColor left, SplatColor right) => !left.Equals(right);

        /// <summary>
        /// This always prints the ARGB parts, even for a colour made by FromKnownColor, unlike
        /// Splat, which prints the name of a named colour.
        /// </summary>
        public override string ToString() => $"SplatColor [A={A}, R={R}, G={G}, B={B}]";

        private static void CheckComponent(int value, string name)
        {
            if (value < 0 || value > 255)
                throw new ArgumentException($"'{value}' is not a valid value for '{name}'. '{name}' should be greater or equal to 0 and less than or equal to 255.");
        }
    }
}
