// Stand-in for android.text.SpannedString (plain text here).
namespace Android.Text
{
    public class SpannedString : Java.Lang.Object, ISpanned
    {
        readonly string s;
        /// <summary>
        /// Null becomes empty text, unlike Android, which throws.
        /// </summary>
        public SpannedString(string s) { this.s = s ?? ""; }
        public int Length() => s.Length;
        public char CharAt(int index) => s[index];
        public override string ToString() => s;
    }
}
