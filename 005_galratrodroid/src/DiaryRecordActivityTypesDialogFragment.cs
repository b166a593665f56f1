/*
 * Dialog fragment that lets the user pick one of three exercise intensities, type a duration in
 * minutes for it, and report the pair through ActivityFinished. The intensities are groups of an
 * ExpandableListView, each with a single child row that holds the minutes field. Expanding a group
 * collapses the others, so expandPositon names the chosen group, or is -1 for none. Typed text
 * flows from the child view holder's text watcher through the adapter's TimeChanged event into the
 * chosen item's Time. updateView enables OK only when no group is open or the open one has a
 * number. Callers set ActivityType and ActivityTime before showing the dialog to preselect a group
 * with its time.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;

using Java.Lang;

namespace galratro.droid
{
	public class DiaryRecordActivityTypesDialogFragment : DialogFragment
	{
		/// <summary>
		/// Index into items of the one expanded group, or -1 when none is open; handlers read it to
		/// know which item an edit applies to.
		/// </summary>
		private int expandPositon = -1;

		/// <summary>
		/// Preset type key, compared with ActivityTypeItem.Type when the view is built.
		/// </summary>
		public string ActivityType;

		/// <summary>
		/// Preset minutes, copied into the matching item; it has no effect if ActivityType matches
		/// no item.
		/// </summary>
		public double ActivityTime;

		/// <summary>
		/// Called on OK with the chosen type key and minutes, or with an empty string and NaN when
		/// no group is expanded.
		/// </summary>
		public Action<string, double> ActivityFinished;

		private application.AppCore core;

		private IList<ActivityTypeItem> items;

		private ActivityExpandableAdapter adapter;

		private View view;

		private TextView txtTitle;

		private Button btnConfirm;

		private Button btnCancel;

		private ExpandableListView elvActivity;

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			core = ApplicationCore.instance;
			// Time starts as NaN, meaning no minutes entered. Type holds the untranslated key
			// returned to the caller, while Title and Description are localized for display.
			items = new List<ActivityTypeItem>()
			{
				new ActivityTypeItem()
				{
					Type = "ACTIVITY_MILD",
					Time = double.NaN,
					Title = core.lang("ACTIVITY_MILD"),
					Description = core.lang("ACTIVITY_MILD_DESCRIPTION"),
					ExpandIcon = Resource.Drawable.ic_plus,
					CollapseIcon = Resource.Drawable.ic_plus_b,
				},
				new ActivityTypeItem()
				{
					Type = "ACTIVITY_MODERATED",
					Time = double.NaN,
					Title = core.lang("ACTIVITY_MODERATED"),
					Description = core.lang("ACTIVITY_MODERATED_DESCRIPTION"),
					ExpandIcon = Resource.Drawable.ic_plus_g,
					CollapseIcon = Resource.Drawable.ic_plus_g_b,
				},
				new ActivityTypeItem()
				{
					Type = "ACTIVITY_SEVERE",
					Time = double.NaN,
					Title = core.lang("ACTIVITY_SEVERE"),
					Description = core.lang("ACTIVITY_SEVERE_DESCRIPTION"),
					ExpandIcon = Resource.Drawable.ic_plus_y,
					CollapseIcon = Resource.Drawable.ic_plus_y_b,
				},
			};

			adapter = new ActivityExpandableAdapter(this.Activity, items);
			// Subscribed here and removed in OnDestroy, so it follows the adapter's lifetime
			// rather than the view's.
			adapter.TimeChanged += onTimeChanged;
		}

		public override void OnDestroy()
		{
			base.OnDestroy();

			if (adapter != null)
			{
				adapter.TimeChanged -= onTimeChanged;
				adapter.Dispose();
				adapter = null;
			}

			if (items != null)
			{
				items.Clear();
				items = null;
			}

			core = null;
		}

		public override Dialog OnCreateDialog(Bundle savedInstanceState)
		{
			Dialog dialog = base.OnCreateDialog(savedInstanceState);
			// The no-title feature has to be requested before the dialog's content is set; the
			// transparent window background leaves only the inflated layout's own background
			// visible.
			dialog.Window.RequestFeature(WindowFeatures.NoTitle);
			dialog.Window.SetBackgroundDrawable(new Android.Graphics.Drawables.ColorDrawable(Android.Graphics.Color.Transparent));
			return dialog;
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			view = inflater.Inflate(Resource.Layout.DiaryRecordActivityTypesFragment, container, false);

			txtTitle = view.FindViewById<TextView>(Resource.Id.txtTitle);
			txtTitle.Text = core.lang("ACTIVITY_TYPE");

			btnConfirm = view.FindViewById<Button>(Resource.Id.btnConfirm);
			btnConfirm.Text = core.lang("OK");
			btnConfirm.Click += onClick;

			btnCancel = view.FindViewById<Button>(Resource.Id.btnCancel);
			btnCancel.Text = core.lang("CANCEL");
			btnCancel.Click += onClick;

			elvActivity = view.FindViewById<ExpandableListView>(Resource.Id.elvActivity);
			elvActivity.SetAdapter(adapter);
			elvActivity.GroupExpand += onGroupExpand;
			elvActivity.GroupCollapse += onGroupCollapse;

			// ExpandGroup raises onGroupExpand, which records expandPositon. The item's Time is
			// set first so the child row shows the preset minutes.
			for (int i = 0; i < adapter.GroupCount; i++)
			{
				ActivityTypeItem item = items[i];
				if (item.Type == ActivityType)
				{
					item.Time = ActivityTime;
					elvActivity.ExpandGroup(i);
				}
			}

			// Sets OK's starting state. With no preset, expandPositon stays -1 and OK is enabled;
			// with a matching preset whose time is NaN, it is disabled.
			updateView();
			return view;
		}

		public override void OnDestroyView()
		{
			base.OnDestroyView();

			if (elvActivity != null)
			{
				elvActivity.GroupCollapse -= onGroupCollapse;
				elvActivity.GroupExpand -= onGroupExpand;
				// The adapter is detached here but not disposed, because it was made in OnCreate
				// and is reused if the view is built again.
				elvActivity.SetAdapter((IExpandableListAdapter)null);
				elvActivity.Dispose();
				elvActivity = null;
			}

			if (btnCancel != null)
			{
				btnCancel.Click -= onClick;
				btnCancel.Dispose();
				btnCancel = null;
			}

			if (btnConfirm != null)
			{
				btnConfirm.Click -= onClick;
				btnConfirm.Dispose();
				btnConfirm = null;
			}

			if (txtTitle != null)
			{
				txtTitle.Dispose();
				txtTitle = null;
			}

			if (view != null)
			{
				view.Dispose();
				view = null;
			}
		}

		/// <summary>
		/// Raised on each edit of the minutes field. The value goes to the expanded item, since
		/// only an expanded group shows its input row.
		/// </summary>
		private void onTimeChanged(object sender, double time)
		{
			items[expandPositon].Time = time;
			updateView();
		}

		private void onClick(object sender, EventArgs e)
		{
			// Both buttons share this handler and are told apart by reference.
			if (sender == this.btnConfirm)
			{
                string type = string.Empty;
                double time = double.NaN;
                // With no group open, the callback gets an empty type and NaN time.
                if (expandPositon != -1)
				{
                    ActivityTypeItem item = items[expandPositon];
                    type = item.Type;
                    time = item.Time;
				}

				if (ActivityFinished != null)
				{
					ActivityFinished(type, time);
				}

				Dismiss();
			}

			if (sender == this.btnCancel)
			{
				Dismiss();
			}
		}

		private void onGroupExpand(object sender, ExpandableListView.GroupExpandEventArgs e)
		{
			// expandPositon is set before the other groups are collapsed. Any onGroupCollapse that
			// follows therefore sees a different index, keeps the selection and sets
			// IsAllCollapsed to false.
			expandPositon = e.GroupPosition;
			for (int i = 0; i < items.Count; i++)
			{
				if (i != e.GroupPosition)
				{
					elvActivity.CollapseGroup(i);
				}
			}

			updateView();
		}

		private void onGroupCollapse(object sender, ExpandableListView.GroupCollapseEventArgs e)
		{
			// IsAllCollapsed becomes true only when the group being closed is the selected one.
			// For example, with expandPositon 1, closing group 1 gives true and clears the
			// selection, while closing group 0 gives false and keeps it.
			adapter.IsAllCollapsed = (expandPositon == e.GroupPosition);
			if (expandPositon == e.GroupPosition)
			{
				expandPositon = -1;
				updateView();
			}
		}

		private void updateView()
		{
			// OK is disabled only while a group is open and its Time is NaN, meaning its field is
			// empty.
			btnConfirm.Enabled = (expandPositon == -1) || !double.IsNaN(items[expandPositon].Time);
		}

		/// <summary>
		/// Derives from Java.Lang.Object so that GetGroup and GetChild can hand it to Android.
		/// </summary>
		private class ActivityTypeItem : Java.Lang.Object
		{
			public string Type { get; set; }

			public double Time { get; set; }

			public string Title { get; set; }

			public string Description { get; set; }

			public int ExpandIcon { get; set; }

			public int CollapseIcon { get; set; }
		}

		/// <summary>
		/// Each group has exactly one child, the minutes input row. Group rows switch between a
		/// full layout and a compact layout depending on IsAllCollapsed.
		/// </summary>
		private class ActivityExpandableAdapter : BaseExpandableListAdapter
		{
			private Activity context;

			IList<ActivityTypeItem> items;

			/// <summary>
			/// When true, nothing is selected and every group shows its full layout with a
			/// description. When false, the expanded group shows its full layout with a check mark
			/// and the others show compact rows.
			/// </summary>
			public bool IsAllCollapsed
			{
				get
				{
					return isAllCollapsed;
				}
				set
				{
					isAllCollapsed = value;
				}
			}

			/// <summary>
			/// Starts true to match expandPositon's starting value of -1.
			/// </summary>
			private bool isAllCollapsed = true;

			public ActivityExpandableAdapter(Activity context, IList<ActivityTypeItem> items)
			{
				this.context = context;
				this.items = items;
			}

			public override bool HasStableIds
			{
				get
				{
					return true;
				}
			}

			public override int GroupCount
			{
				get
				{
					return items.Count;
				}
			}

			/// <summary>
			/// Positions double as IDs, which fits HasStableIds because the item list is fixed
			/// after OnCreate.
			/// </summary>
			public override long GetGroupId(int groupPosition)
			{
				return groupPosition;
			}

			public override Java.Lang.Object GetGroup(int groupPosition)
			{
				return items[groupPosition];
			}

			public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent)
			{
				if (convertView == null)
				{
					convertView = context.LayoutInflater.Inflate(Resource.Layout.DiaryRecordActivityTypesFragmentListItem, parent, false);
				}

				ActivityTypeItem item = items[groupPosition];

				// INFO 折疊時的 Layout
				View collapseView = convertView.FindViewById<RelativeLayout>(Resource.Id.rlCollapseView);

				ImageView ivCollapseIcon = collapseView.FindViewById<ImageView>(Resource.Id.ivCollapseIcon);
				TextView txtCollapseTitle = collapseView.FindViewById<TextView>(Resource.Id.txtCollapseTitle);

				// The compact row shows only for a group that is not expanded while another group
				// is selected.
				collapseView.Visibility = (isAllCollapsed || isExpanded) ? ViewStates.Gone : ViewStates.Visible;
				ivCollapseIcon.SetImageResource(item.CollapseIcon);
				txtCollapseTitle.Text = item.Title;

				// INFO 展開時的 Layout
				View expandView = convertView.FindViewById<RelativeLayout>(Resource.Id.rlExpandView);

				ImageView ivCheck = expandView.FindViewById<ImageView>(Resource.Id.ivCheck);
				ImageView ivExpandIcon = expandView.FindViewById<ImageView>(Resource.Id.ivExpandIcon);
				TextView txtExpandTitle = expandView.FindViewById<TextView>(Resource.Id.txtExpandTitle);
				TextView txtExpandDescription = expandView.FindViewById<TextView>(Resource.Id.txtExpandDescription);
				View vLine = expandView.FindViewById<View>(Resource.Id.vLine);

				// Light grey while nothing is selected, white once a group is chosen.
				Android.Graphics.Color cellBackgroundColor = (isAllCollapsed) ?
					new Android.Graphics.Color(249, 249, 249) : new Android.Graphics.Color(255, 255, 255);

				expandView.SetBackgroundColor(cellBackgroundColor);
				expandView.Visibility = (isAllCollapsed || isExpanded) ? ViewStates.Visible : ViewStates.Gone;
				ivCheck.Visibility = isAllCollapsed ? ViewStates.Gone : ViewStates.Visible;
				ivExpandIcon.SetImageResource(item.ExpandIcon);
				txtExpandTitle.Text = item.Title;
				txtExpandDescription.Text = item.Description;
				vLine.Visibility = isAllCollapsed ? ViewStates.Visible : ViewStates.Gone;

				return convertView;
			}

			public override int GetChildrenCount(int groupPosition)
			{
				return 1;
			}

			public override long GetChildId(int groupPosition, int childPosition)
			{
				return childPosition;
			}

			public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
			{
				// Returns its group's item, since each group has one child.
				return items[groupPosition];
			}

			public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
			{
				// Setting TxtTime.Text below fires the holder's AfterTextChanged watcher, so
				// rebinding a row also raises TimeChanged with the value just written.
				ActivityTypeItem item = items[groupPosition];

				if (convertView == null)
				{
					convertView = context.LayoutInflater.Inflate(Resource.Layout.DiaryRecordActivityTypesFragmentInputListItem, parent, false);
					// The holder is built once per inflated row and kept in Tag, so its text
					// watcher is attached once and a reused view keeps a single subscription.
					convertView.Tag = new ChildViewHolder(convertView, AfterTextChangedHanlder);
				}

				(convertView.Tag as ChildViewHolder).TxtTime.Text = double.IsNaN(item.Time) ? string.Empty : item.Time.ToString();

				return convertView;
			}

			public override bool IsChildSelectable(int groupPosition, int childPosition)
			{
				return false;
			}

			public override void OnGroupExpanded(int groupPosition)
			{
				base.OnGroupExpanded(groupPosition);
			}

			/// <summary>
			/// Relayed from every child row's text watcher; the fragment subscribes in OnCreate.
			/// </summary>
			public event EventHandler<double> TimeChanged;

			public void AfterTextChangedHanlder(double time)
			{
				if (TimeChanged != null)
				{
					TimeChanged(this, time);
				}
			}

			private class ChildViewHolder : Java.Lang.Object
			{
				public EditText TxtTime { get; private set; }

				public TextView TxtUnit { get; private set; }

				public ChildViewHolder(View childView, Action<double> afterTextChangedHanlder)
				{
					this.TxtUnit = childView.FindViewById<TextView>(Resource.Id.txtUnit);
					this.TxtUnit.Text = ApplicationCore.instance.lang("MINUTE");

					this.TxtTime = childView.FindViewById<EditText>(Resource.Id.txtTime);
					this.TxtTime.Hint = ApplicationCore.instance.lang("ACTIVITY_TIME");
					// Hides the unit label and reports NaN while the field is empty. Otherwise it
					// parses with the current culture, and text that fails to parse reports 0,
					// because TryParse sets its out value to 0 on failure.
					this.TxtTime.AfterTextChanged += (sender, e) =>
					{
						TextView txtView = sender as TextView;
						TxtUnit.Visibility = string.IsNullOrEmpty(txtView.Text) ? ViewStates.Gone : ViewStates.Visible;
						if (string.IsNullOrEmpty(txtView.Text))
						{
							afterTextChangedHanlder(double.NaN);
						}
						else
						{
							double time;
							double.TryParse(txtView.Text, out time);

							afterTextChangedHanlder(time);
						}
					};
				}
			}
		}
	}
}
