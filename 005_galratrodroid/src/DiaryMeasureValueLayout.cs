using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using galratro.application;
using galratro.domain;

namespace galratro.droid
{
	/// <summary>
	/// The reading a diary refers to: its kind, its values with the unit, and when it was taken.
	/// Empty (and gone) without a reading.
	/// </summary>
	[Register("galratro.droid.DiaryMeasureValueLayout")]
	public class DiaryMeasureValueLayout : LinearLayout
	{
		AppCore core = ApplicationCore.instance;
		TextView txtType;
		TextView txtValue;
		TextView txtTime;

		public DiaryMeasureValueLayout (Context context) : base (context) { Initialize (); }
		public DiaryMeasureValueLayout (Context context, IAttributeSet attrs) : base (context, attrs) { Initialize (); }

		void Initialize ()
		{
			Orientation = Orientation.Vertical;
			txtType = new TextView (Context);
			txtValue = new TextView (Context);
			txtTime = new TextView (Context);
			AddView (txtType);
			AddView (txtValue);
			AddView (txtTime);
		}

		public void setValue (User owner, MeasureValue value)
		{
			if (value == null) {
				txtType.Text = txtValue.Text = txtTime.Text = string.Empty;
				Visibility = ViewStates.Gone;
				return;
			}
			txtType.Text = core.lang (value.type);
			txtValue.Text = string.Join ("/", value.values.Select (v => AppCore.format (v, "0.#"))) + " " + value.unit;
			txtTime.Text = AppCore.format (value.local_date_time, "yyyy/MM/dd HH:mm");
			// the reading in its condition's colour, as the core judges it for the diary's owner
			var color = value.IsUnmeasured ? null : colorOf (owner, value);
			if (color != null)
				txtValue.SetTextColor (Color.ParseColor (color));
		}

		// a diary refers to a blood pressure, blood sugar or pulse reading (HealthDiary.reference)
		string colorOf (User owner, MeasureValue value)
		{
			switch (value) {
			case BloodPressure v: return core.color (v);
			case BloodSugar v: return core.color (v, owner);
			case Pulse v: return core.color (v);
			default: return null;
			}
		}
	}
}
