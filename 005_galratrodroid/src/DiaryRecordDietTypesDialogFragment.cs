/*
 * Dialog fragment for ticking any of six food categories, starting from and returning a
 * semicolon-separated list of category keys. DietTyps is split into result in OnCreate, so it must
 * be set before the fragment is created. OnCreateView ticks each checkbox whose key is in that
 * list. Each checkbox change rebuilds result from all six boxes, and OK joins it back with
 * semicolons into DietFinished before dismissing. Views and handlers attached in OnCreateView are
 * released in OnDestroyView, while result lives until OnDestroy.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace galratro.droid
{
	public class DiaryRecordDietTypesDialogFragment : DialogFragment
	{
		/// <summary>
		/// Semicolon-separated category keys to preselect; it must be non-null before OnCreate.
		/// Keys outside the six stay in result until the first checkbox change, so OK without any
		/// change returns the input as it was split.
		/// </summary>
		public string DietTyps;

		/// <summary>
		/// Receives the joined key list on OK; it is not called on cancel.
		/// </summary>
		public Action<string> DietFinished;

		private application.AppCore core;

		/// <summary>
		/// Working selection, seeded from DietTyps and rebuilt on each checkbox change.
		/// </summary>
		private IList<string> result;

		private View view;

		private TextView txtTitle;

		private CheckBox foodCatalog1;

		private CheckBox foodCatalog2;

		private CheckBox foodCatalog3;

		private CheckBox foodCatalog4;

		private CheckBox foodCatalog5;

		private CheckBox foodCatalog6;

		private Button confirmBtn;

		private Button cancelBtn;

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			core = ApplicationCore.instance;

			this.result = new List<string>();
			// Split keeps empty pieces. For example, "FRUITS;;MILK" gives three entries, one of
			// them empty, and an empty DietTyps gives a single empty entry.
			foreach (string item in DietTyps.Split(';'))
			{
				this.result.Add(item);
			}
		}

		public override void OnDestroy()
		{
			base.OnDestroy();

			if (result != null)
			{
				result.Clear();
				result = null;
			}

			core = null;
		}

		public override Dialog OnCreateDialog(Bundle savedInstanceState)
		{
			Dialog dialog = base.OnCreateDialog(savedInstanceState);
			// The title feature must be removed before content is set; the transparent background
			// leaves only the layout's own drawing.
			dialog.Window.RequestFeature(WindowFeatures.NoTitle);
			dialog.Window.SetBackgroundDrawable(new Android.Graphics.Drawables.ColorDrawable(Android.Graphics.Color.Transparent));
			return dialog;
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			view = inflater.Inflate(Resource.Layout.DiaryRecordDietTypesDialogFragment, container, false);

			this.txtTitle = view.FindViewById<TextView>(Resource.Id.txtTitle);
			this.txtTitle.Text = core.lang("CHOOSE_DIET_CATEGORY");

			this.foodCatalog1 = view.FindViewById<CheckBox>(Resource.Id.chbFoodCatalog1);
			this.foodCatalog2 = view.FindViewById<CheckBox>(Resource.Id.chbFoodCatalog2);
			this.foodCatalog3 = view.FindViewById<CheckBox>(Resource.Id.chbFoodCatalog3);
			this.foodCatalog4 = view.FindViewById<CheckBox>(Resource.Id.chbFoodCatalog4);
			this.foodCatalog5 = view.FindViewById<CheckBox>(Resource.Id.chbFoodCatalog5);
			this.foodCatalog6 = view.FindViewById<CheckBox>(Resource.Id.chbFoodCatalog6);
			// Labels are localized, but the keys stored in result are the fixed untranslated
			// strings.
			this.foodCatalog1.Text = core.lang("STAPLE_FOOD");
			this.foodCatalog2.Text = core.lang("MEATS_AND_PROTEIN");
			this.foodCatalog3.Text = core.lang("VEGETABLES");
			this.foodCatalog4.Text = core.lang("FRUITS");
			this.foodCatalog5.Text = core.lang("MILK");
			this.foodCatalog6.Text = core.lang("FATS_AND_OILS");

			// Checked states are set before the handlers are attached, so restoring them does not
			// trigger a rebuild of result.
			this.foodCatalog1.Checked = result.Contains("STAPLE_FOOD");
			this.foodCatalog2.Checked = result.Contains("MEATS_AND_PROTEIN");
			this.foodCatalog3.Checked = result.Contains("VEGETABLES");
			this.foodCatalog4.Checked = result.Contains("FRUITS");
			this.foodCatalog5.Checked = result.Contains("MILK");
			this.foodCatalog6.Checked = result.Contains("FATS_AND_OILS");

			this.foodCatalog1.CheckedChange += onCheckedChange;
			this.foodCatalog2.CheckedChange += onCheckedChange;
			this.foodCatalog3.CheckedChange += onCheckedChange;
			this.foodCatalog4.CheckedChange += onCheckedChange;
			this.foodCatalog5.CheckedChange += onCheckedChange;
			this.foodCatalog6.CheckedChange += onCheckedChange;

			this.confirmBtn = view.FindViewById<Button>(Resource.Id.btnConfirm);
			this.confirmBtn.Text = core.lang("OK");
			this.confirmBtn.Click += onClick;

			this.cancelBtn = view.FindViewById<Button>(Resource.Id.btnCancel);
			this.cancelBtn.Text = core.lang("CANCEL");
			this.cancelBtn.Click += onClick;

			return view;
		}

		public override void OnDestroyView()
		{
			base.OnDestroyView();

			// Handlers are detached before each wrapper is disposed, and the fields are nulled so
			// a later OnCreateView starts from fresh references.
			if (this.cancelBtn != null)
			{
				this.cancelBtn.Click -= onClick;
				this.cancelBtn.Dispose();
				this.cancelBtn = null;
			}
			if (this.confirmBtn != null)
			{
				this.confirmBtn.Click -= onClick;
				this.confirmBtn.Dispose();
				this.confirmBtn = null;
			}

			if (this.foodCatalog6 != null)
			{
				this.foodCatalog6.CheckedChange -= onCheckedChange;
				this.foodCatalog6.Dispose();
				this.foodCatalog6 = null;
			}
			if (this.foodCatalog5 != null)
			{
				this.foodCatalog5.CheckedChange -= onCheckedChange;
				this.foodCatalog5.Dispose();
				this.foodCatalog5 = null;
			}
			if (this.foodCatalog4 != null)
			{
				this.foodCatalog4.CheckedChange -= onCheckedChange;
				this.foodCatalog4.Dispose();
				this.foodCatalog4 = null;
			}
			if (this.foodCatalog3 != null)
			{
				this.foodCatalog3.CheckedChange -= onCheckedChange;
				this.foodCatalog3.Dispose();
				this.foodCatalog3 = null;
			}
			if (this.foodCatalog2 != null)
			{
				this.foodCatalog2.CheckedChange -= onCheckedChange;
				this.foodCatalog2.Dispose();
				this.foodCatalog2 = null;
			}
			if (this.foodCatalog1 != null)
			{
				this.foodCatalog1.CheckedChange -= onCheckedChange;
				this.foodCatalog1.Dispose();
				this.foodCatalog1 = null;
			}

			if (this.txtTitle != null)
			{
				this.txtTitle.Dispose();
				this.txtTitle = null;
			}

			if (this.view != null)
			{
				this.view.Dispose();
				this.view = null;
			}
		}

		/// <summary>
		/// Ignores which box changed and rebuilds the whole list in fixed order; ticking MILK and
		/// then FRUITS still gives FRUITS before MILK.
		/// </summary>
		private void onCheckedChange(object sender, CheckBox.CheckedChangeEventArgs e)
		{
			result.Clear();

			if (this.foodCatalog1.Checked)
			{
				result.Add("STAPLE_FOOD");
			}
			if (this.foodCatalog2.Checked)
			{
				result.Add("MEATS_AND_PROTEIN");
			}
			if (this.foodCatalog3.Checked)
			{
				result.Add("VEGETABLES");
			}
			if (this.foodCatalog4.Checked)
			{
				result.Add("FRUITS");
			}
			if (this.foodCatalog5.Checked)
			{
				result.Add("MILK");
			}
			if (this.foodCatalog6.Checked)
			{
				result.Add("FATS_AND_OILS");
			}
		}

		private void onClick(object sender, EventArgs e)
		{
			// Joins result with semicolons: STAPLE_FOOD and MILK ticked give "STAPLE_FOOD;MILK",
			// and after a change that leaves every box unticked the result is an empty string.
			if (sender == this.confirmBtn)
			{
				if (this.DietFinished != null)
				{
					this.DietFinished(string.Join(";", result));
				}

				this.Dismiss();
			}

			if (sender == this.cancelBtn)
			{
                this.Dismiss();
			}
		}

	}
}
