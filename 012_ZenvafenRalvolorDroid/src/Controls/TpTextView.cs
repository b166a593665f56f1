/*
 * A TextView with the same empty/filled background swap on text change and the same Back handling
 * as TpEditText, but with no hint, and MaxValue stays at 0 unless set.
 */
using System;
using Android.Content;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Zenvafen.Ralvolor.Droid.Controls
{
    public class TpTextView : TextView
    {
        public double MaxValue { get; set; }
        
        public TpTextView(Context context) : base(context)
        {
            InitView();
        }

        public TpTextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            InitView();
        }

        private void InitView()
        {
            TextChanged += OnTextChanged;

            SetBackgroundResource(Resource.Drawable.TargetValue);
        }

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // Null or empty text picks TargetValue and any other text picks TargetValueNotEmpty;
            // this runs on every change, including text set from code.
            SetBackgroundResource(String.IsNullOrEmpty(Text) ? Resource.Drawable.TargetValue : Resource.Drawable.TargetValueNotEmpty);
        }

        /// <summary>
        /// Back clears focus and is consumed whatever the key action.
        /// </summary>
        public override bool OnKeyPreIme(Android.Views.Keycode keyCode, KeyEvent e)
        {
            if (e.KeyCode == Keycode.Back)
            {
                ClearFocus();
                return true;
            }
            return base.OnKeyPreIme(keyCode, e);
        }
    }
}
