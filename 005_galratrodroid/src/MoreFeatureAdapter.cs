/*
 * Binds a list of measurement records to rows of a history list, inflating one row per position.
 * The element type T decides how a row is drawn. Body temperature, BMR and muscle ratio each pick
 * their own value field and a text color from AppCore's check and color methods, and they decide
 * whether an icon shows. Body temperature rows also get a condition icon from setBodyTemptureIcon.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Lang;

using galratro.application;
using galratro.domain;

namespace galratro.droid
{
    /// <summary>
    /// Items are read as MeasureValue, so T is expected to be one of the measurement types that
    /// GetView handles.
    /// </summary>
    public class MoreFeatureAdapter<T> : BaseAdapter<T>
    {
        private IList<T> values;
        private Activity _context;
        private AppCore _core;

        public MoreFeatureAdapter(Activity context, IList<T> values, AppCore core) : base()
        {
            this.values = values;
            _context = context;
            _core = core;
        }

        public override int Count
        {
            get { return values.Count; }
        }

        public override T this[int position]
        {
            get { return values[position]; }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView;
            // A fresh row layout is inflated on every call, so each returned view is new.
            view = _context.LayoutInflater.Inflate(Resource.Layout.listview_more_history_item, null);
            // GetView runs on the UI thread, where RunOnUiThread runs the action at once, so the
            // row is filled before it is returned.
            _context.RunOnUiThread(() =>
            {
                // Even positions are white and odd ones #f9f9f9: rows 0 and 2 are white, row 1 is
                // light grey.
                Android.Graphics.Color defaultColor = position % 2 == 0 || position == 0 ? Android.Graphics.Color.White : Android.Graphics.Color.ParseColor("#f9f9f9");
                string fontColor = "";

                MeasureValue item = values[position] as MeasureValue;

                view.SetBackgroundColor(defaultColor);

                view.FindViewById<TextView>(Resource.Id.txtDateTime).Text = AppCore.format(item.local_date_time, "yyyy/MM/dd HH:mm");

                TextView txtValue = view.FindViewById<TextView>(Resource.Id.txtValue);
                TextView txtUnit = view.FindViewById<TextView>(Resource.Id.txtUnit);
                txtUnit.Text = item.unit.ToString();
                ImageView icon = view.FindViewById<ImageView>(Resource.Id.icon);

                if (typeof(T) == typeof(BodyTemperature))
                {
                    // A normal reading uses dark grey #333333; any other condition takes the color
                    // that AppCore gives it.
                    fontColor = _core.check(values[position] as BodyTemperature) == BodyTemperatureCondition.Normal ? "#333333" : _core.color(values[position] as BodyTemperature);

                    txtValue.Text = AppCore.format((item as BodyTemperature).temperature, "0.#").ToString();
                    setBodyTemptureIcon(icon, item);
                }
                if (typeof(T) == typeof(BMR))
                {
                    fontColor = _core.check(values[position] as BMR) != BMRCondition.Normal ? _core.color(values[position] as BMR) : "#333333";

                    txtValue.Text = AppCore.format((item as BMR).bmr, "0.#");
                    // BMR and muscle-ratio rows have no condition icon, so the icon is hidden.
                    icon.Visibility = ViewStates.Gone;
                }
                if (typeof(T) == typeof(MuscleRatio))
                {
                    fontColor = _core.check(values[position] as MuscleRatio) != MuscleRatioCondition.Normal ? _core.color(values[position] as MuscleRatio) : "#333333";

                    txtValue.Text = AppCore.format((item as MuscleRatio).muscle_ratio, "0.#");
                    icon.Visibility = ViewStates.Gone;
                }

                // The value and the unit always share one color.
                Android.Graphics.Color colorInRGB = Android.Graphics.Color.ParseColor(fontColor);
                txtValue.SetTextColor(colorInRGB);
                txtUnit.SetTextColor(colorInRGB);
            });

            return view;
        }

        /// <summary>
        /// Chooses low, high or normal artwork from the core's condition check, and uses the
        /// forehead variant when the record's model equals the Forehead device name. A condition
        /// outside these three leaves the image cleared.
        /// </summary>
        void setBodyTemptureIcon(ImageView imgIcon, MeasureValue value)
        {
            BodyTemperature bt = (BodyTemperature)value;
            Android.Graphics.Drawables.Drawable d = null;

            switch (_core.check(bt))
            {
                case BodyTemperatureCondition.Low:
                    d = _context.GetDrawable(bt.model == BodyTemptureDevice.Forehead.ToString() ? Resource.Drawable.icon_temperature_low_forehead : Resource.Drawable.icon_temperature_low);
                    break;
                case BodyTemperatureCondition.High:
                    d = _context.Resources.GetDrawable(bt.model == BodyTemptureDevice.Forehead.ToString() ? Resource.Drawable.icon_temperature_high_forehead : Resource.Drawable.icon_temperature_high);
                    break;
                case BodyTemperatureCondition.Normal:
                    d = _context.Resources.GetDrawable(bt.model == BodyTemptureDevice.Forehead.ToString() ? Resource.Drawable.icon_temperature_forehead : Resource.Drawable.icon_temperature);
                    break;
            }

            imgIcon.SetImageDrawable(d);
        }
    }
}
