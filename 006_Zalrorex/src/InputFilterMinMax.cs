/*
 * Restricts an Android text field to whole numbers within a range. On each edit it builds the text
 * that would result, then accepts the edit by returning null or rejects it by returning an empty
 * replacement.
 */
using System;
using Java.Lang;
using Android.Text;

namespace Zalrorex
{
    public class InputFilterMinMax : Java.Lang.Object,IInputFilter
    {
        private double min, max;
        private string regex = "[0-9]+((\\.[0-9]{0," + (1) + "})?)||(\\.)?";
        public InputFilterMinMax(int min, int max)
        {
            this.min = min;
            this.max = max;
        }

        public InputFilterMinMax(string min, string max)
        {
            this.min = int.Parse(min);
            this.max = int.Parse(max);
        }

        public ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend)
        {
            try
            {
                // Puts the new characters in place of the replaced span of the current text, so
                // typing 5 after 1 is checked as 15.
                string input = dest.ToString().Substring(0, dstart) + source.ToString().Substring(start, end - start) + dest.ToString().Substring(dend);
                if (input != "")
                {
                    try
                    {
                        // Text that int.Parse cannot read, such as 1.5 or a lone minus, reaches
                        // the inner catch and is accepted.
                        double i = int.Parse(input);
                        if (IsInRange((double)(min), (double)(max), (double)(i))) return null;
                    }
                    catch (System.Exception) { return null; }

                }
            }
            catch (Java.Lang.Exception e)
            {
                System.Console.WriteLine("FilterFormatted Error: " + e.Message);
            }
            return new Java.Lang.String(string.Empty);
        }

        /// <summary>
        /// Inclusive check that also works with reversed bounds: with min 10 and max 1, the second
        /// branch accepts 1 to 10.
        /// </summary>
        private bool IsInRange(double min, double max, double input)
        {
            if (max > min)
                return input == max || input == min || input > min && input < max;
            return input >= max && input <= min;
        }
    }
}
