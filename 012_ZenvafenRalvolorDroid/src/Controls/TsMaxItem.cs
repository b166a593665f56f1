/*
 * A row for a maximum result, inflated from the TsMaxItem layout, with a name, a value, a unit and
 * a hint shown in place of an empty value. The value's text color follows PrHand, but only when
 * the hand is assigned while the value is still empty.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Zenvafen.Ralvolor.Core.DataModel;
using Zenvafen.Ralvolor.Droid.Helpers;

namespace Zenvafen.Ralvolor.Droid.Controls
{
    public class TsMaxItem : AlphaRelativeLayout
    {
        private TextView _name;
        private TextView _unit;
        private TextView _hint;
        private TextView _value;
        private Hand _hand;

        public TsMaxItem(Context context) : base(context)
        {
            Init();
        }

        public TsMaxItem(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init();
        }

        public string Name
        {
            set { _name.Text = value; }
        }

        /// <summary>
        /// Unit and hint never show together: a non-empty value shows the unit and hides the hint,
        /// and null or empty does the reverse. _value itself always stays visible.
        /// </summary>
        public string Value
        {
            set
            {
                _value.Text = value;
                _unit.Visibility = !string.IsNullOrEmpty(value) ? ViewStates.Visible : ViewStates.Invisible;
                _hint.Visibility = _unit.Visibility == ViewStates.Visible ? ViewStates.Invisible : ViewStates.Visible;
            }
        }

        public string Unit
        {
            set { _unit.Text = value; }
        }

        private void Init()
        {
            Inflate(Context, Resource.Layout.TsMaxItem, this);

            _name = FindViewById<TextView>(Resource.Id.item_name);
            _value = FindViewById<TextView>(Resource.Id.item_value);
            _unit = FindViewById<TextView>(Resource.Id.item_unit);
            _hint = FindViewById<TextView>(Resource.Id.item_hint);
        }

        /// <summary>
        /// Stores the hand and, only while no value is shown, sets the value color for Left or
        /// Right; that color stays when Value is set later. Assigning a hand after the value leaves
        /// the color unchanged, and any other Hand value only updates the field.
        /// </summary>
        public Hand PrHand
        {
            get { return _hand;}
            set
            {
                _hand = value;

                switch (value)
                {
                    case Hand.Left:
                        if (string.IsNullOrEmpty(_value.Text))
                        {
                            _value.SetTextColor(ColorHelper.HandLeftTextColor);
                        }
                        break;
                    case Hand.Right:
                        if (string.IsNullOrEmpty(_value.Text))
                        {
                            _value.SetTextColor(ColorHelper.HandRightTextColor);
                        }
                        break;
                    
                }
            }
        }
    }
}
