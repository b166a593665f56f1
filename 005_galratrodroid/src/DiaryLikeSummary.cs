/*
 * Custom row widget that summarizes a diary's likes: one small icon per distinct emotion and the
 * total like count. The view inflates its layout into itself on construction. Clicks on either
 * child are forwarded through OnSummaryClick, together with the diary last given to SetSummary.
 * SetSummary rebuilds the icons on the UI thread each time it is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using galratro.application.ViewModels;
using galratro.domain;

namespace galratro.droid
{
    /// <summary>
    /// Register gives the class this Java name so layouts can declare it. The three constructors
    /// cover creation from code and from XML inflation, and each one runs initialize.
    /// </summary>
    [Register("galratro.droid.DiaryLikeSummary")]
    public class DiaryLikeSummary : LinearLayout
    {
        Context _context;
        string _diaryId;
        HealthDiary _diary;
        /// <summary>
        /// Emotion names mapped to icon resources; every non-"NONE" emotion passed to SetSummary
        /// must have an entry here.
        /// </summary>
        public static IDictionary<string, int> LikeDrawables = new Dictionary<string, int>()
        {
            {"HAPPY",Resource.Drawable.like_small_happy},
            {"HAPPINESS",Resource.Drawable.like_small_happiness},
            {"SURPRISED",Resource.Drawable.like_small_surprised},
            {"ANGRY",Resource.Drawable.like_small_angry},
            {"SAD",Resource.Drawable.like_small_sad}
        };

        TextView txtTotalLike;
        LinearLayout llEmotionContent;
        public Action<object, HealthDiary> OnSummaryClick;

        public DiaryLikeSummary(Context context) : base(context)
        {
            initialize(context);
        }

        public DiaryLikeSummary(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            initialize(context);
        }
        public DiaryLikeSummary(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            initialize(context);
        }

        void initialize(Context context)
        {
            _context = context;
            // attachToRoot true makes this LinearLayout the parent of the inflated children, so
            // the FindViewById calls below search them.
            LayoutInflater.From(context).Inflate(Resource.Layout.layout_diary_like_summary, this, true);
            llEmotionContent = FindViewById<LinearLayout>(Resource.Id.llEmotionContent);
            txtTotalLike = FindViewById<TextView>(Resource.Id.txtTotalLike);
            llEmotionContent.Click += onClick;
            txtTotalLike.Click += onClick;
        }

        public void SetSummary(Activity activity, List<DiaryLikeEmotionsViewModel.UserWithLikeEmotion> likeEmotion, HealthDiary diary)
        {
            _diaryId = diary.diary_id;
            _diary = diary;

            // View changes run on the activity's UI thread, so SetSummary may be called from
            // another thread.
            activity.RunOnUiThread(() =>
            {
                // Clearing first keeps repeated calls from stacking up icons.
                llEmotionContent.RemoveAllViews();

                // Distinct emotion types in order of first appearance, with "NONE" dropped. For
                // HAPPY, SAD, HAPPY, NONE this yields HAPPY, then SAD.
                var emotionGroup = likeEmotion.GroupBy(x => x.EmotionType).Select(y => y.Key).Where(o=>o != "NONE").ToList();

                foreach (var emotion in emotionGroup)
                {
                    // First throws InvalidOperationException for an emotion that has no entry in
                    // LikeDrawables.
                    var Id = LikeDrawables.Where(x => x.Key.Equals(emotion)).First().Value;
                    LinearLayout.LayoutParams layoutParams = new LinearLayout.LayoutParams(dpToPx(24), dpToPx(24));
                    var diarylikeIcon = new ImageView(_context)
                    {
                        LayoutParameters = layoutParams,
                    };
                    diarylikeIcon.SetScaleType(ImageView.ScaleType.FitCenter);
                    diarylikeIcon.SetPadding(2,2,2,2);
                    diarylikeIcon.SetImageResource(Id);
                    llEmotionContent.AddView(diarylikeIcon);
                }

                // The count includes "NONE" entries, so HAPPY, HAPPY, NONE shows one icon and "3".
                txtTotalLike.Text = likeEmotion.Count.ToString();
                // With no likes at all, both the count and the icon row are hidden.
                txtTotalLike.Visibility = likeEmotion.Count == 0 ? ViewStates.Gone : ViewStates.Visible;
                llEmotionContent.Visibility = likeEmotion.Count == 0 ? ViewStates.Gone : ViewStates.Visible;
            });
        }

        int dpToPx(int dp)
        {
            // Scales by screen density: at density 2.0, 24 dp gives 48 px, and the cast drops any
            // fraction.
            float px = TypedValue.ApplyDimension(ComplexUnitType.Dip, dp, _context.Resources.DisplayMetrics);
            return (int)px;
        }

        void onClick(object sender, EventArgs e)
        {
            // Nothing happens without a subscriber, and before SetSummary the diary passed is
            // null.
            OnSummaryClick?.Invoke(sender, _diary);
        }
    }
}
