/*
 * Shows a message that contains a number across three text views, with the number in its own view
 * between the text before and after it, and hides itself when the number is zero.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Zenvafen.Ralvolor.Droid.Controls
{
	public class CountDownView : LinearLayout
    {
        TextView _firstPart;
        TextView _value;
		TextView _secondPart;

        /// <summary>
        /// The value must start with a non-digit and contain a number, otherwise parsing fails;
        /// null or empty text leaves the view unchanged. Example: "Starts in 3 s" gives a first
        /// part of "Starts in ", a value of "3" and a second part of " s".
        /// </summary>
        public string Text
        {
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    return;
                }

                var numberString = System.Text.RegularExpressions.Regex.Split(value, @"\D+")[1];
                var timerCount = int.Parse(numberString);
                if (timerCount != 0)
                {
                    this.Visibility = ViewStates.Visible;
                    var values = value.Split(new string[] { timerCount.ToString() }, StringSplitOptions.None);
                    _firstPart.Text = values[0];
                    _value.Text = timerCount.ToString();
                    _secondPart.Text = values[1];
                }
                else
                {
                    this.Visibility = ViewStates.Gone;
                }
            }
        }

        public CountDownView(Context context) : base(context)
        {
            Init();
        }

        public CountDownView(Context context, Android.Util.IAttributeSet attrs) : base(context, attrs)
        {
            Init();
        }

        /// <summary>
        /// Inflates the layout into this view and caches the three text views that Text writes to.
        /// </summary>
        void Init()
        {
            this.Orientation = Orientation.Horizontal;
            Inflate(Context, Resource.Layout.subview_count_down, this);
            _firstPart = FindViewById<TextView>(Resource.Id.txtStartDelayValue1);
            _value = FindViewById<TextView>(Resource.Id.txtStartDelayValue);
			_secondPart = FindViewById<TextView>(Resource.Id.txtStartDelayValue2);
        }
    }
}
