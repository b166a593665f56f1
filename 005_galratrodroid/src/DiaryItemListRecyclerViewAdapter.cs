/*
 * Binds a list of diary entries and section headers into a RecyclerView. GetItemViewType splits
 * items into section rows and body rows. OnCreateViewHolder picks the body holder class from the
 * layout id given to the constructor. OnBindViewHolder then fills either a per-type holder,
 * through the diet, activity, medicine or check binder chosen by the diary type string, or a
 * holder that shows every part of an entry at once (bindAllLayout). Each body row gets its own
 * like view model and emotion picker; ImgLike_Click toggles a row's floating emotion panel and
 * closes the panels of the other attached rows, using the RecyclerView captured in
 * OnAttachedToRecyclerView.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using galratro.domain;
using galratro.application;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using galratro.application.ViewModels;

namespace galratro.droid
{
    /// <summary>
    /// The adapter keeps no copy of the list: ItemCount and every bind read _source directly, so
    /// changes to that list appear only after the caller notifies the adapter.
    /// </summary>
    public class DiaryItemListRecyclerViewAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Raised by OnClick with the adapter position of the tapped row; holders receive OnClick
        /// as a callback when they are created.
        /// </summary>
        public event EventHandler<int> itemClick;
        /// <summary>
        /// View type ids returned by GetItemViewType and switched on in OnCreateViewHolder, so the
        /// two values must stay distinct.
        /// </summary>
        public const int LIST_SECTION_VIEW = 0;
        public const int LIST_BODY_VIEW = 1;
        private Activity _context;
        private IList<DiaryListItem> _source;
        /// <summary>
        /// Selects the type-specific binder in OnBindViewHolder for DiaryViewHolder rows; only
        /// "diet", "activity", "medicine" and "check" bind anything beyond the shared parts.
        /// </summary>
        private string _diaryType;
        /// <summary>
        /// Layout resource inflated for body rows; it also decides the holder class, so only the
        /// two layout ids handled in OnCreateViewHolder produce a holder.
        /// </summary>
        private int _listBodyLayout;

        /// <summary>
        /// Opening animation, loaded once in the constructor and reused for every panel shown by
        /// showEmotionView.
        /// </summary>
        Animation anim;
        /// <summary>
        /// Closing animation, loaded again on each close in ImgLike_Click.
        /// </summary>
        Animation anim_close;
        /// <summary>
        /// ImgLike_Click walks this view's children, so it depends on the adapter having been
        /// attached first.
        /// </summary>
        RecyclerView _recycleView;
        public override void OnAttachedToRecyclerView(RecyclerView recyclerView)
        {
            base.OnAttachedToRecyclerView(recyclerView);
            _recycleView = recyclerView;
        }

        /// <summary>
        /// Stores references only; source may be null, which ItemCount reports as zero rows.
        /// </summary>
        public DiaryItemListRecyclerViewAdapter(Activity context, int listBodyLayout, IList<DiaryListItem> source, String diaryType) : base()
        {
            _context = context;
            _source = source;
            _diaryType = diaryType;
            _listBodyLayout = listBodyLayout;
            anim = AnimationUtils.LoadAnimation(context,Resource.Animation.scale_with_alpha);
        }

        public override int ItemCount
        {
            get { return _source == null ? 0 : _source.Count; }
        }

        /// <summary>
        /// Sections are marked by IsSection on the item itself, not by their position; position
        /// must be a valid index into _source.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            if (_source[position].IsSection == true)
                return LIST_SECTION_VIEW;
            else
                return LIST_BODY_VIEW;
        }

        /// <summary>
        /// The three type checks are independent ifs, so a holder matching more than one class
        /// would be bound by each matching branch in turn.
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            if (holder is DiaryViewSectionHolder)
            {
                DiaryViewSectionHolder diaryViewSectionHolder = holder as DiaryViewSectionHolder;
                diaryViewSectionHolder.TxtTitle.Text = _source[position].SectionTitle;
            }

            if (holder is DiaryViewEntireHolder)
            {
                DiaryViewEntireHolder diaryViewAllHolder = holder as DiaryViewEntireHolder;
                bindAllLayout(position, diaryViewAllHolder);
            }

            if (holder is DiaryViewHolder)
            {
                DiaryViewHolder diaryViewHolder = holder as DiaryViewHolder;

                HealthDiary diary = _source[position].Diary;
                // The previous item decides whether the date is shown, so each body row needs an
                // item before it in _source, such as its section header.
                HealthDiary preDiary = _source[position - 1].Diary;
                User user = ApplicationCore.instance.userWithHID(diary.hid);

                // A fresh view model on every bind keeps a recycled holder from carrying the
                // previous entry's like state; the handler below closes over the local diary and
                // replaces it with the reloaded copy.
                diaryViewHolder.LikeModel = new DiaryLikeEmotionsViewModel(ApplicationCore.instance);
                diaryViewHolder.LikeModel.LikeTypeUpdated += (object sender, System.EventArgs e) =>
                {
                    //refresh all user with like emotion and DiaryLikeSummary view
                    diaryViewHolder.LikeModel.getHealthDiaryById(diary.diary_id, diary.hid);
                    diary = diaryViewHolder.LikeModel.Diary;
                    diaryViewHolder.LikeModel.getUserWithLikeEmotion(diary);
                    diaryViewHolder.LikeSummary.SetSummary(_context, diaryViewHolder.LikeModel.UserWithLikeEmotions, diaryViewHolder.LikeModel.Diary);
                };


                DateTime diaryDateTime = diary.local_date_time;
                // Only the day of month is compared. Example: previous entry on the 3rd and this
                // one on the 3rd hides day and weekday; the 3rd then the 4th shows them. A null
                // preDiary always shows them.
                Boolean showDay = ((preDiary == null) || preDiary.local_date_time.Day != diary.local_date_time.Day);

                // Two-digit day, so 4 becomes "04".
                diaryViewHolder.TxtDay.Text = diaryDateTime.Day.ToString("00");
                diaryViewHolder.TxtDay.Visibility = showDay ? ViewStates.Visible : ViewStates.Gone;

                // The weekday name comes from the language table; Monday looks up
                // "DIARY_MONDAY_WORD".
                diaryViewHolder.TxtDayOfWeek.Text = ApplicationCore.instance.lang("DIARY_" + diaryDateTime.DayOfWeek.ToString().ToUpper() + "_WORD");
                diaryViewHolder.TxtDayOfWeek.Visibility = showDay ? ViewStates.Visible : ViewStates.Gone;

                // Invariant culture keeps the AM/PM marker in English before lowercasing: 14:05
                // becomes "02:05 pm".
                diaryViewHolder.TxtTime.Text = diaryDateTime.ToString("hh:mm tt", CultureInfo.InvariantCulture).ToLower();

                Weather weather = diary.weather;
                diaryViewHolder.LlWeather.Visibility = weather == null ? ViewStates.Gone : ViewStates.Visible;
                // setWeather still receives the weather when it is null; only the row around it is
                // hidden.
                diaryViewHolder.LayoutWeather.setWeather(weather, false);

                //---------//---------//---------//---------//---------//---------//---------//---------//---------//---------//常規資料

                //按讚區塊

                diaryViewHolder.ImgLike.Click -= ImgLike_Click;
                // Removing first keeps a single subscription when a recycled holder is bound
                // again, since removing a method-group delegate that is not attached does nothing.
                diaryViewHolder.ImgLike.Click += ImgLike_Click;
                diaryViewHolder.llFloatLike.Visibility = ViewStates.Invisible;
                // The picker adapter is rebuilt on every bind so its ItemClick lambda refers to
                // this holder and its current LikeModel.
                diaryViewHolder.rvLikeAdapter = new DiaryLikeAdapter();

                diaryViewHolder.rvLikeAdapter.ItemClick += (object sender, String str) =>
                {
                    diaryViewHolder.LikeModel.updatedEmotionList(str);
                    // FirstOrDefault yields a pair whose Value is 0 when the picked key has no
                    // drawable.
                    KeyValuePair<String, Int32> temp = diaryViewHolder.rvLikeAdapter.likeDrawables.Where(x => x.Key.Equals(str)).FirstOrDefault();
                    diaryViewHolder.ImgLike.SetImageResource(temp.Value);
                    diaryViewHolder.llFloatLike.ClearAnimation();
                    // Picking an emotion also closes the floating panel, without the closing
                    // animation.
                    diaryViewHolder.llFloatLike.Visibility = ViewStates.Invisible;
                };

                // Six columns in the emotion picker grid.
                diaryViewHolder.rvLayoutManager = new GridLayoutManager(_context, 6);
                diaryViewHolder.rvLike.SetLayoutManager(diaryViewHolder.rvLayoutManager);
                diaryViewHolder.rvLike.SetAdapter(diaryViewHolder.rvLikeAdapter);

                //回復現有likeEmotionView
                List<DiaryLikeEmotionsViewModel.UserWithLikeEmotion> list = diaryViewHolder.LikeModel.getUserWithLikeEmotion(diary);
                diaryViewHolder.LikeSummary.SetSummary(_context, list, diaryViewHolder.LikeModel.Diary);

                int imgResourceId;
                // With no emotion from the current user the "NONE" icon is shown; First throws
                // unless likeDrawables holds that key and every emotion key the model can return.
                if (diaryViewHolder.LikeModel.CurrentUserEmotionInTheDiary == null)
                {
                    imgResourceId = diaryViewHolder.rvLikeAdapter.likeDrawables.Where(x => x.Key.Equals("NONE")).First().Value;

                }
                else
                {
                    imgResourceId = diaryViewHolder.rvLikeAdapter.likeDrawables.Where(x => x.Key.Equals(diaryViewHolder.LikeModel.CurrentUserEmotionInTheDiary)).First().Value;
                }
                diaryViewHolder.ImgLike.SetImageResource(imgResourceId);

                diaryViewHolder.LikeSummary.OnSummaryClick -= LikeSummaryClick; // to avoid memory leaks
                diaryViewHolder.LikeSummary.OnSummaryClick += LikeSummaryClick;


                diaryViewHolder.LayoutDiaryMessage.Visibility = ViewStates.Gone;
                // The message block is hidden unless a message object exists and reports has_msg.
                if ((diary.msg != null) && diary.msg.has_msg)
                {
                    diaryViewHolder.LayoutDiaryMessage.Visibility = ViewStates.Visible;
                    diaryViewHolder.LayoutDiaryMessage.SetMessage(diary.msg);
                }

                diaryViewHolder.LayoutMeasureValue.Visibility = ViewStates.Gone;
                // Shown only when the entry has a measured value; user is passed along with it to
                // the measure layout.
                if (diary.reference != null)
                {
                    diaryViewHolder.LayoutMeasureValue.Visibility = ViewStates.Visible;
                    diaryViewHolder.LayoutMeasureValue.setValue(user, diary.reference);
                }

                //---------//---------//---------//---------//---------//---------//---------//---------//---------//---------//個別模板
                switch (_diaryType)
                {
                    // Any other _diaryType skips the type-specific binding.
                    case "diet":
                        // Each binder reads its section without a null check, so every body entry
                        // must carry the section matching the adapter's diary type.
                        this.bindDietLayout(_source[position].Diary, diaryViewHolder);
                        break;
                    case "activity":
                        this.bindActivityLayout(_source[position].Diary, diaryViewHolder);
                        break;
                    case "medicine":
                        this.bindMedicinetLayout(_source[position].Diary, diaryViewHolder);
                        break;
                    case "check":
                        this.bindCheckLayout(_source[position].Diary, diaryViewHolder);
                        break;
                }
            }
        }

        /// <summary>
        /// Fills the entire layout, where an entry shows all of its sections at once. The date,
        /// weather, like and message steps match the per-type path, then the food, sport, medicine
        /// and report blocks are each shown only when their section is non-null. The same rule
        /// about needing an item before position applies.
        /// </summary>
        private void bindAllLayout(Int32 position, DiaryViewEntireHolder diaryViewHolder)
        {
            AppCore core = ApplicationCore.instance;
            HealthDiary diary = _source[position].Diary;
            HealthDiary preDiary = _source[position - 1].Diary;
            User user = ApplicationCore.instance.userWithHID(diary.hid);

            // Same per-bind view model and reload handler as for DiaryViewHolder rows.
            diaryViewHolder.LikeModel = new DiaryLikeEmotionsViewModel(ApplicationCore.instance);
            diaryViewHolder.LikeModel.LikeTypeUpdated += (object sender, System.EventArgs e) =>
            {
                //refresh all user with like emotion and DiaryLikeSummary view
                diaryViewHolder.LikeModel.getHealthDiaryById(diary.diary_id, diary.hid);
                diary = diaryViewHolder.LikeModel.Diary;
                diaryViewHolder.LikeModel.getUserWithLikeEmotion(diary);
                diaryViewHolder.LikeSummary.SetSummary(_context, diaryViewHolder.LikeModel.UserWithLikeEmotions, diaryViewHolder.LikeModel.Diary);
            };

            Weather weather = diary.weather;
            MeasureValue measureValue = diary.reference;
            DiaryDiet diet = diary.diet;
            DiaryActivity activity = diary.activity;
            DiaryMedicinet medicinet = diary.medicine;
            DiaryCheck check = diary.check;

            DateTime diaryDateTime = diary.local_date_time;
            // Same day-of-month comparison as the per-type path.
            Boolean showDay = ((preDiary == null) || preDiary.local_date_time.Day != diary.local_date_time.Day);

            diaryViewHolder.TxtDay.Text = diaryDateTime.Day.ToString("00");
            diaryViewHolder.TxtDay.Visibility = showDay ? ViewStates.Visible : ViewStates.Gone;

            diaryViewHolder.TxtDayOfWeek.Text = ApplicationCore.instance.lang("DIARY_" + diaryDateTime.DayOfWeek.ToString().ToUpper() + "_WORD");
            diaryViewHolder.TxtDayOfWeek.Visibility = showDay ? ViewStates.Visible : ViewStates.Gone;

            diaryViewHolder.TxtTime.Text = diaryDateTime.ToString("hh:mm tt", CultureInfo.InvariantCulture).ToLower();

            //---------//---------//---------//---------//---------//---------//---------//---------//---------//---------//常規資料

            diaryViewHolder.LlWeather.Visibility = weather == null ? ViewStates.Gone : ViewStates.Visible;
            diaryViewHolder.LayoutWeather.setWeather(weather, false);

            //按讚區塊

            diaryViewHolder.ImgLike.Click -= ImgLike_Click;
            diaryViewHolder.ImgLike.Click += ImgLike_Click;
            diaryViewHolder.llFloatLike.Visibility = ViewStates.Invisible;
            diaryViewHolder.rvLikeAdapter = new DiaryLikeAdapter();

            diaryViewHolder.rvLikeAdapter.ItemClick += (object sender, String str) =>
            {
                diaryViewHolder.LikeModel.updatedEmotionList(str);
                KeyValuePair<String, Int32> temp = diaryViewHolder.rvLikeAdapter.likeDrawables.Where(x => x.Key.Equals(str)).FirstOrDefault();
                diaryViewHolder.ImgLike.SetImageResource(temp.Value);
                diaryViewHolder.llFloatLike.ClearAnimation();
                diaryViewHolder.llFloatLike.Visibility = ViewStates.Invisible;

            };

            diaryViewHolder.rvLayoutManager = new GridLayoutManager(_context, 6);
            diaryViewHolder.rvLike.SetLayoutManager(diaryViewHolder.rvLayoutManager);
            diaryViewHolder.rvLike.SetAdapter(diaryViewHolder.rvLikeAdapter);

            //回復現有likeEmotionView
            List<DiaryLikeEmotionsViewModel.UserWithLikeEmotion> list = diaryViewHolder.LikeModel.getUserWithLikeEmotion(diary);
            diaryViewHolder.LikeSummary.SetSummary(_context, list, diaryViewHolder.LikeModel.Diary);

            int imgResourceId;
            if (diaryViewHolder.LikeModel.CurrentUserEmotionInTheDiary == null)
            {
                imgResourceId = diaryViewHolder.rvLikeAdapter.likeDrawables.Where(x => x.Key.Equals("NONE")).First().Value;

            }
            else
            {
                imgResourceId = diaryViewHolder.rvLikeAdapter.likeDrawables.Where(x => x.Key.Equals(diaryViewHolder.LikeModel.CurrentUserEmotionInTheDiary)).First().Value;
            }
            diaryViewHolder.ImgLike.SetImageResource(imgResourceId);

            diaryViewHolder.LikeSummary.OnSummaryClick -= LikeSummaryClick; // to avoid memory leaks
            diaryViewHolder.LikeSummary.OnSummaryClick += LikeSummaryClick;

            //---------//---------//---------//---------//---------//---------//---------//---------//---------//---------//like 模塊

            diaryViewHolder.LayoutDiaryMessage.SetMessage(diary.msg);
            diaryViewHolder.LayoutDiaryMessage.Visibility = (diary.msg != null && diary.msg.has_msg) ? ViewStates.Visible : ViewStates.Gone;

            // The measure block is hidden when there is no reference, though setValue still
            // receives it.
            diaryViewHolder.LayoutMeasureValue.Visibility = measureValue == null ? ViewStates.Gone : ViewStates.Visible;
            diaryViewHolder.LayoutMeasureValue.setValue(user, measureValue);

            diaryViewHolder.RlFood.Visibility = diet == null ? ViewStates.Gone : ViewStates.Visible;
            if (diet != null)
            {
                List<String> diets = new List<string>();
                // The type is a ';'-separated list of language keys, and a null type yields no
                // items. Example: "A;B" becomes lang("A") + "，" + lang("B").
                foreach (string t in diet.type == null ? new string[0] : diet.type.Split(';'))
                {
                    diets.Add(core.lang(t));
                }
                // A non-empty comment replaces the translated type list.
                diaryViewHolder.TxtFood.Text = string.IsNullOrEmpty(diet.comment) ? string.Join("，", diets) : diet.comment;
                // Text and photos are exclusive: the text line shows only when there are no
                // photos.
                diaryViewHolder.TxtFood.Visibility = diet.photos == null ? ViewStates.Visible : ViewStates.Gone;

                // Corners are 6 dp converted to pixels, so a density of 2.0 gives 12 px. The top
                // is rounded only with no measure block above, the bottom only with no sport,
                // medicine or report block below.
                float topRadius = measureValue == null ? 6 * _context.Resources.DisplayMetrics.Density : 0;
                float bottomRadius = (activity == null && medicinet == null && check == null) ? 6 * _context.Resources.DisplayMetrics.Density : 0;
                diaryViewHolder.PhotoFood.SetPhotoData(_context, diet.photos, false);
                diaryViewHolder.PhotoFood.setCornerRadius(topRadius, topRadius, bottomRadius, bottomRadius);
                diaryViewHolder.PhotoFood.Visibility = diet.photos == null ? ViewStates.Gone : ViewStates.Visible;
            }

            diaryViewHolder.RlSport.Visibility = activity == null ? ViewStates.Gone : ViewStates.Visible;
            if (activity != null)
            {
                String type = string.IsNullOrEmpty(activity.type) ? string.Empty : core.lang(activity.type);
                // NaN marks a missing duration. Example: a translated type T with time 30 gives
                // "T：30" followed by lang("MINUTE").
                String time = double.IsNaN(activity.time) ? type : string.Format("{0}：{1}{2}", type, activity.time, core.lang("MINUTE"));
                // A non-empty comment replaces the type and duration text.
                diaryViewHolder.TxtSport.Text = string.IsNullOrEmpty(activity.comment) ? time : activity.comment;
            }

            diaryViewHolder.RlMedicine.Visibility = medicinet == null ? ViewStates.Gone : ViewStates.Visible;
            if (medicinet != null)
            {
                String compliance = string.IsNullOrEmpty(medicinet.compliance) ? string.Empty : core.lang(medicinet.compliance);
                // With compliance text C and comment m the line reads "C | m"; without a comment
                // it is C alone.
                diaryViewHolder.txtMedicine.Text = string.IsNullOrEmpty(medicinet.comment) ? compliance : (compliance + " | " + medicinet.comment);
            }

            diaryViewHolder.RlReport.Visibility = check == null ? ViewStates.Gone : ViewStates.Visible;
            if (check != null)
            {
                // Fields that are NaN give empty strings here.
                String a1c = double.IsNaN(check.a1c) ? string.Empty : string.Format(core.lang("DIARY_A1C_FORMAT"), check.a1c);
                String cholesterol = double.IsNaN(check.total_cholesterol) ? string.Empty : string.Format(core.lang("DIARY_CHOLESTEROL_FORMAT"), check.total_cholesterol);
                // Priority is A1c text, then cholesterol text, then the comment, and only one of
                // them is shown.
                diaryViewHolder.TxtReport.Text = !string.IsNullOrEmpty(a1c) ? a1c : (!string.IsNullOrEmpty(cholesterol) ? cholesterol : check.comment);
                diaryViewHolder.TxtReport.Visibility = check.photos == null ? ViewStates.Visible : ViewStates.Gone;

                // The report is the last block, so its bottom is always rounded; its top is
                // rounded only when no other block sits above it.
                float topRadius = (measureValue == null && diet == null && activity == null && medicinet == null) ? 6 * _context.Resources.DisplayMetrics.Density : 0;
                float bottomRadius = 6 * _context.Resources.DisplayMetrics.Density;
                diaryViewHolder.PhotoReport.SetPhotoData(_context, check.photos, false);
                diaryViewHolder.PhotoReport.setCornerRadius(topRadius, topRadius, bottomRadius, bottomRadius);
                diaryViewHolder.PhotoReport.Visibility = check.photos == null ? ViewStates.Gone : ViewStates.Visible;
            }
        }

        /// <summary>
        /// Puts the translated diet types in the first content line, the comment in the comment
        /// row, and photos in the photo area.
        /// </summary>
        private void bindDietLayout(HealthDiary diary, DiaryViewHolder diaryViewHolder)
        {
            DiaryDiet diet = diary.diet;
            diaryViewHolder.RlComment.Visibility = string.IsNullOrEmpty(diet.type) ? ViewStates.Gone : ViewStates.Visible;
            diaryViewHolder.TxtContentOne.Visibility = string.IsNullOrEmpty(diet.type) ? ViewStates.Gone : ViewStates.Visible;

            List<string> diets = new List<string>();
            foreach (string t in diet.type == null ? new string[0] : diet.type.Split(';'))
            {
                diets.Add(ApplicationCore.instance.lang(t));
            }

            diaryViewHolder.TxtContentOne.Text = string.Join("，", diets);
            diaryViewHolder.TxtContentTwo.Visibility = ViewStates.Gone;
            diaryViewHolder.TxtContentTwo.Text = string.Empty;

            // This later assignment is the one that takes effect for RlComment: the row shows only
            // with a comment.
            diaryViewHolder.RlComment.Visibility = string.IsNullOrEmpty(diet.comment) ? ViewStates.Gone : ViewStates.Visible;
            diaryViewHolder.TxtComment.Text = diet.comment;

            float topRadius = diary.reference == null ? 6 * _context.Resources.DisplayMetrics.Density : 0;
            // The photo's bottom is rounded only when neither type text nor comment sits below it.
            float bottomRadius = (string.IsNullOrEmpty(diet.type) && string.IsNullOrEmpty(diet.comment)) ? 6 * _context.Resources.DisplayMetrics.Density : 0;
            // RlPhotos decides whether photos appear; LayoutPhoto inside it is always set visible.
            diaryViewHolder.RlPhotos.Visibility = diet.photos == null ? ViewStates.Gone : ViewStates.Visible;
            diaryViewHolder.LayoutPhoto.SetPhotoData(_context, diet.photos, false);
            diaryViewHolder.LayoutPhoto.setCornerRadius(topRadius, topRadius, bottomRadius, bottomRadius);
            diaryViewHolder.LayoutPhoto.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// Activity rows show no photos here; the first line gets the translated type and optional
        /// minutes, built the same way as in bindAllLayout.
        /// </summary>
        private void bindActivityLayout(HealthDiary diary, DiaryViewHolder diaryViewHolder)
        {
            DiaryActivity activity = diary.activity;
            diaryViewHolder.RlPhotos.Visibility = ViewStates.Gone;
            diaryViewHolder.LayoutPhoto.Visibility = ViewStates.Gone;
            diaryViewHolder.RlContent.Visibility = string.IsNullOrEmpty(activity.type) ? ViewStates.Gone : ViewStates.Visible;
            diaryViewHolder.TxtContentOne.Visibility = string.IsNullOrEmpty(activity.type) ? ViewStates.Gone : ViewStates.Visible;
            String type = string.IsNullOrEmpty(activity.type) ? string.Empty : ApplicationCore.instance.lang(activity.type);
            diaryViewHolder.TxtContentOne.Text = double.IsNaN(activity.time) ? (type) : string.Format("{0}：{1}{2}", type, activity.time, ApplicationCore.instance.lang("MINUTE"));
            diaryViewHolder.TxtContentTwo.Visibility = ViewStates.Gone;
            diaryViewHolder.TxtContentTwo.Text = string.Empty;
            diaryViewHolder.RlComment.Visibility = string.IsNullOrEmpty(activity.comment) ? ViewStates.Gone : ViewStates.Visible;
            diaryViewHolder.TxtComment.Text = activity.comment;
        }

        /// <summary>
        /// Medicine rows show no photos; the first line is the translated compliance key and the
        /// comment goes in its own row.
        /// </summary>
        private void bindMedicinetLayout(HealthDiary diary, DiaryViewHolder diaryViewHolder)
        {
            DiaryMedicinet medicinet = diary.medicine;
            diaryViewHolder.RlPhotos.Visibility = ViewStates.Gone;
            diaryViewHolder.LayoutPhoto.Visibility = ViewStates.Gone;
            diaryViewHolder.RlContent.Visibility = string.IsNullOrEmpty(medicinet.compliance) ? ViewStates.Gone : ViewStates.Visible;
            diaryViewHolder.TxtContentOne.Visibility = string.IsNullOrEmpty(medicinet.compliance) ? ViewStates.Gone : ViewStates.Visible;
            diaryViewHolder.TxtContentOne.Text = string.IsNullOrEmpty(medicinet.compliance) ? string.Empty : ApplicationCore.instance.lang(medicinet.compliance);
            diaryViewHolder.TxtContentTwo.Visibility = ViewStates.Gone;
            diaryViewHolder.TxtContentTwo.Text = string.Empty;
            diaryViewHolder.RlComment.Visibility = string.IsNullOrEmpty(medicinet.comment) ? ViewStates.Gone : ViewStates.Visible;
            diaryViewHolder.TxtComment.Text = medicinet.comment;
        }

        private void bindCheckLayout(HealthDiary diary, DiaryViewHolder diaryViewHolder)
        {
            DiaryCheck check = diary.check;
            // NaN means a value was not measured; the content row hides only when both values are
            // missing.
            diaryViewHolder.RlContent.Visibility = double.IsNaN(check.total_cholesterol) && double.IsNaN(check.a1c) ? ViewStates.Gone : ViewStates.Visible;
            diaryViewHolder.TxtContentOne.Visibility = double.IsNaN(check.total_cholesterol) ? ViewStates.Gone : ViewStates.Visible;
            // Both lines are formatted even for NaN, since their visibility alone hides missing
            // values.
            diaryViewHolder.TxtContentOne.Text = string.Format(ApplicationCore.instance.lang("DIARY_CHOLESTEROL_FORMAT"), check.total_cholesterol);
            diaryViewHolder.TxtContentTwo.Visibility = double.IsNaN(check.a1c) ? ViewStates.Gone : ViewStates.Visible;
            diaryViewHolder.TxtContentTwo.Text = string.Format(ApplicationCore.instance.lang("DIARY_A1C_FORMAT"), check.a1c);

            diaryViewHolder.RlComment.Visibility = string.IsNullOrEmpty(check.comment) ? ViewStates.Gone : ViewStates.Visible;
            diaryViewHolder.TxtComment.Text = check.comment;

            float topRadius = diary.reference == null ? 6 * _context.Resources.DisplayMetrics.Density : 0;
            // The bottom is rounded only when no content line or comment follows the photo.
            float bottomRadius = (double.IsNaN(check.total_cholesterol) && double.IsNaN(check.a1c) && string.IsNullOrEmpty(check.comment)) ? 6 * _context.Resources.DisplayMetrics.Density : 0;
            diaryViewHolder.RlPhotos.Visibility = check.photos == null ? ViewStates.Gone : ViewStates.Visible;
            diaryViewHolder.LayoutPhoto.SetPhotoData(_context, check.photos, false);
            diaryViewHolder.LayoutPhoto.setCornerRadius(topRadius, topRadius, bottomRadius, bottomRadius);
            diaryViewHolder.LayoutPhoto.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// Section rows use Item_Diary_Section; for body rows a _listBodyLayout other than the two
        /// handled ids leaves viewHolder null.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = null;
            RecyclerView.ViewHolder viewHolder = null;
            switch (viewType)
            {
                case LIST_SECTION_VIEW:
                    // Inflated with attachToRoot false because the RecyclerView attaches item
                    // views itself.
                    itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.Item_Diary_Section, parent, false);
                    viewHolder = new DiaryViewSectionHolder(itemView);
                    break;
                case LIST_BODY_VIEW:
                    itemView = LayoutInflater.From(parent.Context).Inflate(_listBodyLayout, parent, false);
                    switch (_listBodyLayout)
                    {
                        case Resource.Layout.Item_Diary_List2:
                            viewHolder = new DiaryViewHolder(itemView, OnClick);
                            break;
                        case Resource.Layout.Item_Diary_List_Layout_Entire:
                            viewHolder = new DiaryViewEntireHolder(itemView, OnClick);
                            break;
                    }
                    break;
            }

            return viewHolder;
        }

        void OnClick(int position)
        {
            // Nothing happens when no listener is subscribed.
            if (itemClick != null)
                itemClick(this, position);
        }

        void ImgLike_Click(object sender, EventArgs e)
        {
            // The sender's grandparent is taken as the group holding ll_FloatEmotionList and its
            // parent as the row view, so this relies on the row layout's nesting.
            ViewGroup view = (sender as View).Parent.Parent as ViewGroup;
            View view_Item = (View)view.Parent;
            LinearLayout layout = view.FindViewById<LinearLayout>(Resource.Id.ll_FloatEmotionList);
            // An invisible panel opens with the shared animation; a visible one closes with the
            // closing animation.
            if (layout.Visibility == ViewStates.Invisible)
            {
                showEmotionView(view);
            }
            else
            {
                anim_close = AnimationUtils.LoadAnimation(_context, Resource.Animation.scale_with_alpha_close);
                layout.StartAnimation(anim_close);
                layout.Visibility = ViewStates.Invisible;
            }
            // Only attached children are visited; rows bound later start with their panel
            // invisible, so at most one panel stays open on screen.
            for (int i = 0; i < _recycleView.ChildCount; i++)
            {
                View getChild = _recycleView.GetChildAt(i);
                if (view_Item != getChild)
                {
                    hideEmotionView(getChild);
                }
            }
        }

        private void LikeSummaryClick(Object sender, HealthDiary diary)
        {
            // Opens the list of people who reacted, passing the diary id and like_emotions
            // serialized to JSON with Json.NET.
            Intent i = new Intent(this._context, typeof(DiaryLikeListActivity));
            String likeEmotions = JsonConvert.SerializeObject(diary.like_emotions);
            i.PutExtra(DiaryLikeListActivity.DIARY_ID, diary.diary_id);
            i.PutExtra(DiaryLikeListActivity.DIARY_LIKE_EMOTIONS, likeEmotions);
            this._context.StartActivity(i);
        }


        void showEmotionView(ViewGroup view)
        {
            // Reuses the animation loaded in the constructor.
            View FloatEmView = view.FindViewById<LinearLayout>(Resource.Id.ll_FloatEmotionList);
            FloatEmView.StartAnimation(anim);
            FloatEmView.Visibility = ViewStates.Visible;
        }
        void hideEmotionView(View view)
        {
            LinearLayout layout = view.FindViewById<LinearLayout>(Resource.Id.ll_FloatEmotionList);
            // Children without the panel, such as section rows, return null and are skipped.
            if (layout != null)
            {
                layout.ClearAnimation();
                layout.Visibility = ViewStates.Invisible;
            }
        }
    }
}
