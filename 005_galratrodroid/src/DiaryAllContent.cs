/*
 * Displays one health diary entry as a composite Android view. Every constructor runs Initialize,
 * which inflates the content layout into this view, caches the child views and sets the fixed
 * label texts. InitialView then fills the sections for a given HealthDiary: time, weather,
 * measured value, food, activity, medicine and check. Each section's visibility follows whether
 * its part of the entry is present, so the same view can be refilled for another entry. A null
 * entry, or one with an empty diary_id, switches to the empty-diary message instead. Displayed
 * wording comes from the application core's lang lookup.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.App;
using System.Collections.Generic;
using System;
using System.Linq;
using Java.Lang;
using galratro.domain;
using galratro.application;

namespace galratro.droid
{
    public class DiaryAllContent : LinearLayout
    {
        /// <summary>
        /// Shared application core taken from ApplicationCore.instance; it is used here only to
        /// look up localized strings by key.
        /// </summary>
        AppCore core;
        Dictionary<string, int> icoWeathers;

        /// <summary>
        /// Root returned by Inflate; because this view is passed as the root, the layout's children
        /// are attached to this LinearLayout and every lookup below searches it.
        /// </summary>
        Android.Views.View view;
        LinearLayout timeSection;
        DiaryWeatherLayput layoutWeather;
        RelativeLayout measureSection;
        DiaryMeasureValueLayout layoutMeasureValue;
        RelativeLayout foodSection;
        RelativeLayout activitySection;
        RelativeLayout medicineSection;
        RelativeLayout checkSection;
        RelativeLayout noDiarySection;
        TextView added, time;
        LinearLayout llWeather;
        DiaryPhotos foodPhoto;
        TextView foodComment;
        TextView activityComment;
        TextView medicineComment;
        DiaryPhotos checkPhoto;
        TextView checkComment;
        TextView noDiaryMsg;
        Android.Views.View measureSplit;

        public DiaryAllContent(Context context) : base(context)
        {
            Initialize();
        }
        public DiaryAllContent(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }
        public DiaryAllContent(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }
        /// <summary>
        /// Shared by all three constructors, so the cached child views exist before InitialView is
        /// called.
        /// </summary>
        private void Initialize()
        {
            core = ApplicationCore.instance;
            icoWeathers = new Dictionary<string, int>();
            icoWeathers.Add("1", Resource.Drawable.ico_weather_1);
            icoWeathers.Add("2", Resource.Drawable.ico_weather_2);
            icoWeathers.Add("3", Resource.Drawable.ico_weather_3);
            icoWeathers.Add("4", Resource.Drawable.ico_weather_4);
            icoWeathers.Add("5", Resource.Drawable.ico_weather_5);
            icoWeathers.Add("6", Resource.Drawable.ico_weather_6);
            icoWeathers.Add("7", Resource.Drawable.ico_weather_7);
            icoWeathers.Add("8", Resource.Drawable.ico_weather_8);
            icoWeathers.Add("9", Resource.Drawable.ico_weather_9);
            icoWeathers.Add("10", Resource.Drawable.ico_weather_10);
            icoWeathers.Add("11", Resource.Drawable.ico_weather_11);
            icoWeathers.Add("12", Resource.Drawable.ico_weather_12);
            icoWeathers.Add("13", Resource.Drawable.ico_weather_13);
            icoWeathers.Add("14", Resource.Drawable.ico_weather_14);
            icoWeathers.Add("15", Resource.Drawable.ico_weather_15);
            icoWeathers.Add("16", Resource.Drawable.ico_weather_16);
            icoWeathers.Add("17", Resource.Drawable.ico_weather_17);
            icoWeathers.Add("18", Resource.Drawable.ico_weather_18);
            icoWeathers.Add("19", Resource.Drawable.ico_weather_19);

            // Child lookups must come after this inflate, since FindViewById only finds views
            // already attached.
            view = Android.Views.View.Inflate(Context, Resource.Layout.DiaryContentLayout, this);
            timeSection = view.FindViewById<LinearLayout>(Resource.Id.timeSection);
            measureSection = view.FindViewById<RelativeLayout>(Resource.Id.measureSection);
            layoutMeasureValue = view.FindViewById<DiaryMeasureValueLayout>(Resource.Id.measureValueLayout);
            foodSection = view.FindViewById<RelativeLayout>(Resource.Id.foodSection);
            activitySection = view.FindViewById<RelativeLayout>(Resource.Id.activitySection);
            medicineSection = view.FindViewById<RelativeLayout>(Resource.Id.medicineSection);
            checkSection = view.FindViewById<RelativeLayout>(Resource.Id.checkSection);
            noDiarySection = view.FindViewById<RelativeLayout>(Resource.Id.noDiarySection);
            added = view.FindViewById<TextView>(Resource.Id.added);
            time = view.FindViewById<TextView>(Resource.Id.time);
            llWeather = view.FindViewById<LinearLayout>(Resource.Id.llWeather);
            layoutWeather = view.FindViewById<DiaryWeatherLayput>(Resource.Id.layoutWeather);
            measureSplit = view.FindViewById<Android.Views.View>(Resource.Id.measureSplit);
            foodPhoto = view.FindViewById<DiaryPhotos>(Resource.Id.foodPhoto);
            foodComment = view.FindViewById<TextView>(Resource.Id.foodComment);
            activityComment = view.FindViewById<TextView>(Resource.Id.activityComment);
            medicineComment = view.FindViewById<TextView>(Resource.Id.medicineComment);
            checkPhoto = view.FindViewById<DiaryPhotos>(Resource.Id.checkPhoto);
            checkComment = view.FindViewById<TextView>(Resource.Id.checkComment);
            noDiaryMsg = view.FindViewById<TextView>(Resource.Id.noDiaryMsg);

            // These texts never depend on the entry, so they are set once here rather than on each
            // InitialView call.
            added.Text = core.lang("ADD");
            noDiaryMsg.Text = core.lang("WHEN_DIARY_BOOK_EMPTY");
        }

        public void InitialView(Activity context, HealthDiary diary, User user)
        {
            // A null diary and a diary with an empty diary_id both take the empty-diary branch.
            if (diary != null && !string.IsNullOrEmpty(diary.diary_id))
            {
                noDiarySection.Visibility = ViewStates.Gone;

                var localDateTime = diary.local_date_time;
                // The "hh" and "tt" parts give a 12-hour clock with an AM/PM designator, and
                // ToLower turns it into lower case, e.g. 02:05 PM becomes "02:05 pm".
                time.Text = localDateTime.ToString("yyyy/MM/dd hh:mm tt").ToLower();
                timeSection.Visibility = ViewStates.Visible;

                var weather = diary.weather;
                // The weather row is hidden when there is no weather, but setWeather is still
                // called with the null value.
                llWeather.Visibility = weather == null ? ViewStates.Gone : ViewStates.Visible;
                layoutWeather.setWeather(weather, false);

                var measureValue = diary.reference;
                // Likewise, setValue receives the reference even when it is null and the section
                // is hidden.
                measureSection.Visibility = measureValue == null ? ViewStates.Gone : ViewStates.Visible;
                layoutMeasureValue.setValue(user, measureValue);

                var food = diary.diet;
                foodSection.Visibility = food == null ? ViewStates.Gone : ViewStates.Visible;
                if (food != null)
                {
                    var photos = food.photos;
                    // The photo strip and the text comment are exclusive: photos when the list is
                    // non-null, the text otherwise, although the text is still computed.
                    foodPhoto.Visibility = photos == null ? ViewStates.Gone : ViewStates.Visible;
                    foodComment.Visibility = photos == null ? ViewStates.Visible : ViewStates.Gone;
                    foodPhoto.SetPhotoData(context, photos, false);
                    List<string> commentDataList = new List<string>();
                    // The type holds semicolon-separated keys, each translated; "A;B" becomes
                    // lang("A") and lang("B") joined by a full-width comma, and an empty type
                    // yields an empty string.
                    var foodTypes = string.IsNullOrEmpty(food.type) ? new string[] { } : food.type.Split(';');
                    foreach (var type in foodTypes)
                    {
                        commentDataList.Add(core.lang(type));
                    }
                    // A non-empty free-text comment takes precedence over the joined type names.
                    foodComment.Text = string.IsNullOrEmpty(food.comment) ? string.Join("，", commentDataList) : food.comment;
                }

                var activity = diary.activity;
                activitySection.Visibility = activity == null ? ViewStates.Gone : ViewStates.Visible;
                if (activity != null)
                {
                    // A non-empty comment wins; otherwise a NaN time shows only the translated
                    // type, and a time of 30 shows the type, a full-width colon, "30" and the
                    // translated MINUTE word.
                    activityComment.Text = string.IsNullOrEmpty(activity.comment) ? (double.IsNaN(activity.time) ? core.lang(activity.type) : string.Format("{0}：{1}{2}", core.lang(activity.type), activity.time, core.lang("MINUTE"))) : activity.comment;
                }

                var medicine = diary.medicine;
                medicineSection.Visibility = medicine == null ? ViewStates.Gone : ViewStates.Visible;
                if (medicine != null)
                {
                    // The translated compliance key always comes first; a non-empty comment is
                    // appended after a full-width comma.
                    medicineComment.Text = core.lang(medicine.compliance);
                    medicineComment.Text += string.IsNullOrEmpty(medicine.comment) ? string.Empty : "，" + medicine.comment;
                }

                var check = diary.check;
                checkSection.Visibility = check == null ? ViewStates.Gone : ViewStates.Visible;
                if (check != null)
                {
                    var photos = check.photos;
                    checkPhoto.Visibility = photos == null ? ViewStates.Gone : ViewStates.Visible;
                    checkComment.Visibility = photos == null ? ViewStates.Visible : ViewStates.Gone;
                    checkPhoto.SetPhotoData(context, photos, false);
                    // A1C takes precedence: a value of 6.5 shows the A1C label followed by "6.5%";
                    // only when A1C is NaN is total cholesterol shown in mg/dl, and both NaN leave
                    // the text empty.
                    checkComment.Text = (double.IsNaN(check.a1c) ? (double.IsNaN(check.total_cholesterol) ? string.Empty : string.Format("{0}{1}mg/dl", core.lang("TOTAL_CHOLESTEROL"), check.total_cholesterol)) : string.Format("{0}{1}%", core.lang("A1C"), check.a1c));
                }

                // The divider depends only on the food, activity, medicine and check sections;
                // weather and measured value do not affect it.
                measureSplit.Visibility = food != null || activity != null || medicine != null || check != null ? ViewStates.Visible : ViewStates.Gone;
            }
            else
            {
                // The empty-diary branch shows the message and hides the time, measure, food,
                // activity, medicine and check sections.
                noDiarySection.Visibility = ViewStates.Visible;
                timeSection.Visibility = ViewStates.Gone;
                measureSection.Visibility = ViewStates.Gone;
                foodSection.Visibility = ViewStates.Gone;
                activitySection.Visibility = ViewStates.Gone;
                medicineSection.Visibility = ViewStates.Gone;
                checkSection.Visibility = ViewStates.Gone;
            }
        }
    }
}
