// Stand-in for android.text.SpannableStringBuilder (plain text here).
namespace Android.Text
{
    public class SpannableStringBuilder : Java.Lang.Object, IEditable
    {
        readonly System.Text.StringBuilder sb;
        public SpannableStringBuilder() { sb = new System.Text.StringBuilder(); }
        /// <summary>
        /// Null becomes empty text here, unlike Android, which throws.
        /// </summary>
        public SpannableStringBuilder(string s) { sb = new System.Text.StringBuilder(s ?? ""); }
        public int Length() => sb.Length;
        public char CharAt(int index) => sb[index];
        public IEditable Append(string text) { sb.Append(text); return this; }
        public void Clear() => sb.Clear();
        public override string ToString() => sb.ToString();
    }
}
