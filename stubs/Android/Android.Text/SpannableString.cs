// Stand-in for android.text.SpannableString: text plus the spans set on ranges of it (a range outside the text throws,
// as on Android).
using System;
using System.Collections.Generic;

namespace Android.Text
{
    public class SpannableString : Java.Lang.Object, ISpannable
    {
        private readonly string text;
        public readonly List<Tuple<Java.Lang.Object, int, int, SpanTypes>> Spans = new List<Tuple<Java.Lang.Object, int, int, SpanTypes>>();

        /// <summary>
        /// Null becomes empty text here, unlike Android, which throws.
        /// </summary>
        public SpannableString(string text) { this.text = text ?? ""; }

        public int Length() => text.Length;
        public char CharAt(int index) => text[index];
        public override string ToString() => text;

        public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags)
        {
            if (start < 0 || end > text.Length || start > end)
                throw new Java.Lang.IndexOutOfBoundsException("setSpan (" + start + " ... " + end + ") ends beyond length " + text.Length);
            // Setting a span already present adds a second entry here, unlike Android, which moves
            // the existing one.
            Spans.Add(Tuple.Create(what, start, end, flags));
        }

        public Java.Lang.Object[] GetSpans(int queryStart, int queryEnd, Java.Lang.Class kind)
            => Spans.FindAll(s => s.Item2 <= queryEnd && s.Item3 >= queryStart && (kind == null || kind.Type.IsInstanceOfType(s.Item1))).ConvertAll(s => s.Item1).ToArray();
        public int GetSpanStart(Java.Lang.Object what) => Spans.Find(s => s.Item1 == what)?.Item2 ?? -1;
        public int GetSpanEnd(Java.Lang.Object what) => Spans.Find(s => s.Item1 == what)?.Item3 ?? -1;
        public void RemoveSpan(Java.Lang.Object what) => Spans.RemoveAll(s => s.Item1 == what);
    }
}
