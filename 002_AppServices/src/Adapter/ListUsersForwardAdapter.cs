/*
 * Shows AppUserForward entries by full name in an Android list view and lets the user search them
 * through a filter. GetView reuses row views by keeping a holder in each view's Tag. On its first
 * run the filter saves the adapter's list as _originalData, so every later search starts from the
 * full set. PerformFiltering wraps the matching items as Java objects, and PublishResults unwraps
 * them into _list and refreshes the view. Count and the indexer read _list, so they reflect the
 * last published filter result.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using System.Linq;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using AppServices.Utility;
using AppServices.Model;
using System;
using Java.Lang;

namespace AppServices.Adapter
{

	public class ListUsersForwardAdapter : BaseAdapter<AppUserForward>
	{

		public ListUsersForwardAdapter(IntPtr handle, JniHandleOwnership transfer)
			: base(handle, transfer)
		{
		}

		public ListUsersForwardAdapter()
		{
		}

		Context _context;
		private List<AppUserForward> _list;
		/// <summary>
		/// Stays null until the first filter run, then holds a reference to the full unfiltered
		/// list.
		/// </summary>
		private List<AppUserForward> _originalData;

		public ListUsersForwardAdapter(Context context, List<AppUserForward> list)
		{
			_context = context;
			this._list = list;
			// Only this constructor creates the filter; the other two leave FilterForward null.
			FilterForward = new ForwardFilter(this);
		}

		public override long GetItemId(int position)
		{
			// Ids are positions in the current _list, so an item's id changes when a filter
			// changes the list.
			return position;
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			ListUsersForwardAdapter.MyViewHolder holder = null;
			View view = convertView;
			if (view != null)
			{
				holder = view.Tag as ListUsersForwardAdapter.MyViewHolder;
			}

			// The holder is null when no view is passed in or the view's Tag is not a holder; in
			// both cases a new row is inflated.
			if (holder == null)
			{
				holder = new ListUsersForwardAdapter.MyViewHolder();
				view = LayoutInflater.From(_context).Inflate(Resource.Layout.listitem_users_forward, null);
				holder.lblListForwardUsersName = view.FindViewById<TextView>(Resource.Id.lblListForwardUsersName);
				// Set Typeface Label by code //
				holder.lblListForwardUsersName.Typeface = Typeface.CreateFromAsset(view.Context.Assets, "Font/IRANSANS_BOLD.TTF");
				// Later reuse of this row skips the FindViewById call and the font load.
				view.Tag = holder;
			}

			// A binding error shows a toast with the message, and the row is still returned.
			try
			{
				var item = _list[position];

				holder.lblListForwardUsersName.Text = item.FullName.TrimEnd();
			}
			catch (System.Exception ex)
			{
				Toast.MakeText(_context, "Error code : SOR-A104" + ex.Message, ToastLength.Long).Show();
			}
			return view;
		}

		public override int Count
		{
			get
			{
				return _list.Count;
			}
		}

		public override AppUserForward this[int position]
		{
			get
			{
				return _list[position];
			}
		}

		public Filter FilterForward { get; private set; }

		private class MyViewHolder : Java.Lang.Object
		{
			public TextView lblListForwardUsersName;
		}

		private class ForwardFilter : Filter
		{
			private readonly ListUsersForwardAdapter _adapter;

			public ForwardFilter(ListUsersForwardAdapter adapter)
			{
				_adapter = adapter;
			}

			protected override FilterResults PerformFiltering(ICharSequence constraint)
			{
				var results = new FilterResults();
				var reg = new List<AppUserForward>();

				// Keep the unfiltered list so that later searches start from the full data
				if (_adapter._originalData == null)
				{
					// The reference is kept rather than copied, which works because PublishResults
					// assigns a new list to _list and leaves this one unchanged.
					_adapter._originalData = _adapter._list;
				}

				if (constraint == null)
				{
					// A null constraint returns the full unfiltered list.
					if (_adapter._originalData != null)
						reg.AddRange(_adapter._originalData);
					results.Values = Java.Lang.Object.FromArray(reg.Select(r => r.ToJavaObject()).ToArray());
					results.Count = reg.Count;
					return results;
				}

				if (_adapter._originalData != null && _adapter._originalData.Any())
				{
					// Compare constraint to all names lowercased. 
					// It they are contained they are added to results.
					reg.AddRange(
						_adapter._originalData.Where(
							m => m.FullName.ToLower().Contains(persianTools.convertFromPersian(constraint.ToString()))));
				}

				// Nasty piece of .NET to Java wrapping, be careful with this!
				results.Values = Java.Lang.Object.FromArray(reg.Select(r => r.ToJavaObject()).ToArray());
				results.Count = reg.Count;

				// The constraint is released here once matching is done; PublishResults disposes
				// it again if it is not null.
				constraint.Dispose();

				return results;
			}

			protected override void PublishResults(ICharSequence constraint, FilterResults results)
			{
				// The using block disposes the Java wrapper once its items are turned back into
				// .NET objects.
				using (var values = results.Values)
					_adapter._list = values.ToArray<Java.Lang.Object>()
						.Select(r => r.ToNetObject<AppUserForward>()).ToList();

				// Tells the list view to read Count and GetView again for the new _list.
				_adapter.NotifyDataSetChanged();

				// Don't do this and see GREF counts rising
				constraint?.Dispose();
				results.Dispose();
			}
		}
	}
}
