/*
 * Builds bottom-anchored dialogs from layouts: one for general content, one for a single list
 * picker and one for a three-wheel date picker. The date picker shows years counted after 1911 and
 * converts each wheel value back with + 1911. It keeps its selection and cancel callbacks in
 * static fields, so each new date dialog replaces the handlers of any earlier one. setPickerValue
 * and getNumberDictionary supply each wheel's range and labels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Views;
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Widget;

using Command = System.Action;
using galratro.application;

namespace galratro.droid
{
	public class PopupViewHelper
	{
		public PopupViewHelper(){
		}
		/// <summary>
		/// Back presses and outside taps cannot dismiss this dialog, so the caller must close the
		/// returned dialog itself.
		/// </summary>
		public static Dialog Popup(Context context,View view){
			Dialog dialog = new Dialog (context);
			dialog.Window.RequestFeature (WindowFeatures.NoTitle);
			dialog.Window.SetBackgroundDrawable (new ColorDrawable (Color.Transparent));
			dialog.SetContentView (view);
			dialog.SetCancelable (false);
			dialog.Show ();
			return dialog;
		}

		/// <summary>
		/// Shows DisplayedValues on one wheel whose values are the indexes 0 to Length - 1, and
		/// passes the chosen index to handler on OK; with a null handler, OK just closes the
		/// dialog.
		/// </summary>
		public static void PopupPicker(Context context,String[] DisplayedValues, int defaultIndex,Action<int> handler)
		{
			var core = ApplicationCore.instance;
			var inflater = LayoutInflater.From (context);
			var dialog = new AlertDialog.Builder (context, Resource.Style.GenderPickerPopupTheme).Create();
			var layoutParameters = dialog.Window.Attributes;
			// Anchors the dialog to the bottom edge at full width; Y shifts it up from that edge.
			layoutParameters.Gravity = GravityFlags.Bottom;
			layoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
			layoutParameters.Height = ViewGroup.LayoutParams.WrapContent;
			layoutParameters.X = 0;
			layoutParameters.Y = 100;

			View v = inflater.Inflate (Resource.Layout.popup_number_picker, null, false);


			var picker = v.FindViewById<NumberPicker> (Resource.Id.numberPicker);
			picker.MinValue = 0;
			picker.MaxValue = DisplayedValues.Length -1;
			picker.Value = defaultIndex;
			picker.SetDisplayedValues (DisplayedValues);

			var btnOK = v.FindViewById<Button> (Resource.Id.btnOk);
			var btnCancel = v.FindViewById<Button>(Resource.Id.btnCancel);

			btnOK.Text = core.lang ("OK");
			btnOK.Click += delegate {
				if(handler != null) handler.Invoke(picker.Value);
				dialog.Cancel();
			};
			btnCancel.Text = core.lang ("CANCEL");
			btnCancel.Click += delegate {
				dialog.Cancel();
			};
			dialog.SetView( v );
			dialog.Show ();
		}

		/// <summary>
		/// All date dialogs share these, and each call replaces them; the empty delegates cover any
		/// use before the first call.
		/// </summary>
		private static Action<DateTime> _dateSelectedHandler = delegate { };
		private static Action _cancelHandler = delegate { };


		public static void showDatePickerDialog(Context context, string title, DateTime defaultTime, Action<DateTime> onDateSelected, Action<DateTime> onConfirm, Action onCancel)
		{
			// Today's year caps the year wheel, so no later year can be picked.
			DateTime today = DateTime.Now;

			_dateSelectedHandler = onDateSelected;
			_cancelHandler = onCancel;

			LayoutInflater inflater = LayoutInflater.From(context);
			AlertDialog dialog = new AlertDialog.Builder(context, Resource.Style.GenderPickerPopupTheme).Create();
			var layoutParameters = dialog.Window.Attributes;
			layoutParameters.Gravity = GravityFlags.Bottom;
			layoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
			layoutParameters.Height = ViewGroup.LayoutParams.WrapContent;
			layoutParameters.X = 0;
			layoutParameters.Y = 50;

			View v = inflater.Inflate(Resource.Layout.popup_date_picker, null, false);
			var core = ApplicationCore.instance;

			var txtTitle = v.FindViewById<TextView>(Resource.Id.txtTitle);


			var pickerYear = v.FindViewById<NumberPicker>(Resource.Id.pcYear);
			var pickerMonth = v.FindViewById<NumberPicker>(Resource.Id.pcMonth);
			var pickerDay = v.FindViewById<NumberPicker>(Resource.Id.pcDay);

			var yearPickerTitle = ApplicationCore.instance.lang("TW_YEAR") + "{0}" + core.lang("YEAR");
			var monthFormat = "{0}" + core.lang("MONTH");
			var dayFormat = "{0}" + core.lang("DAY");

			pickerYear.ValueChanged += (sender, e) => {
				// A year change recomputes the day range for the shown month, and a day past the
				// month's new end resets to 1. For example, day 29 of February resets to 1 when
				// the year moves to a non-leap year, because 28 < 29.
				setPickerValue(ViewStates.Visible, pickerDay, 1, DateTime.DaysInMonth((pickerYear.Value + 1911), pickerMonth.Value), (DateTime.DaysInMonth((pickerYear.Value + 1911), pickerMonth.Value) < (pickerDay.Value) ? 1 : pickerDay.Value), getNumberDictionary(dayFormat, 1, DateTime.DaysInMonth(pickerYear.Value + 1911, pickerMonth.Value)).Keys.ToArray());
				_dateSelectedHandler(new DateTime(pickerYear.Value + 1911, pickerMonth.Value, pickerDay.Value));
			};
			pickerMonth.ValueChanged += (sender, e) => {
				// A month change does the same. For example, day 31 resets to 1 when the month
				// moves to a 30-day month, while day 15 is kept.
				setPickerValue(ViewStates.Visible, pickerDay, 1, DateTime.DaysInMonth((pickerYear.Value + 1911), pickerMonth.Value), (DateTime.DaysInMonth((pickerYear.Value + 1911), pickerMonth.Value) < (pickerDay.Value) ? 1 : pickerDay.Value), getNumberDictionary(dayFormat, 1, DateTime.DaysInMonth(pickerYear.Value + 1911, pickerMonth.Value)).Keys.ToArray());
				_dateSelectedHandler(new DateTime(pickerYear.Value + 1911, pickerMonth.Value, pickerDay.Value));
			};
			pickerDay.ValueChanged += (sender, e) => {
				// A day change keeps the range and only reports the new date.
				_dateSelectedHandler(new DateTime(pickerYear.Value + 1911, pickerMonth.Value, pickerDay.Value));
			};



			txtTitle.Text = title;

			//date pickers
			setPickerValue(ViewStates.Visible, pickerYear, 1, today.Year - 1911, defaultTime.Year - 1911, getNumberDictionary(yearPickerTitle, 1, today.Year - 1911).Keys.ToArray());
			// The year wheel set above runs from 1 to today's year minus 1911 and starts at
			// defaultTime's year minus 1911; the month wheel uses 1 to 12 with no offset.
			setPickerValue(ViewStates.Visible, pickerMonth, 1, 12, defaultTime.Month, getNumberDictionary(monthFormat, 1, 12).Keys.ToArray());
			// The day range is computed from the wheels set just above, so this call must follow
			// the year and month calls.
			setPickerValue(ViewStates.Visible, pickerDay, 1, DateTime.DaysInMonth(pickerYear.Value + 1911, pickerMonth.Value), defaultTime.Day, getNumberDictionary(dayFormat, 1, DateTime.DaysInMonth(pickerYear.Value + 1911, pickerMonth.Value)).Keys.ToArray());

			Button btnOK = v.FindViewById<Button>(Resource.Id.btnOk);
			Button btnCancel = v.FindViewById<Button>(Resource.Id.btnCancel);

			btnOK.Text = ApplicationCore.instance.lang("OK");
			btnOK.Click += (object b, EventArgs d) => {
				// The confirmed date is built from the wheel values with the same + 1911 offset.
				onConfirm(new DateTime(pickerYear.Value + 1911, pickerMonth.Value, pickerDay.Value));
				dialog.Cancel();
			};

			btnCancel.Text = ApplicationCore.instance.lang("CANCEL");
			btnCancel.Click += (object b, EventArgs d) => {
				// A null onCancel is skipped.
				if (_cancelHandler != null)
					_cancelHandler();
				dialog.Cancel();
			};

			dialog.SetView(v);
			dialog.Show();

		}

		/// <summary>
		/// Indexes each wheel's labels at Value - 1, which lines up with wheels whose MinValue is
		/// 1.
		/// </summary>
		static void setTarget(TextView target, NumberPicker[] pickers)
		{
			target.Text = pickers[0].GetDisplayedValues()[pickers[0].Value - 1] + pickers[1].GetDisplayedValues()[pickers[1].Value - 1] + pickers[2].GetDisplayedValues()[pickers[2].Value - 1];
		}
		static void setPickerValue(ViewStates viewStates, NumberPicker date, int min, int max, int index, string[] resource)
		{
			// Displayed values are cleared before the range changes, so the old label array never
			// has to fit the new range; resource must then hold max - min + 1 labels.
			date.SetDisplayedValues(null);
			date.Visibility = viewStates;
			date.MinValue = min;
			date.MaxValue = max;
			date.SetDisplayedValues(resource);
			date.Value = index;

		}


		/// <summary>
		/// Returns labels for min to max, with key and value both set to the formatted number. For
		/// example, format {0} with 1 to 3 gives 1, 2 and 3. min &gt; max gives an empty
		/// dictionary, and a null or empty format means the plain number. A format without {0}
		/// repeats the same key, so Add throws.
		/// </summary>
		public static Dictionary<string, string> getNumberDictionary(string format, int min, int max)
		{
			if (min > max)
				return new Dictionary<string, string>();
			Dictionary<string, string> result = new Dictionary<string, string>();
			format = string.IsNullOrEmpty(format) ? "{0}" : format;
			for (int i = min; i <= max; i++)
			{
				result.Add(string.Format(format, i.ToString()),
				string.Format(format, i.ToString()));
			}
			return result;
		}
		/// <summary>
		/// Same as the untitled PopupPicker, plus title text placed in the layout's txtTitle view.
		/// </summary>
		public static void PopupPicker(Context context,String title,String[] DisplayedValues, int defaultIndex,Action<int> handler)
		{
			var core = ApplicationCore.instance;
			var inflater = LayoutInflater.From (context);
			var dialog = new AlertDialog.Builder (context, Resource.Style.GenderPickerPopupTheme).Create();
			var layoutParameters = dialog.Window.Attributes;
			layoutParameters.Gravity = GravityFlags.Bottom;
			layoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
			layoutParameters.Height = ViewGroup.LayoutParams.WrapContent;
			layoutParameters.X = 0;
			layoutParameters.Y = 100;

			View v = inflater.Inflate (Resource.Layout.popup_number_picker, null, false);


			var picker = v.FindViewById<NumberPicker> (Resource.Id.numberPicker);
			picker.MinValue = 0;
			picker.MaxValue = DisplayedValues.Length -1;
			picker.Value = defaultIndex;
			picker.SetDisplayedValues (DisplayedValues);

			var btnOK = v.FindViewById<Button> (Resource.Id.btnOk);
			var btnCancel = v.FindViewById<Button>(Resource.Id.btnCancel);
			var txtTitle = v.FindViewById<TextView> (Resource.Id.txtTitle);

			txtTitle.Text = title;
			btnOK.Text = core.lang ("OK");


			btnOK.Click += delegate {
				if(handler != null) handler.Invoke(picker.Value);
				dialog.Cancel();
			};
			btnCancel.Text = core.lang ("CANCEL");
			btnCancel.Click += delegate {
				dialog.Cancel();
			};
			dialog.SetView( v );
			dialog.Show ();
		}



	}//end PopupViewHelper

}
