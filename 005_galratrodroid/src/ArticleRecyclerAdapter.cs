/*
 * Shows a list of articles in a RecyclerView, with an optional header view placed before them at
 * position 0. The header's presence shifts item count, view type and every adapter position by
 * one. OnBindViewHolder fills each content row from its Article, and row clicks go through
 * OnClick, which converts the adapter position back to an article index before raising ItemClick.
 */
using System;
using System.Collections.Generic;
using Android.Support.V7.Widget;
using Android.Views;
using galratro.domain;
using galratro.application;
using ImageViews;
using Android.Widget;
using Android.Support.V7.App;
using Android.Content;
using Uri = Android.Net.Uri;
using Android.App;

namespace galratro.droid
{
	public class ArticleRecyclerAdapter : RecyclerView.Adapter
	{
		const int HEADER_TYPE = 0;
		const int CONTENT_TYPE = 1;

		AppCore core;
		Activity _context;
		IList<Article> _datas;

		/// <summary>
		/// Receives the index into the article list, with the header slot already subtracted.
		/// </summary>
		public EventHandler<int> ItemClick;
		class ArticleHomeItemHolder : RecyclerView.ViewHolder
		{
			public Action<int> _listener;

			public ImageView btnSubscribe { get; private set; }
			public TextView lblItemTitle { get; private set; }
			public TextView lblItemContent { get; private set; }
			public ImageViews.Rounded.RoundedImageView imgItem { get; private set; }

			/// <summary>
			/// Header holders skip the view lookups and get no click handler, so their properties
			/// stay null.
			/// </summary>
			public ArticleHomeItemHolder(View itemview,bool isHeader,Action<int> listener) : base(itemview)
			{
				if (isHeader)
					return;
				btnSubscribe = itemview.FindViewById<ImageView>(Resource.Id.imgV_subscribe);
				lblItemTitle = itemview.FindViewById<TextView>(Resource.Id.lblV_title);
				lblItemContent = itemview.FindViewById<TextView>(Resource.Id.lblV_content);
				imgItem = itemview.FindViewById<ImageViews.Rounded.RoundedImageView>(Resource.Id.imgV_article_pic);
				_listener = listener;
				itemview.Click += onItemClick;
			}

			void onItemClick(object sender, EventArgs e)
			{
				// LayoutPosition counts the header slot; OnClick removes it.
				_listener(this.LayoutPosition);
			}
		}

		View header;
		public ArticleRecyclerAdapter(Activity context,IList<Article> datas)
		{
			core = ApplicationCore.instance;
			_context = context;
			_datas = datas;
		}


		public override int GetItemViewType(int position)
		{
			// Without a header, position 0 is an ordinary content row.
			if (header != null && position == 0)
			{
				return HEADER_TYPE;
			}
			else
			{
				return CONTENT_TYPE;
			}
		}

		public override int ItemCount
		{
			get
			{
				if (header != null)
				{
					// For example, 5 articles plus a header gives 6 rows.
					return _datas.Count + 1;
				}
				else
				{
					return _datas.Count;
				}
			}
		}

		public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
		{

			if (viewType == CONTENT_TYPE)
			{
				View itemView = LayoutInflater.From(parent.Context).
                            Inflate(Resource.Layout.item_article_home, parent, false);

				return new ArticleHomeItemHolder(itemView, false, OnClick);
			}
			else
			{
				// Wraps the stored header View itself rather than inflating a layout.
				return new ArticleHomeItemHolder(header, true, OnClick);
			}
		}

		public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
		{

			if (GetItemViewType(position) == HEADER_TYPE)
				return;

			// With a header, position 3 maps to _datas[2].
			int contentpos = header != null ? position - 1 : position;

			var data = _datas[contentpos];
			var _holder = holder as ArticleHomeItemHolder;

			if (data.favorite)
			{
				_holder.btnSubscribe.SetImageResource(Resource.Drawable.icon_subscribe);
			}
			else
			{
				_holder.btnSubscribe.SetImageResource(Resource.Drawable.icon_subscribe_un);
			}
			_holder.lblItemTitle.Text = data.title;
			_holder.lblItemContent.Text = string.Format(core.lang("Article_List_SubTitle"),AppCore.format(data.date_time,"yyyy/MM/dd"),data.views);
			// Sets the noData placeholder before the download starts, so a recycled row does not
			// keep showing the previous article's image.
			ImageLoader.loadResources(_context,_holder.imgItem,Resource.Drawable.noData);
			new ImageDownloader(_holder.imgItem).Execute(data.img);
		}


		public View getHeaderView()
		{
			return header;
		}

		public void setHeaderView(View headerView)
		{
			header = headerView;
			// Tells the RecyclerView that every existing row moved down one position.
			this.NotifyItemInserted(0); 
		}

		public void removeHeaderView()
		{
			header = null;
			this.NotifyItemRemoved(0); 
		}

		void OnClick(int position)
		{
			// With a header, a click at position 1 reports article 0.
			int _pos = header != null? position - 1 : position;
			if (ItemClick != null)
				ItemClick(this,_pos);
		}
	}

}
