/*
 * An EditText for entering a target number. It swaps its background between an empty and a filled
 * drawable as the text changes and shows "000" as the hint. It drops focus when Back is pressed
 * before the keyboard handles it or when the Done action fires.
 */
using System;
using Android.Content;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

namespace Zenvafen.Ralvolor.Droid.Controls
{
    public class TpEditText : EditText
    {
        public double MaxValue { get; set; }

        public TpEditText(Context context) : base(context)
        {
            InitView();
        }

        public TpEditText(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            InitView();
        }

        private void InitView()
        {
            TextChanged += OnTextChanged;

            // Sets the default upper limit to 999; callers can override it after construction.
            MaxValue = 999;

            Hint = "000";

            SetBackgroundResource(Resource.Drawable.TargetValue);
        }

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (String.IsNullOrEmpty(Text))
            {
                SetBackgroundResource(Resource.Drawable.TargetValue);
            }
            else
            {
                SetBackgroundResource(Resource.Drawable.TargetValueNotEmpty);
            }
        }

        /// <summary>
        /// Returning true consumes Back here after focus is cleared, so the key goes no further.
        /// The key action is not checked, so both down and up events match.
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

        public override void OnEditorAction(ImeAction actionCode)
        {
            if (actionCode == ImeAction.Done)
            {
                // Focus is cleared first, and base still runs afterwards so the normal Done
                // handling follows.
                ClearFocus();
            }
            base.OnEditorAction(actionCode);
        }
    }
}
