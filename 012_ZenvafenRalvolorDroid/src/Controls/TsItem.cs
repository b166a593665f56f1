/*
 * A result row inflated from the TsItem layout that shows a name, value, unit, max and hint beside
 * a colored marker. The setters push text into the child views and recolor or show and hide them.
 * Value strips a left or right average tag before display, a Hint of "Stopped" hides the figures,
 * and State repaints the row using the hand code held in PsHand. Several setters write the same
 * colors and visibilities, so the last one assigned wins and the order in which callers assign
 * them matters.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using Zenvafen.Ralvolor.Core.ViewModels;
using Zenvafen.Ralvolor.Droid.Helpers;

namespace Zenvafen.Ralvolor.Droid.Controls
{
    public class TsItem : AlphaRelativeLayout
    {
        private TextView _hint;
        private View _marker;
        private TextView _name;
        private TextView _unit;
        private TextView _value;
        private TextView _max;
        private string _hand;

        public TsItem(Context context) : base(context)
        {
            Init();
        }

        public TsItem(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init();
        }

        /// <summary>
        /// The marker color comes from the name's second character: "L2" gives "2" and NotTest2.
        /// Any other character gives a white marker with grey name and hint text. A non-null name
        /// shorter than two characters makes Substring throw.
        /// </summary>
        public string Name
        {
            set
            {
                _name.Text = value;
                if (value != null)
                {
                    switch (value.Substring(1, 1))
                    {
                        case "1":
                            _marker.SetBackgroundColor(ColorHelper.NotTest1);
                            break;
                        case "2":
                            _marker.SetBackgroundColor(ColorHelper.NotTest2);
                            break;
                        case "3":
                            _marker.SetBackgroundColor(ColorHelper.NotTest3);
                            break;
                        default:
                            _name.SetTextColor(ColorHelper.DarkGreyFontColor);
                            _marker.SetBackgroundColor(ColorHelper.WhiteBackgroundColor);
                            _hint.SetTextColor(ColorHelper.LightGreyFontColor);
                            break;
                    }
                }
            }
        }

        public string Max
        {
            set { _max.Text = value; }
        }

        public string Value
        {
            set
            {
                // Tagged input such as "12.5isLeftAvg" becomes "12.5" in the left-hand text color.
                // The sentinel check runs after stripping, so "-1.0isRightAvg" also becomes empty.
                var tempValue = convertAvgToValue(value);
                // Only the exact string "-1.0" means no value; "-1" or "-1.00" would be shown as
                // they are.
                if("-1.0".Equals(tempValue))
                {
                    tempValue = "";
                }
                _value.Text = tempValue;
                // An empty value shows the hint and hides unit and max but leaves the visibility
                // of _value as it was. A non-empty value also makes _value visible again, undoing
                // a "Stopped" hint, and clears the row background, which removes a Focused
                // highlight.
                if (string.IsNullOrEmpty(tempValue))
                {
                    _unit.Visibility = ViewStates.Invisible;
                    _hint.Visibility = ViewStates.Visible;
                    _max.Visibility = ViewStates.Invisible;
                }
                else
                {
                    _unit.Visibility = ViewStates.Visible;
                    _hint.Visibility = ViewStates.Invisible;
                    _max.Visibility = ViewStates.Visible;
                    _value.Visibility = ViewStates.Visible;
                    SetBackgroundColor(Color.Transparent);
                }
            }
        }

        /// <summary>
        /// Only the first tag found is removed and colored, so a string containing both tags keeps
        /// the isRightAvg text. Null and untagged strings come back unchanged without touching the
        /// color.
        /// </summary>
        private string convertAvgToValue(string value)
        {
            if (value != null)
            {
                if (value.Contains("isLeftAvg"))
                {
                    _value.SetTextColor(ColorHelper.HandLeftTextColor);
                    return value.Replace("isLeftAvg", "");
                }
                if (value.Contains("isRightAvg"))
                {
                    _value.SetTextColor(ColorHelper.HandRightTextColor);
                    return value.Replace("isRightAvg", "");
                }
            }
            return value;
        }

        public string Unit
        {
            set { _unit.Text = value; }
        }

        public string Hint
        {
            set
            {
                _hint.Text = value;
                // Only the exact text "Stopped" hides value, unit and max; any other hint leaves
                // visibility to the Value setter.
                if ("Stopped".Equals(value))
                {
                    _unit.Visibility = ViewStates.Invisible;
                    _hint.Visibility = ViewStates.Visible;
                    _max.Visibility = ViewStates.Invisible;
                    _value.Visibility = ViewStates.Invisible;
                }
            }
        }

        /// <summary>
        /// Write-only visual state. None paints the marker from PsHand, Focused fills the row with
        /// the hand's colors through SetBackgroundByHand, and Marked only resets the background and
        /// text colors. Focused also overwrites the value color that a tagged Value set.
        /// </summary>
        public TestItemState State
        {
            set
            {
                switch (value)
                {
                    case TestItemState.None:
                        // The null check is needed because SetMarkerColor calls ToString on the
                        // hand.
                        if(PsHand != null)
                        {
                            SetMarkerColor(PsHand);
                        }
                        SetBackgroundColor(Color.Transparent);
                        _name.SetTextColor(ColorHelper.DarkGreyFontColor);
                        _hint.SetTextColor(ColorHelper.LightGreyFontColor);
                        break;
                    case TestItemState.Focused:
                        SetBackgroundByHand(PsHand);
                        _name.SetTextColor(ColorHelper.WhiteFontColor);
                        _hint.SetTextColor(ColorHelper.WhiteFontColor);
                        break;
                    case TestItemState.Marked:
                        SetBackgroundColor(Color.Transparent);
                        _name.SetTextColor(ColorHelper.DarkGreyFontColor);
                        _hint.SetTextColor(ColorHelper.LightGreyFontColor);
                        break;
                    default:
                        _hint.SetTextColor(ColorHelper.LightGreyFontColor);
                        break;
                }
            }
        }

        /// <summary>
        /// Only the digit matters: L and R with the same number share one NotTest color. Unknown
        /// codes leave the marker as it is and only reset the hint color.
        /// </summary>
        private void SetMarkerColor(string hand)
        {
            switch (hand.ToString())
            {
                case "L1":
                    _marker.SetBackgroundColor(ColorHelper.NotTest1);
                    break;
                case "L2":
                    _marker.SetBackgroundColor(ColorHelper.NotTest2);
                    break;
                case "L3":
                    _marker.SetBackgroundColor(ColorHelper.NotTest3);
                    break;
                case "R1":
                    _marker.SetBackgroundColor(ColorHelper.NotTest1);
                    break;
                case "R2":
                    _marker.SetBackgroundColor(ColorHelper.NotTest2);
                    break;
                case "R3":
                    _marker.SetBackgroundColor(ColorHelper.NotTest3);
                    break;
                default:
                    _hint.SetTextColor(ColorHelper.LightGreyFontColor);
                    break;
            }
        }

        private void Init()
        {
            Inflate(Context, Resource.Layout.TsItem, this);
            _name = FindViewById<TextView>(Resource.Id.item_name);
            _value = FindViewById<TextView>(Resource.Id.item_value);
            _hint = FindViewById<TextView>(Resource.Id.txt_hint);
            _unit = FindViewById<TextView>(Resource.Id.item_unit);
            _marker = FindViewById(Resource.Id.marker);
            _max = FindViewById<TextView>(Resource.Id.item_max);
            // Runs while PsHand is still null, so SetBackgroundByHand changes nothing and only the
            // name and hint turn white.
            State = TestItemState.Focused;
        }

        /// <summary>
        /// Plain storage: assigning it repaints nothing. It takes effect on the next State
        /// assignment, so it must be set before State.
        /// </summary>
        public string PsHand
        {
            get { return _hand; }
            set { _hand = value; }
        }

        /// <summary>
        /// Matches only the exact codes L1 to L3 and R1 to R3. The marker takes the per-test color,
        /// and both the row background and the value text take the side's average color, LAvg or
        /// RAvg. Null or any other code changes nothing.
        /// </summary>
        private void SetBackgroundByHand(string currentTest, bool isAvg = false)
        {
            if ("L1".Equals(currentTest))
            {
                _marker.SetBackgroundColor(ColorHelper.L1);
                SetBackgroundColor(ColorHelper.LAvg);
                _value.SetTextColor(ColorHelper.LAvg);
                _marker.Visibility = ViewStates.Visible;
            }
            else if ("L2".Equals(currentTest))
            {
                _marker.SetBackgroundColor(ColorHelper.L2);
                SetBackgroundColor(ColorHelper.LAvg);
                _value.SetTextColor(ColorHelper.LAvg);
                _marker.Visibility = ViewStates.Visible;
            }
            else if ("L3".Equals(currentTest))
            {
                _marker.SetBackgroundColor(ColorHelper.L3);
                SetBackgroundColor(ColorHelper.LAvg);
                _value.SetTextColor(ColorHelper.LAvg);
                _marker.Visibility = ViewStates.Visible;
            }
            else if ("R1".Equals(currentTest))
            {
                _marker.SetBackgroundColor(ColorHelper.R1);
                SetBackgroundColor(ColorHelper.RAvg);
                _value.SetTextColor(ColorHelper.RAvg);
                _marker.Visibility = ViewStates.Visible;
            }
            else if ("R2".Equals(currentTest))
            {
                _marker.SetBackgroundColor(ColorHelper.R2);
                SetBackgroundColor(ColorHelper.RAvg);
                _value.SetTextColor(ColorHelper.RAvg);
                _marker.Visibility = ViewStates.Visible;
            }
            else if ("R3".Equals(currentTest))
            {
                _marker.SetBackgroundColor(ColorHelper.R3);
                SetBackgroundColor(ColorHelper.RAvg);
                _value.SetTextColor(ColorHelper.RAvg);
                _marker.Visibility = ViewStates.Visible;
            }
        }
    }
}
