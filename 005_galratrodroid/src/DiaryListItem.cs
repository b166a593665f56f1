/*
 * Defines the row model for the diary list and the RecyclerView view holders that display its
 * rows. DiaryListItem is either a month header or a diary entry, depending on whether it carries a
 * diary. Each holder looks up its child views once in its constructor and exposes them so an
 * adapter can fill them when binding. The two diary holders share the date, weather, message,
 * measurement and like views. DiaryViewEntireHolder adds food, sport, medicine and report blocks,
 * while DiaryViewHolder adds photos, two content lines and a comment. Both diary holders report a
 * click on their row to a callback as a row position. The section holder exposes only a title.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using galratro.application;
using galratro.application.ViewModels;
using galratro.domain;
using Android.Util;
using Android.Graphics;

namespace galratro.droid
{
    /// <summary>
    /// One row of the diary list. Header rows carry only a title; diary rows carry their section's
    /// title and the diary itself.
    /// </summary>
    public class DiaryListItem
    {
        public string SectionTitle { get; set; }
        public HealthDiary Diary { get; set; }
        /// <summary>
        /// A row counts as a header exactly when no diary is attached. It is derived on each read,
        /// so setting Diary later turns a header into a diary row.
        /// </summary>
        public bool IsSection { get { return this.Diary == null; } }
    }

    /// <summary>
    /// Holds the views of a diary row laid out as food, sport, medicine and report blocks, together
    /// with the shared date, weather, message, measurement and like views.
    /// </summary>
    public class DiaryViewEntireHolder : Android.Support.V7.Widget.RecyclerView.ViewHolder
    {
        public TextView TxtDay { get; private set; }
        public TextView TxtDayOfWeek { get; private set; }
        public TextView TxtTime { get; private set; }
        public LinearLayout LlWeather { get; private set; }
        public DiaryWeatherLayput LayoutWeather { get; private set; }
        public DiaryMessageNoticeLayout LayoutDiaryMessage { get; private set; }
        public DiaryMeasureValueLayout LayoutMeasureValue { get; private set; }
        public ImageView ImgLike { get; private set; }
        public LinearLayout llFloatLike { get; private set; }
        public Android.Support.V7.Widget.RecyclerView rvLike { get; private set; }
        /// <summary>
        /// The like grid's layout manager and adapter are not set by the constructor. Whoever binds
        /// the row attaches them and can swap them later.
        /// </summary>
        public GridLayoutManager rvLayoutManager { get; set; }
        public DiaryLikeAdapter rvLikeAdapter { get; set; }


        public RelativeLayout RlFood { get; private set; }
        public DiaryPhotos PhotoFood { get; private set; }
        public TextView TxtFood { get; private set; }
        public RelativeLayout RlSport { get; private set; }
        public TextView TxtSport { get; set; }
        public RelativeLayout RlMedicine { get; private set; }
        public TextView txtMedicine { get; private set; }
        public RelativeLayout RlReport { get; private set; }
        public DiaryPhotos PhotoReport { get; private set; }
        public TextView TxtReport { get; private set; }

        /// <summary>
        /// LikeSummary is found in the constructor but remains settable. LikeModel starts null and
        /// is only ever assigned from outside.
        /// </summary>
        public DiaryLikeSummary LikeSummary { get; set; }
        public DiaryLikeEmotionsViewModel LikeModel { get; set; }


        /// <summary>
        /// The layout must contain rlFood, rlSport, rlMedicine and rlReport, because the views
        /// inside them are looked up through those containers rather than through the whole row.
        /// </summary>
        public DiaryViewEntireHolder(View itemview, System.Action<int> listener)
            :base(itemview)
        {
            TxtDay = itemview.FindViewById<TextView>(Resource.Id.TxtDay);
            TxtDayOfWeek = itemview.FindViewById<TextView>(Resource.Id.TxtDayOfWeek);
            TxtTime = itemview.FindViewById<TextView>(Resource.Id.TxtTime);
            LlWeather = itemview.FindViewById<LinearLayout>(Resource.Id.LlWeather);
            LayoutWeather = itemview.FindViewById<DiaryWeatherLayput>(Resource.Id.layoutWeather);
            LayoutDiaryMessage = itemview.FindViewById<DiaryMessageNoticeLayout>(Resource.Id.layoutDiaryMessage);
            LayoutMeasureValue = itemview.FindViewById<DiaryMeasureValueLayout>(Resource.Id.layoutMeasureValue);
            ImgLike = itemview.FindViewById<ImageView>(Resource.Id.imgLike);
            llFloatLike = itemview.FindViewById<LinearLayout>(Resource.Id.llFloatLike);
            rvLike = itemview.FindViewById<Android.Support.V7.Widget.RecyclerView>(Resource.Id.rvLike);

            RlFood = itemview.FindViewById<RelativeLayout>(Resource.Id.rlFood);
            PhotoFood = RlFood.FindViewById<DiaryPhotos>(Resource.Id.photoFood);
            TxtFood = RlFood.FindViewById<TextView>(Resource.Id.txtFood);
            RlSport = itemview.FindViewById<RelativeLayout>(Resource.Id.rlSport);
            TxtSport = RlSport.FindViewById<TextView>(Resource.Id.txtSport);
            RlMedicine = itemview.FindViewById<RelativeLayout>(Resource.Id.rlMedicine);
            txtMedicine = RlMedicine.FindViewById<TextView>(Resource.Id.txtMedicine);
            RlReport = itemview.FindViewById<RelativeLayout>(Resource.Id.rlReport);
            PhotoReport = RlReport.FindViewById<DiaryPhotos>(Resource.Id.photoReport);
            TxtReport = RlReport.FindViewById<TextView>(Resource.Id.txtReport);
            LikeSummary = itemview.FindViewById<DiaryLikeSummary>(Resource.Id.diaryLikeSummary);
            // Position is read when the click happens, not when the holder is built, so a recycled
            // holder reports the row it currently shows.
            itemview.Click += (sender, e) => listener(Position);
        }
    }


    /// <summary>
    /// Holds the views of a diary row laid out with a photo block, two content lines and a comment,
    /// plus the same shared date, weather, message, measurement and like views as the entire-layout
    /// holder.
    /// </summary>
    public class DiaryViewHolder : Android.Support.V7.Widget.RecyclerView.ViewHolder
    {
        public TextView TxtDay { get; private set; }
        public TextView TxtDayOfWeek { get; private set; }
        public TextView TxtTime { get; private set; }
        public LinearLayout LlWeather { get; private set; }
        public DiaryWeatherLayput LayoutWeather { get; private set; }
        public DiaryMessageNoticeLayout LayoutDiaryMessage { get; private set; }
        public DiaryMeasureValueLayout LayoutMeasureValue { get; private set; }
        public ImageView ImgLike { get; private set; }
        public LinearLayout llFloatLike { get; private set; }
        public Android.Support.V7.Widget.RecyclerView rvLike { get; private set; }
        public GridLayoutManager rvLayoutManager { get; set; }
        public DiaryLikeAdapter rvLikeAdapter { get; set; }

        public RelativeLayout RlPhotos { get; private set; }
        public DiaryPhotos LayoutPhoto { get; private set; }
        public RelativeLayout RlContent { get; private set; }
        public TextView TxtContentOne { get; private set; }
        public TextView TxtContentTwo { get; private set; }
        public RelativeLayout RlComment { get; private set; }
        public TextView TxtComment { get; private set; }

        public DiaryLikeSummary LikeSummary { get; set; }
        public DiaryLikeEmotionsViewModel LikeModel { get; set; }

        /// <summary>
        /// The layout must contain rlPhotos, rlContent and rlComment, since their child views are
        /// found through them.
        /// </summary>
        public DiaryViewHolder(View itemview, System.Action<int> listener)
            : base(itemview)
        {
            TxtDay = itemview.FindViewById<TextView>(Resource.Id.TxtDay);
            TxtDayOfWeek = itemview.FindViewById<TextView>(Resource.Id.TxtDayOfWeek);
            TxtTime = itemview.FindViewById<TextView>(Resource.Id.TxtTime);
            LlWeather = itemview.FindViewById<LinearLayout>(Resource.Id.LlWeather);
            LayoutWeather = itemview.FindViewById<DiaryWeatherLayput>(Resource.Id.layoutWeather);
            LayoutDiaryMessage = itemview.FindViewById<DiaryMessageNoticeLayout>(Resource.Id.layoutDiaryMessage);
            LayoutMeasureValue = itemview.FindViewById<DiaryMeasureValueLayout>(Resource.Id.layoutMeasureValue);
            ImgLike = itemview.FindViewById<ImageView>(Resource.Id.imgLike);
            llFloatLike = itemview.FindViewById<LinearLayout>(Resource.Id.llFloatLike);
            rvLike = itemview.FindViewById<Android.Support.V7.Widget.RecyclerView>(Resource.Id.rvLike);

            RlPhotos = itemview.FindViewById<RelativeLayout>(Resource.Id.rlPhotos);
            LayoutPhoto = RlPhotos.FindViewById<DiaryPhotos>(Resource.Id.layoutPhoto);
            RlContent = itemview.FindViewById<RelativeLayout>(Resource.Id.rlContent);
            TxtContentOne = RlContent.FindViewById<TextView>(Resource.Id.txtContentOne);
            TxtContentTwo = RlContent.FindViewById<TextView>(Resource.Id.txtContentTwo);
            RlComment = itemview.FindViewById<RelativeLayout>(Resource.Id.rlComment);
            TxtComment = RlComment.FindViewById<TextView>(Resource.Id.txtComment);
            LikeSummary = itemview.FindViewById<DiaryLikeSummary>(Resource.Id.diaryLikeSummary);
            // Reports the holder's current position to the listener on each click, so the callback
            // receives whichever row this recycled holder is showing now.
            itemview.Click += (sender, e) => listener(Position);
        }
    }

    /// <summary>
    /// Holds a month header row, which shows only a title. No click handler is attached, so taps on
    /// headers reach no listener.
    /// </summary>
    public class DiaryViewSectionHolder : Android.Support.V7.Widget.RecyclerView.ViewHolder
    {
        public TextView TxtTitle { get; private set; }

        public DiaryViewSectionHolder(View itemview) : base(itemview)
        {
            TxtTitle = itemview.FindViewById<TextView>(Resource.Id.TxtTitle);
        }
    }
}
