// Stand-in for java.lang.CharSequence.
namespace Java.Lang
{
    /// <summary>
    /// Text read by length and index.
    /// </summary>
    public interface ICharSequence : Android.Runtime.IJavaObject
    {
        int Length();
        char CharAt(int index);
        string ToString();
    }
}
