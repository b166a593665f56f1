/*
 * Binds HealthMessage items to list rows. GetView inflates the row layout only when no view is
 * recycled and caches the child views in a ViewHolder kept on the view's Tag. It then fills the
 * row from the message at that position: downloaded images, an optional header and thumbnail, body
 * text, an unread dot and a relative time.
 */
using System;
using System.Collections.Generic;
using galratro.application;
using galratro.domain;
using Android.App;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;

namespace galratro.droid
{
	public class InteractGroundListAdapter : BaseAdapter<HealthMessage>
	{
		private AppCore core;
		IList<HealthMessage> _source;
		Activity _context;

		public InteractGroundListAdapter(Activity context, IList<HealthMessage> source)
		{
			_source = source;
			_context = context;
			core = ApplicationCore.instance;
		}

		public override int Count
		{
			get { return _source.Count; }
		}

		public override HealthMessage this[int position]
		{
			get { return _source[position]; }
		}

		public override long GetItemId(int position)
		{
			return position;
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			ViewHolder holder;
			View view = convertView;
			if (view == null)
			{
				holder = new ViewHolder();
				view = _context.LayoutInflater.Inflate(Resource.Layout.interact_ground_message_item, parent, false);

				holder.imgContent = view.FindViewById<ImageView>(Resource.Id.imgContent);
				holder.imgView = view.FindViewById<ImageView>(Resource.Id.imgView);
				holder.red_dot = view.FindViewById<ImageView>(Resource.Id.red_dot);
				holder.txtshare = view.FindViewById<TextView>(Resource.Id.txtshare);
				holder.txtMsg = view.FindViewById<TextView>(Resource.Id.txtMsg);
				holder.txtTime = view.FindViewById<TextView>(Resource.Id.txtTime);
				holder.imgArrow = view.FindViewById<ImageView>(Resource.Id.imgArrow);
				view.Tag = holder;
			}
			else
			{
				holder = view.Tag as ViewHolder;
			}

			var obj = _source[position];

			// Both images are reset to the placeholder first, so a recycled row does not show the
			// previous message's pictures while the new downloads run.
			holder.imgContent.SetImageResource(Resource.Drawable.default_share);
			holder.imgView.SetImageResource(Resource.Drawable.default_share);
			new ImageDownloader(holder.imgContent).Execute(obj.link_thumb);
			new ImageDownloader(holder.imgView).Execute(obj.fromAvatar);
			holder.imgContent.Visibility = string.IsNullOrWhiteSpace(obj.link_thumb) ? ViewStates.Gone : ViewStates.Visible;

			holder.txtshare.Text = obj.header;
			holder.txtshare.Visibility = string.IsNullOrEmpty(obj.header) ? ViewStates.Gone : ViewStates.Visible;

			// Falls back to link_desc only when body is null; an empty body stays empty.
			holder.txtMsg.Text = (obj.body ?? obj.link_desc);
			// Users aged 40 or over get 18sp text, everyone else 16sp.
			holder.txtMsg.TextSize = core.CurrentUser.Age >= 40 ? 18 : 16;

			// The red dot marks an unread message that carries a link; it is hidden when the link
			// is blank or the message is read.
			holder.red_dot.Visibility = string.IsNullOrWhiteSpace(obj.link) || obj.read ? ViewStates.Gone : ViewStates.Visible;
			holder.txtTime.Text = core.getHowLongString(obj.date_time);

			return view;
		}

		/// <summary>
		/// Derives from Java.Lang.Object so that it can be stored in View.Tag.
		/// </summary>
		class ViewHolder : Java.Lang.Object
		{
			public ImageView imgContent { get; set; }

			public ImageView imgView { get; set; }

			public ImageView red_dot { get; set; }

			public TextView txtshare { get; set; }

			public TextView txtMsg { get; set; }

			public TextView txtTime { get; set; }

			public ImageView imgArrow { get; set; }
		}
	}
}
