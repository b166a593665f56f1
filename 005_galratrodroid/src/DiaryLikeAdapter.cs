/*
 * Shows likeDrawables as a row of bare ImageViews. Each holder reports its adapter position on
 * tap, and OnClick turns that position into the emotion's key for ItemClick. The list order is the
 * display order.
 */
using System;
using System.Collections.Generic;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;

namespace galratro.droid
{
	/// <summary>
	/// The emotion choices of a diary's like button, one icon each ("NONE" takes the like back); a
	/// tap raises ItemClick with the emotion's key.
	/// </summary>
	public class DiaryLikeAdapter : RecyclerView.Adapter
	{
		public event EventHandler<string> ItemClick;

		/// <summary>
		/// Key is the emotion name passed to ItemClick, and Value is the drawable shown; the row at
		/// position i is entry i.
		/// </summary>
		public IList<KeyValuePair<string, int>> likeDrawables = new List<KeyValuePair<string, int>> {
			new KeyValuePair<string, int> ("NONE", Resource.Drawable.article_like),
			new KeyValuePair<string, int> ("HAPPY", Resource.Drawable.like_small_happy),
			new KeyValuePair<string, int> ("HAPPINESS", Resource.Drawable.like_small_happiness),
			new KeyValuePair<string, int> ("SURPRISED", Resource.Drawable.like_small_surprised),
			new KeyValuePair<string, int> ("ANGRY", Resource.Drawable.like_small_angry),
			new KeyValuePair<string, int> ("SAD", Resource.Drawable.like_small_sad),
		};

		class LikeHolder : RecyclerView.ViewHolder
		{
			public ImageView Icon { get; private set; }

			public LikeHolder (ImageView itemView, Action<int> listener) : base (itemView)
			{
				Icon = itemView;
				itemView.Click += (sender, e) => listener (AdapterPosition);
			}
		}

		public override int ItemCount {
			get { return likeDrawables.Count; }
		}

		public override RecyclerView.ViewHolder OnCreateViewHolder (ViewGroup parent, int viewType)
		{
			// No layout is inflated; the ImageView itself is the row.
			return new LikeHolder (new ImageView (parent.Context), OnClick);
		}

		public override void OnBindViewHolder (RecyclerView.ViewHolder holder, int position)
		{
			var h = holder as LikeHolder;
			h.Icon.SetImageResource (likeDrawables [position].Value);
			// The key is also kept on the view's Tag, so the view carries its emotion.
			h.Icon.Tag = likeDrawables [position].Key;
		}

		void OnClick (int position)
		{
			// Drops NO_POSITION (-1), which a tap reports on a row that is being removed or is not
			// yet laid out.
			if (position >= 0 && position < likeDrawables.Count)
				ItemClick?.Invoke (this, likeDrawables [position].Key);
		}
	}
}
