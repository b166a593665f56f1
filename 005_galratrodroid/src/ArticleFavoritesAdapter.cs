/*
 * Binds a list of favourite articles to RecyclerView rows. OnCreateViewHolder inflates the shared
 * article row and gives its holder OnClick; the holder reports its current adapter position on
 * tap, and OnBindViewHolder fills the subscribe icon, title, subtitle and picture from the article
 * at that position. The list is held by reference, so a caller that changes it must notify the
 * adapter itself.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using galratro.application;
using galratro.domain;

namespace galratro.droid
{
	/// <summary>
	/// Rows of the favourite articles (the article list's row layout, no header); a tap raises
	/// ItemClick with the row's index in the list.
	/// </summary>
	public class ArticleFavoritesAdapter : RecyclerView.Adapter
	{
		readonly Activity _context;
		readonly IList<Article> _datas;
		readonly AppCore core = ApplicationCore.instance;
		/// <summary>
		/// Receives the tapped row's position; a row tapped while its position is unknown passes
		/// RecyclerView's NO_POSITION, which is -1.
		/// </summary>
		public EventHandler<int> ItemClick;

		class ArticleFavoriteItemHolder : RecyclerView.ViewHolder
		{
			public ImageView btnSubscribe { get; private set; }
			public TextView lblItemTitle { get; private set; }
			public TextView lblItemContent { get; private set; }
			public ImageViews.Rounded.RoundedImageView imgItem { get; private set; }

			public ArticleFavoriteItemHolder (View itemview, Action<int> listener) : base (itemview)
			{
				btnSubscribe = itemview.FindViewById<ImageView> (Resource.Id.imgV_subscribe);
				lblItemTitle = itemview.FindViewById<TextView> (Resource.Id.lblV_title);
				lblItemContent = itemview.FindViewById<TextView> (Resource.Id.lblV_content);
				imgItem = itemview.FindViewById<ImageViews.Rounded.RoundedImageView> (Resource.Id.imgV_article_pic);
				// AdapterPosition is read at tap time, so the index follows inserts and removals
				// made after the row was bound.
				itemview.Click += (sender, e) => listener (AdapterPosition);
			}
		}

		public ArticleFavoritesAdapter (Activity context, IList<Article> datas)
		{
			_context = context;
			_datas = datas;
		}

		public override int ItemCount {
			get { return _datas.Count; }
		}

		public override RecyclerView.ViewHolder OnCreateViewHolder (ViewGroup parent, int viewType)
		{
			View itemView = LayoutInflater.From (parent.Context).Inflate (Resource.Layout.item_article_home, parent, false);
			return new ArticleFavoriteItemHolder (itemView, OnClick);
		}

		public override void OnBindViewHolder (RecyclerView.ViewHolder holder, int position)
		{
			var data = _datas [position];
			var _holder = holder as ArticleFavoriteItemHolder;
			// The subscribe icon, title and content views are each filled only when the layout has
			// them; the filled icon marks an article that is already a favourite.
			_holder.btnSubscribe?.SetImageResource (data.favorite ? Resource.Drawable.icon_subscribe : Resource.Drawable.icon_subscribe_un);
			if (_holder.lblItemTitle != null)
				_holder.lblItemTitle.Text = data.title;
			// Article_List_SubTitle is a format string: {0} receives the date as yyyy/MM/dd and
			// {1} the view count.
			if (_holder.lblItemContent != null)
				_holder.lblItemContent.Text = string.Format (core.lang ("Article_List_SubTitle"), AppCore.format (data.date_time, "yyyy/MM/dd"), data.views);
			// the placeholder first, so a recycled row does not keep another article's picture while this one downloads
			ImageLoader.loadResources (_context, _holder.imgItem, Resource.Drawable.noData);
			new ImageDownloader (_holder.imgItem).Execute (data.img);
		}

		void OnClick (int position)
		{
			// Forwards the tap only when someone has subscribed to ItemClick.
			if (ItemClick != null)
				ItemClick (this, position);
		}
	}
}
