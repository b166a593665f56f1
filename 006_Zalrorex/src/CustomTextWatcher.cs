/*
 * Keeps an EditText holding a number of at most six integer digits and one fractional digit.
 * BeforeTextChanged saves the text as it was before each edit, and AfterTextChanged then either
 * reformats the new text through a NumberFormat or puts the saved text back. The watcher detaches
 * itself while it rewrites the field, so setting Text does not call it again, then reattaches and
 * moves the caret to the end.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Text;
using Android.Icu.Text;
using Android.Text.Method;
using Java.Lang;
using Android.Util;
using Java.Util;
using Android.Text.Style;
namespace Zalrorex
{
    internal class CustomTextWatcher : Java.Lang.Object, ITextWatcher, INoCopySpan
    {
        /// <summary>
        /// Set up in the constructor with at most 6 integer digits, 1 fraction digit and no
        /// grouping separators, so 1234.56 formats as "1234.6".
        /// </summary>
        private NumberFormat nf;
        private EditText et;
        private int moveCaretTo;
        /// <summary>
        /// Text captured in BeforeTextChanged just before the latest edit; AfterTextChanged
        /// restores it when the edit is rejected.
        /// </summary>
        private string tmp = "";
        private static int INTEGER_CONSTRAINT = 6;
        private static int FRACTION_CONSTRAINT = 1;
        /// <summary>
        /// 8 = 6 integer digits, one dot and one fraction digit.
        /// </summary>
        private static int MAX_LENGTH = INTEGER_CONSTRAINT + FRACTION_CONSTRAINT + 1;

        public CustomTextWatcher(EditText edt)
        {
            et = edt;
            nf = NumberFormat.NumberInstance;
            nf.MaximumIntegerDigits = INTEGER_CONSTRAINT;
            nf.MaximumFractionDigits = FRACTION_CONSTRAINT;
            nf.GroupingUsed = false;
        }


        public int countOccurrences(string str, char c)
        {
            int count = 0;
            for (int i = 0; i < str.Length; i++)
            {
                if (str[i] == c)
                {
                    count++;
                }
            }

            return count;
        }

        public void AfterTextChanged(IEditable s)
        {
            // Detaching first stops the Text assignments below from calling AfterTextChanged
            // again.
            et.RemoveTextChangedListener(this);
            string text = s.ToString();
            int len = text.Length;
            int dotCount = countOccurrences(text, '.');
            // Accepts at most one dot. With no dot, any length except 7 passes; with a dot, the
            // length must be 8 or less. So "1234567" and "12.3.4" are both reverted to the
            // previous text.
            if (dotCount <= 1 && (dotCount == 0 ? len != INTEGER_CONSTRAINT + 1 : len < MAX_LENGTH + 1))
            {
                // Single characters and text ending in "." stay as typed, so the user can go on
                // typing after "12.". Otherwise "12.34" parses and is rewritten as "12.3".
                if (len > 1 && !text.LastIndexOf(".").Equals(len - 1))
                {
                    try
                    {
                        double num = double.Parse(text);
                        et.Text = nf.Format(num);
                    }
                    catch (NumberFormatException)
                    {

                    }
                    catch (System.FormatException)
                    {

                    }

                }
            }
            else
            {
                et.Text = tmp;
            }

            et.AddTextChangedListener(this);

            /* make sure that the caret is always visible */
            if (et.Text.ToString().Length > 0)
            {
                if ((dotCount == 0) && (len >= INTEGER_CONSTRAINT) && (moveCaretTo > INTEGER_CONSTRAINT))
                {
                    moveCaretTo = INTEGER_CONSTRAINT;
                }
                else if ((dotCount > 0) && (len >= MAX_LENGTH) && (moveCaretTo > MAX_LENGTH))
                {
                    moveCaretTo = MAX_LENGTH;
                }
                try
                {
                    // Places the caret after the last character of the current text.
                    et.SetSelection(et.Text.ToString().Length);
                }
                catch (Java.Lang.Exception)
                {
                }


            }
        }

        public void BeforeTextChanged(ICharSequence s, int start, int count, int after)
        {
            // Runs before every edit and records the caret end and a snapshot of the full text.
            moveCaretTo = et.SelectionEnd;
            tmp = s.ToString();
        }

        public void OnTextChanged(ICharSequence s, int start, int before, int count)
        {
            if (et.Text.ToString().Length > 0)
            {
                // Position just after the changed text: start + count - before. Inserting one
                // character at index 3 without replacing anything gives 4.
                moveCaretTo = start + count - before;
            }
        }
    }
}
