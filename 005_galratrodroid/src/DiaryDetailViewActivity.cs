/*
 * Shows one health diary entry, picked by the diary id and hid extras of the launching intent. It
 * lets the viewer add messages and pick a like emotion, and it lets the owner open the editor.
 * OnCreate builds the two view models, binds the views through initToolbar and initUI, wires the
 * handlers and asks the model to load the diary. The model's DiaryUpdated event then drives
 * updateView, which fills the diet, activity, medicine, check, weather, emotion, date,
 * measurement, like and message areas. Sending a message, a like type change, or a return from the
 * editor with state 2 leads to another redraw or reload. OnDestroy detaches from the model, then
 * disposes the model and view wrappers and clears their fields.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using galratro.domain;
using galratro.application;
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Support.V7.Widget;
using Newtonsoft.Json;
using Android.Views;
using Android.Text;
using Android.Views.Animations;
using galratro.application.ViewModels;
using Android.Graphics;

namespace galratro.droid
{
    /// <summary>
    /// Registered as an activity using the diary_detail_view layout; registViewModel, called in
    /// OnCreate, is inherited through ActivityBase.
    /// </summary>
    [Activity(Label = "DiaryDetailViewActivity")]
    public class DiaryDetailViewActivity : ActivityBase
    {
        /// <summary>
        /// Intent extra keys read in OnCreate and written again when launching the editor, so the
        /// editor receives the same id and hid under the same names.
        /// </summary>
        public const string DIARY_ID = "diaryId";
        public const string HID = "hid";
				/// <summary>
				/// Request code for the edit screen; OnActivityResult acts only on results carrying
				/// this code together with Result.Ok.
				/// </summary>
				const int DIARY_NEW_EDIT_REQUEST_CODE = 0;

		ImageView emotion;
		TextView txtDate;
		TextView txtTime;
		LinearLayout llWeather;
		DiaryWeatherLayput layoutWeather;
		LinearLayout llMeasureValue;
		TextView measureTime;
		DiaryMeasureValueLayout layoutMeasureValue;
		ScrollView scrollArea;
		ListView message;

		/// <summary>
		/// model loads the diary and stores new messages; likeModel tracks the like emotions of the
		/// same diary; both are built on the shared core.
		/// </summary>
		DiaryDetailViewModel model;
        DiaryLikeEmotionsViewModel likeModel;
        AppCore core;

        /// <summary>
        /// Taken from the launching intent and reused for every reload and for the editor launch.
        /// </summary>
        string diaryId, hid;
        Button toolbarButton;
        Android.Support.V7.Widget.Toolbar toolbar;
        TextView toolbarTitle;

		ImageView imgAvatar;
		EditText inputMsg;
		Button btnSend;

        /// <summary>
        /// Backing list handed to msgAdapter; updateView clears and refills this same instance, so
        /// the adapter never needs a new list.
        /// </summary>
        IList<DiaryMessage> msgSoruce;
        DiaryMessageAdapter msgAdapter;

		LinearLayout llAreaDiet;
		LinearLayout llTypeDiet;
		LinearLayout llNoteDiet;

		TextView txtKindDiet;
		TextView txtTypeDiet;
		TextView txtNoteDiet;

		DiaryPhotos DietPhotos;
		View viewSplitDiet;

		LinearLayout llAreaActivity;
		LinearLayout llTypeActivity;
		LinearLayout llNoteActivity;

		TextView txtKindActivity;
		TextView txtTypeActivity;
		TextView txtNoteActivity;

		View viewSplitActivity;

		LinearLayout llAreaMedicine;
		LinearLayout llTypeMedicine;
		LinearLayout llNoteMedicine;

		TextView txtKindMedicine;
		TextView txtTypeMedicine;
		TextView txtNoteMedicine;

		View viewSplitMedicine;

		LinearLayout llAreaCheck;
		LinearLayout llTypeCheck;
		LinearLayout llNoteCheck;

		TextView txtKindCheck;
		TextView txtTypeCheck;
		TextView txtNoteCheck;

		DiaryPhotos CheckPhotos;
		View viewSplitCheck;

		RatingBar ratingSTAPLE_FOOD;
		RatingBar ratingMEATS_AND_PROTEIN;
		RatingBar ratingVEGETABLES;
		RatingBar ratingFRUITS;
		RatingBar ratingMILK;
		RatingBar ratingFATS_AND_OILS;

		TextView txtSTAPLE_FOOD;
		TextView txtMEATS_AND_PROTEIN;
		TextView txtVEGETABLES;
		TextView txtFRUITS;
		TextView txtMILK;
		TextView txtFATS_AND_OILS;

		LinearLayout llSTAPLE_FOOD;
		LinearLayout llMEATS_AND_PROTEIN;
		LinearLayout llVEGETABLES;
		LinearLayout llFRUITS;
		LinearLayout llMILK;
		LinearLayout llFATS_AND_OILS;

		/// <summary>
		/// Filled in initUI in the same order as dietTypeList, so index i in llDietList, ratingList
		/// and dietTypeList refers to the same food group; showDietRating depends on that
		/// alignment.
		/// </summary>
		List<LinearLayout> llDietList = new List<LinearLayout>();
		List<RatingBar> ratingList = new List<RatingBar>();
		/// <summary>
		/// Fixed order of the six food groups; showDietRating walks it by index and matches each
		/// name against the split diet.type values.
		/// </summary>
		List<string> dietTypeList = new List<string> {"STAPLE_FOOD", "MEATS_AND_PROTEIN", "VEGETABLES", "FRUITS", "MILK", "FATS_AND_OILS" };
		//-------like
		DiaryLikeSummary likeSummary;
        DiaryLikeAdapter rvLikeAdapter;
        GridLayoutManager rvLayoutManager;
        RecyclerView rvLike;
        ImageView imgLike;
        LinearLayout llFloatLike;
        Animation anim, anim_close;

        /// <summary>
        /// Maps diary.emotion_id to the face drawable shown in the header; updateView compares keys
        /// with exact, case-sensitive Equals.
        /// </summary>
        IDictionary<string, int> emotionDictionary = new Dictionary<string, int>
        {
            {"HAPPY",Resource.Drawable.face_happy },//開心
            {"HAPPINESS",Resource.Drawable.face_feeling_loved },//幸福
            {"COMFORTABLE",Resource.Drawable.face_feeling_comfortable },//舒服
            {"SURPRISED",Resource.Drawable.face_feeling_surprised },//驚訝
            {"ANGRY",Resource.Drawable.face_feeling_angry },//憤怒
            {"PRESSURE",Resource.Drawable.face_feeling_pressure },//壓力
            {"SCARE",Resource.Drawable.face_feeling_scare },//害怕
            {"TIRED",Resource.Drawable.face_feeling_tired },//疲憊
            {"NERVOUS",Resource.Drawable.face_feeling_nervous },//緊張
            {"SAD",Resource.Drawable.face_feeling_sad },//傷心
            {"PUZZLED",Resource.Drawable.face_feeling_puzzle },//困惑
            {"CHEERFUL",Resource.Drawable.face_feeling_cheerful },//歡暢
            {"HOPEFUL",Resource.Drawable.face_feeling_hopeful },//懷有希望
            {"EXCITED",Resource.Drawable.face_feeling_excited },//興奮
            {"SATISFIED",Resource.Drawable.face_feeling_satisfied },//滿意
            {"PROUD",Resource.Drawable.face_feeling_proud  },//自豪
            {"CONFIDENCE",Resource.Drawable.face_feeling_confidence },//信心
            {"ANXIOUS",Resource.Drawable.face_feeling_anxious },//焦慮
            {"SORRY",Resource.Drawable.face_feeling_guilt  },//愧疚
            {"DISGUSTED",Resource.Drawable.face_feeling_disgusted }//嫌惡
        };

        /// <summary>
        /// Order matters here: model and hid must be set before initToolbar reads
        /// model.isSelf(hid), and both adapters must exist before initUI attaches them to the
        /// RecyclerView and ListView.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            core = ApplicationCore.instance;

            model = new DiaryDetailViewModel(core);
            registViewModel(model);
            likeModel = new DiaryLikeEmotionsViewModel(core);

            diaryId = Intent.GetStringExtra(DIARY_ID);
            hid = Intent.GetStringExtra(HID);
            rvLikeAdapter = new DiaryLikeAdapter();
            msgSoruce = new List<DiaryMessage>();
            msgAdapter = new DiaryMessageAdapter(this, msgSoruce, core);

            SetContentView(Resource.Layout.diary_detail_view);

            initToolbar();
            initUI();

            // Blank input is ignored. Otherwise a message stamped with the current UTC time and
            // the current user's hid and avatar is added to the diary. The box is then cleared,
            // and the page is redrawn and scrolled to the bottom.
            btnSend.Click += (sender, e) =>
            {
                if (string.IsNullOrEmpty(inputMsg.Text)) return;
                model.AddMessage(new DiaryMessage
                {
                    body = inputMsg.Text,
                    date_time = DateTime.Now.ToUniversalTime(),
                    from = core.CurrentUser.Hid,
                    fromAvatar = core.CurrentUser.AvatarURL
                }, diaryId);
                inputMsg.Text = string.Empty;
                updateView();
                scrollArea.FullScroll(FocusSearchDirection.Down);
            };

            // The method is attached by name so OnDestroy can detach it again; each load finished
            // by the model reaches updateView through it.
            model.DiaryUpdated += onDiaryUpdated;

            // A change of like type reloads the whole diary, which then redraws through
            // DiaryUpdated.
            likeModel.LikeTypeUpdated += (sender, e) =>
            {
                model.getHealthDiaryById(diaryId, hid);
            };
			 // Initial load; no diary content is shown until DiaryUpdated fires.
			 model.getHealthDiaryById(diaryId, hid);
		}

		protected override void OnDestroy()
        {
            base.OnDestroy();

            // Detaching comes before releaseUI because releaseUI disposes the model and sets the
            // field to null, after which this line would throw NullReferenceException.
            model.DiaryUpdated -= onDiaryUpdated;
            releaseUI();
            releaseToolbar();
        }

		protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);

			//新增編輯刪除回來的結果
			if (requestCode == DIARY_NEW_EDIT_REQUEST_CODE && resultCode == Result.Ok)
			{
				// The editor reports its outcome as an int extra: state 4 closes this screen and
				// state 2 reloads the diary. Any other value, or a result other than Ok, leaves
				// the page as it is.
				int state = data.Extras.GetInt("DiaryNewEditResult");
				if (state == 4)
				{
					Finish();
				}
				if (state == 2)
				{
					model.getHealthDiaryById(diaryId, hid);
				}
			}
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // The toolbar's home button closes this screen; other items go to the base handling.
            if (item.ItemId == Android.Resource.Id.Home)
            {
                Finish();
                return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        void onDiaryUpdated(object sender, EventArgs e)
        {
            updateView();
        }

        /// <summary>
        /// Redraws the whole page from model.Diary, posted with RunOnUiThread so views are touched
        /// only on the UI thread whichever thread calls it. Each section is hidden entirely when
        /// its object is null. Within a section, the type and note rows hide when empty, and the
        /// divider between them shows only when both rows show.
        /// </summary>
        void updateView()
        {
            RunOnUiThread(() =>
            {
                var diary = model.Diary;

				//飲食紀錄
				var diet = diary.diet;
				if (diet != null)
				{	
					llAreaDiet.Visibility = ViewStates.Visible;
					// Photo data is set even for an empty list; the next line hides the photo
					// strip when the list is null or empty.
					DietPhotos.SetPhotoData(this, diet.photos, true);
					DietPhotos.Visibility = diet.photos != null && diet.photos.Count > 0 ? ViewStates.Visible: ViewStates.Gone;
					
					List<string> dietType = new List<string>();

					// Both fields are ';'-separated, and a null field becomes an empty array so
					// the loop and showDietRating see no groups. For example, type
					// 'STAPLE_FOOD;FRUITS' with count '3;2' yields two groups and two counts.
					string[] diet_type = diet.type == null ? new string[0] : diet.type.Split(';');
					string[] diet_count = diet.count == null ? new string[0] : diet.count.Split(';');
					

					foreach (string item in diet_type)
					{
						dietType.Add(core.lang(item));
					}
					// Localized group names are joined with a full-width comma, so two groups give
					// 'name1，name2'.
					txtTypeDiet.Text = string.Join("，", dietType);
					txtNoteDiet.Text = diet.comment;
					showDietRating(diet_type, diet_count);

					llTypeDiet.Visibility = string.IsNullOrEmpty(diet.type) ? ViewStates.Gone : ViewStates.Visible;
					llNoteDiet.Visibility = string.IsNullOrEmpty(diet.comment) ? ViewStates.Gone : ViewStates.Visible;

					viewSplitDiet.Visibility = llTypeDiet.Visibility == ViewStates.Visible && llNoteDiet.Visibility == ViewStates.Visible ? ViewStates.Visible : ViewStates.Gone;
				}
				else
				{
					llAreaDiet.Visibility = ViewStates.Gone;
				}
				//活動
				var activity = diary.activity;
				if (activity != null)
				{
					llAreaActivity.Visibility = ViewStates.Visible;
					// A NaN time means no duration was recorded, so only the localized type is
					// shown. Otherwise the text is the type, a full-width colon, the minutes and
					// the localized MINUTE word, e.g. type + '：' + 30 + word.
					txtTypeActivity.Text =
						double.IsNaN(activity.time) ?
						core.lang(activity.type) :
						string.Format("{0}：{1}{2}", core.lang(activity.type), activity.time,core.lang("MINUTE"));
					txtNoteActivity.Text = activity.comment;
					// This row is decided from the composed text rather than from activity.type.
					llTypeActivity.Visibility = string.IsNullOrEmpty(txtTypeActivity.Text) ? ViewStates.Gone : ViewStates.Visible;
					llNoteActivity.Visibility = string.IsNullOrEmpty(activity.comment) ? ViewStates.Gone : ViewStates.Visible;
					
					viewSplitActivity.Visibility = llTypeActivity.Visibility == ViewStates.Visible && llNoteActivity.Visibility == ViewStates.Visible ? ViewStates.Visible : ViewStates.Gone;
				}
				else
				{
					llAreaActivity.Visibility = ViewStates.Gone;
				}
				//用藥
				var medicine = diary.medicine;
				if (medicine != null)
				{
					llAreaMedicine.Visibility = ViewStates.Visible;

					txtTypeMedicine.Text = core.lang(medicine.compliance); 
					txtNoteMedicine.Text = medicine.comment;
					// The row's visibility follows the raw compliance value, while its text is the
					// localized form.
					llTypeMedicine.Visibility = string.IsNullOrEmpty(medicine.compliance) ? ViewStates.Gone : ViewStates.Visible;
					llNoteMedicine.Visibility = string.IsNullOrEmpty(medicine.comment) ? ViewStates.Gone : ViewStates.Visible;

					viewSplitMedicine.Visibility = llTypeMedicine.Visibility == ViewStates.Visible && llNoteMedicine.Visibility == ViewStates.Visible ? ViewStates.Visible : ViewStates.Gone;
				}
				else
				{
					llAreaMedicine.Visibility = ViewStates.Gone;
				}
				//化驗
				var check = diary.check;
				if (check != null)
				{
					llAreaCheck.Visibility = ViewStates.Visible;
					CheckPhotos.SetPhotoData(this, check.photos, true);
					CheckPhotos.Visibility = check.photos != null && check.photos.Count > 0 ? ViewStates.Visible : ViewStates.Gone;
					// Builds up to two lines: cholesterol with its unit, a CR LF only if something
					// came before, then A1C as a percent. With cholesterol NaN and a1c 6.5 the
					// text is the A1C label followed by '6.5%'; with both set the two parts sit on
					// separate lines.
					string txt = "";
					txt += double.IsNaN(check.total_cholesterol) ? "" : core.lang("CHOLESTEROL") + check.total_cholesterol.ToString()+ core.lang("BLOOD_SUGAR_UNIT");
					txt += string.IsNullOrEmpty(txt) ? "" : "\r\n";
					txt += double.IsNaN(check.a1c) ? "" : core.lang("A1C") + check.a1c.ToString() + "%";
					txtTypeCheck.Text = txt;
					txtNoteCheck.Text = check.comment;
					// Hides only when both values are NaN, which is exactly when txt stays empty.
					llTypeCheck.Visibility = double.IsNaN(check.total_cholesterol) && double.IsNaN(check.a1c) ? ViewStates.Gone : ViewStates.Visible;
					llNoteCheck.Visibility = string.IsNullOrEmpty(check.comment) ? ViewStates.Gone : ViewStates.Visible;
					viewSplitCheck.Visibility = llTypeCheck.Visibility == ViewStates.Visible && llNoteCheck.Visibility == ViewStates.Visible ? ViewStates.Visible : ViewStates.Gone;
				}
				else
				{
					llAreaCheck.Visibility = ViewStates.Gone;
				}
				#region likeSummary
				// The like model is handed the freshly loaded diary before
				// setLikeEmotionAndSummary reads its UserWithLikeEmotions and Diary.
				likeModel.getUserWithLikeEmotion(model.Diary);
                setLikeEmotionAndSummary();
                #endregion
                // Messages are copied into the adapter's own list, with a null message list
                // treated as empty, and then the adapter is told to rebind.
                msgSoruce.Clear();
                foreach (var item in diary.message ?? new List<DiaryMessage>())
                {
                    msgSoruce.Add(item);
                }
                msgAdapter.NotifyDataSetChanged();
				var weather = diary.weather;
				// Passed unchanged to setWeather. The weather row hides when weather is null, but
				// setWeather is still called with that null.
				var weatherColors = new int[] { 102, 102, 102 };

				llWeather.Visibility = weather == null ? ViewStates.Gone : ViewStates.Visible;

				layoutWeather.setWeather(weather, true, weatherColors);

				// An empty emotion_id leaves the header image as it was; for an id missing from
				// emotionDictionary, FirstOrDefault returns the default pair, whose Value is 0.
				if (!string.IsNullOrEmpty(diary.emotion_id))
                {
                    var bg = emotionDictionary.FirstOrDefault(x => x.Key.Equals(diary.emotion_id));
                    emotion.SetImageResource(bg.Value);
                }
				// The localized DateFormat_y_M_d pattern is filled with year, month and day, then
				// a weekday word is appended. Its key is built from DayOfWeek, so a Monday looks
				// up DIARY_MONDAY_WORD.
				txtDate.Text = string.Format(ApplicationCore.instance.lang("DateFormat_y_M_d"), diary.local_date_time.Year, diary.local_date_time.Month, diary.local_date_time.Day)+
							core.lang("DIARY_" + diary.local_date_time.DayOfWeek.ToString().ToUpper()+"_WORD");
				// 't' is the short time pattern of the current culture.
				txtTime.Text = diary.local_date_time.ToString("t");

				// With no reference, the measurement row is hidden and the time is empty, yet
				// setValue is still called with the null reference and the user found by
				// userWithHID for the diary's hid.
				llMeasureValue.Visibility = diary.reference == null ? ViewStates.Gone : ViewStates.Visible;
				layoutMeasureValue.setValue(core.userWithHID(diary.hid), diary.reference);
				measureTime.Text = diary.reference == null ? string.Empty : diary.reference.local_date_time.ToString("t");
				// Runs last, after the message adapter was notified, so the ListView height is set
				// from the refreshed messages.
				ListUtils.setDynamicHeight(message);
			});
        }

        /// <summary>
        /// Tap handler for the like summary; it ignores both arguments. It sends the diary id and
        /// likeModel.Diary.like_emotions, serialized to JSON with Json.NET, to
        /// DiaryLikeListActivity.
        /// </summary>
        void showLikeSummary(object arg1, HealthDiary arg2)
        {
            Intent DiaryLikeListView = new Intent(this, typeof(DiaryLikeListActivity));
            var emotions = JsonConvert.SerializeObject(likeModel.Diary.like_emotions);
            DiaryLikeListView.PutExtra(DiaryLikeListActivity.DIARY_ID, diaryId);
            DiaryLikeListView.PutExtra(DiaryLikeListActivity.DIARY_LIKE_EMOTIONS, emotions);
            StartActivity(DiaryLikeListView);
        }

        /// <summary>
        /// Refreshes the summary and the like icon. The icon is looked up in
        /// rvLikeAdapter.likeDrawables by the current user's emotion, or by the key NONE when that
        /// user has none. First throws InvalidOperationException when the key is absent, so every
        /// emotion the model can return needs an entry there.
        /// </summary>
        void setLikeEmotionAndSummary()
        {
            likeSummary.SetSummary(this, likeModel.UserWithLikeEmotions, likeModel.Diary);

            int _likeType;

            if (likeModel.CurrentUserEmotionInTheDiary == null)
            {
                _likeType = rvLikeAdapter.likeDrawables
                    .Where(x => x.Key.Equals("NONE")).First().Value;
            }
            else
            {
                _likeType = rvLikeAdapter.likeDrawables
                    .Where(x => x.Key.Equals(likeModel.CurrentUserEmotionInTheDiary)).First().Value;
            }
            imgLike.SetImageResource(_likeType);
        }

        /// <summary>
        /// Shows a rating row for each food group present in diet and hides the rest. Counts are
        /// consumed in dietTypeList order, not in the order of diet. For diet
        /// ['VEGETABLES','STAPLE_FOOD'] with counts ['3','2'], STAPLE_FOOD (i = 0) gets 3 and
        /// VEGETABLES (i = 2) gets 2.
        /// </summary>
        void showDietRating(string[] diet,string[] count)
        {
			int index = 0;
			// The bound 6 matches the entries in dietTypeList, llDietList and ratingList.
			for (int i = 0; i < 6; i++)
			{
				if (diet.Contains(dietTypeList[i]))
				{
					llDietList[i].Visibility = ViewStates.Visible;
					
					// When counts run out, the rating falls back to 0.5. Convert.ToSingle parses
					// with the current culture and throws FormatException on text that is not a
					// number.
					float num = index < count.Count() ? Convert.ToSingle(count[index]) : 0.5f;
					ratingList[i].Rating = num;
					index++;
				}
				else
				{
					llDietList[i].Visibility = ViewStates.Gone;
				}
			}
		}

		/// <summary>
		/// Binds the toolbar views and shows the edit button only when model.isSelf(hid) is true.
		/// It then installs the toolbar as the action bar with the built-in title hidden, so the
		/// custom title view carries the localized heading.
		/// </summary>
		void initToolbar()
        {
            toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>
                (Resource.Id.diaryDetailViewToolBar);
            toolbarTitle = toolbar.FindViewById<TextView>(Resource.Id.toolBarTitle);
            toolbarButton = toolbar.FindViewById<Button>(Resource.Id.toolbarButton);
            toolbarButton.Visibility = model.isSelf(hid) == true ? ViewStates.Visible : ViewStates.Gone;
            toolbarButton.Text = core.lang("EDIT");
            // Opens the editor for the same diary and hid; its result returns through
            // OnActivityResult under DIARY_NEW_EDIT_REQUEST_CODE.
            toolbarButton.Click += (object sender, EventArgs e) =>
            {
                Intent DiaryNewEditView = new Intent(this, typeof(DiaryNewEditActivity));
                DiaryNewEditView.PutExtra(DIARY_ID, diaryId);
                DiaryNewEditView.PutExtra(HID, hid);
				StartActivityForResult(DiaryNewEditView, DIARY_NEW_EDIT_REQUEST_CODE);
            };

            SetSupportActionBar(toolbar);
            SupportActionBar.SetDisplayShowTitleEnabled(false);
            toolbarTitle.Text = core.lang("HEALTH_DIARY");
        }

		/// <summary>
		/// Binds every view field from the layout, sets the fixed localized labels, and attaches
		/// the handlers for photos, likes and messaging. It must run after SetContentView and after
		/// OnCreate creates msgAdapter and rvLikeAdapter.
		/// </summary>
		void initUI()
		{
			emotion = FindViewById<ImageView>(Resource.Id.emotion);
			txtDate = FindViewById<TextView>(Resource.Id.txtDate);
			txtTime = FindViewById<TextView>(Resource.Id.txtTime);
			llWeather = FindViewById<LinearLayout>(Resource.Id.llWeather);
			layoutWeather = FindViewById<DiaryWeatherLayput>(Resource.Id.layoutWeather);
			llMeasureValue = FindViewById<LinearLayout>(Resource.Id.llMeasureValue);
			measureTime = FindViewById<TextView>(Resource.Id.measureTime);
			layoutMeasureValue = FindViewById<DiaryMeasureValueLayout>(Resource.Id.layoutMeasureValue);

			//飲食
			llAreaDiet = FindViewById<LinearLayout>(Resource.Id.llAreaDiet);
			llTypeDiet = FindViewById<LinearLayout>(Resource.Id.llTypeDiet);
			llNoteDiet = FindViewById<LinearLayout>(Resource.Id.llNoteDiet);

			txtKindDiet = FindViewById<TextView>(Resource.Id.txtKindDiet);
			txtTypeDiet = FindViewById<TextView>(Resource.Id.txtTypeDiet);
			txtNoteDiet = FindViewById<TextView>(Resource.Id.txtNoteDiet);
			viewSplitDiet = FindViewById<View>(Resource.Id.viewSplitDiet);

			DietPhotos = FindViewById<DiaryPhotos>(Resource.Id.DietPhotos);
			// Tapping a photo opens the viewer in read-only mode with the tapped photo's URL,
			// taken from the second handler argument.
			DietPhotos.OnClickHandler += (arg1, arg2) =>
			{
				Intent DiaryPhotoViewerView = new Intent(this, typeof(DiaryPhotoViewerActivity));
				DiaryPhotoViewerView.PutExtra(DiaryPhotoViewerActivity.PHOTO_URL, arg2);
				DiaryPhotoViewerView.PutExtra(DiaryPhotoViewerActivity.IS_EDIT_MODE, false);
				StartActivityForResult(DiaryPhotoViewerView, 0);
			};

			txtKindDiet.Text = core.lang("DIET_RECORD");

			llSTAPLE_FOOD = FindViewById<LinearLayout>(Resource.Id.llSTAPLE_FOOD);
			txtSTAPLE_FOOD = FindViewById<TextView>(Resource.Id.txtSTAPLE_FOOD);
			ratingSTAPLE_FOOD = FindViewById<RatingBar>(Resource.Id.ratingSTAPLE_FOOD);

			llMEATS_AND_PROTEIN = FindViewById<LinearLayout>(Resource.Id.llMEATS_AND_PROTEIN);
			txtMEATS_AND_PROTEIN = FindViewById<TextView>(Resource.Id.txtMEATS_AND_PROTEIN);
			ratingMEATS_AND_PROTEIN = FindViewById<RatingBar>(Resource.Id.ratingMEATS_AND_PROTEIN);

			llVEGETABLES = FindViewById<LinearLayout>(Resource.Id.llVEGETABLES);
			txtVEGETABLES = FindViewById<TextView>(Resource.Id.txtVEGETABLES);
			ratingVEGETABLES = FindViewById<RatingBar>(Resource.Id.ratingVEGETABLES);

			llFRUITS = FindViewById<LinearLayout>(Resource.Id.llFRUITS);
			txtFRUITS = FindViewById<TextView>(Resource.Id.txtFRUITS);
			ratingFRUITS = FindViewById<RatingBar>(Resource.Id.ratingFRUITS);

			llMILK = FindViewById<LinearLayout>(Resource.Id.llMILK);
			txtMILK = FindViewById<TextView>(Resource.Id.txtMILK);
			ratingMILK = FindViewById<RatingBar>(Resource.Id.ratingMILK);

			llFATS_AND_OILS = FindViewById<LinearLayout>(Resource.Id.llFATS_AND_OILS);
			txtFATS_AND_OILS = FindViewById<TextView>(Resource.Id.txtFATS_AND_OILS);
			ratingFATS_AND_OILS = FindViewById<RatingBar>(Resource.Id.ratingFATS_AND_OILS);

			txtSTAPLE_FOOD.Text = core.lang("STAPLE_FOOD");
			txtMEATS_AND_PROTEIN.Text = core.lang("MEATS_AND_PROTEIN");
			txtVEGETABLES.Text = core.lang("VEGETABLES");
			txtFRUITS.Text = core.lang("FRUITS");
			txtMILK.Text = core.lang("MILK");
			txtFATS_AND_OILS.Text = core.lang("FATS_AND_OILS");

			// Added in dietTypeList order; ratingList below follows the same order, so
			// showDietRating pairs each group with its own row and bar.
			llDietList.Add(llSTAPLE_FOOD);
			llDietList.Add(llMEATS_AND_PROTEIN);
			llDietList.Add(llVEGETABLES);
			llDietList.Add(llFRUITS);
			llDietList.Add(llMILK);
			llDietList.Add(llFATS_AND_OILS);

			ratingList.Add(ratingSTAPLE_FOOD);
			ratingList.Add(ratingMEATS_AND_PROTEIN);
			ratingList.Add(ratingVEGETABLES);
			ratingList.Add(ratingFRUITS);
			ratingList.Add(ratingMILK);
			ratingList.Add(ratingFATS_AND_OILS);

			//活動
			llAreaActivity = FindViewById<LinearLayout>(Resource.Id.llAreaActivity);
			llTypeActivity = FindViewById<LinearLayout>(Resource.Id.llTypeActivity);
			llNoteActivity = FindViewById<LinearLayout>(Resource.Id.llNoteActivity);
			txtKindActivity = FindViewById<TextView>(Resource.Id.txtKindActivity);
			txtTypeActivity = FindViewById<TextView>(Resource.Id.txtTypeActivity);
			txtNoteActivity = FindViewById<TextView>(Resource.Id.txtNoteActivity);
			viewSplitActivity = FindViewById<View>(Resource.Id.viewSplitActivity);
			txtKindActivity.Text = core.lang("ACTIVITY_RECORD");

			//用藥
			llAreaMedicine = FindViewById<LinearLayout>(Resource.Id.llAreaMedicine);
			llTypeMedicine = FindViewById<LinearLayout>(Resource.Id.llTypeMedicine);
			llNoteMedicine = FindViewById<LinearLayout>(Resource.Id.llNoteMedicine);
			txtKindMedicine = FindViewById<TextView>(Resource.Id.txtKindMedicine);
			txtTypeMedicine = FindViewById<TextView>(Resource.Id.txtTypeMedicine);
			txtNoteMedicine = FindViewById<TextView>(Resource.Id.txtNoteMedicine);
			viewSplitMedicine = FindViewById<View>(Resource.Id.viewSplitMedicine);
			txtKindMedicine.Text = core.lang("MEDICINE_RECORD");

			//化驗
			llAreaCheck = FindViewById<LinearLayout>(Resource.Id.llAreaCheck);
			llTypeCheck = FindViewById<LinearLayout>(Resource.Id.llTypeCheck);
			llNoteCheck = FindViewById<LinearLayout>(Resource.Id.llNoteCheck);
			txtKindCheck = FindViewById<TextView>(Resource.Id.txtKindCheck);
			txtTypeCheck = FindViewById<TextView>(Resource.Id.txtTypeCheck);
			txtNoteCheck = FindViewById<TextView>(Resource.Id.txtNoteCheck);
			viewSplitCheck = FindViewById<View>(Resource.Id.viewSplitCheck);
			CheckPhotos = FindViewById<DiaryPhotos>(Resource.Id.CheckPhotos);
			CheckPhotos.OnClickHandler += (arg1, arg2) =>
			{
				Intent DiaryPhotoViewerView = new Intent(this, typeof(DiaryPhotoViewerActivity));
				DiaryPhotoViewerView.PutExtra(DiaryPhotoViewerActivity.PHOTO_URL, arg2);
				DiaryPhotoViewerView.PutExtra(DiaryPhotoViewerActivity.IS_EDIT_MODE, false);
				StartActivityForResult(DiaryPhotoViewerView, 0);
			};

			txtKindCheck.Text = core.lang("REPORT_RECORD");

			llFloatLike = FindViewById<LinearLayout>(Resource.Id.llFloatLike);

            likeSummary = FindViewById<DiaryLikeSummary>(Resource.Id.likeSummary);
            likeSummary.OnSummaryClick += showLikeSummary;

            imgLike = FindViewById<ImageView>(Resource.Id.imgLike);
            rvLike = FindViewById<RecyclerView>(Resource.Id.rvLike);
            anim = AnimationUtils.LoadAnimation(this, Resource.Animation.lovelayout_show);
            anim_close = AnimationUtils.LoadAnimation(this, Resource.Animation.lovelayout_close);
            // The emotion picker grid has six columns.
            rvLayoutManager = new GridLayoutManager(this, 6);
            rvLike.SetLayoutManager(rvLayoutManager);
            rvLike.SetAdapter(rvLikeAdapter);
            // Picking an emotion updates the like model and refreshes the icon and summary. The
            // picker then hides at once: ClearAnimation drops any running open or close animation
            // before the panel turns invisible.
            rvLikeAdapter.ItemClick += (sender, str) =>
            {
                likeModel.updatedEmotionList(str);
                setLikeEmotionAndSummary();
                llFloatLike.ClearAnimation();
                llFloatLike.Visibility = ViewStates.Invisible;
            };

            // Toggles the picker: it opens when the panel is Invisible and closes in any other
            // state.
            imgLike.Click += (sender, e) =>
            {
                if (llFloatLike.Visibility == ViewStates.Invisible)
                {
                    showEmotionView();
                }
                else
                {
                    hideEmotionView();
                }
            };

            message = FindViewById<ListView>(Resource.Id.message);
            message.Adapter = msgAdapter;

            scrollArea = FindViewById<ScrollView>(Resource.Id.scrollArea);

            imgAvatar = FindViewById<ImageView>(Resource.Id.imgAvatar);
            inputMsg = FindViewById<EditText>(Resource.Id.inputMsg);
            btnSend = FindViewById<Button>(Resource.Id.btnSend);
            btnSend.Text = core.lang("SEND");
            // Loads the current user's avatar from AvatarURL into imgAvatar.
            new ImageDownloader(imgAvatar).Execute(core.CurrentUser.AvatarURL);
        }

        /// <summary>
        /// Each helper starts its animation and sets the final visibility right away; the imgLike
        /// handler picks one from that visibility.
        /// </summary>
        void showEmotionView()
        {
            llFloatLike.StartAnimation(anim);
            llFloatLike.Visibility = ViewStates.Visible;
        }

        void hideEmotionView()
        {
            llFloatLike.StartAnimation(anim_close);
            llFloatLike.Visibility = ViewStates.Invisible;
        }

		/// <summary>
		/// Disposes the model, the message list with its adapter, and the section, header, input
		/// and diet rating views, setting each field to null. The null checks let a repeated call
		/// skip what was already released.
		/// </summary>
		void releaseUI()
		{
			if (model != null)
			{
				model.Dispose();
				model = null;
			}

			if (message != null)
			{
				// The adapter is detached from the ListView before either is disposed.
				message.Adapter = null;
				message.Dispose();
				message = null;
			}

			if (msgAdapter != null)
			{
				msgAdapter.Dispose();
				msgAdapter = null;
			}

			//飲食
			if (llAreaDiet != null)
			{
				llAreaDiet.Dispose();
				llAreaDiet = null;
			}

			if (llTypeDiet != null)
			{
				llTypeDiet.Dispose();
				llTypeDiet = null;
			}

			if (llNoteDiet != null)
			{
				llNoteDiet.Dispose();
				llNoteDiet = null;
			}

			if (txtKindDiet != null)
			{
				txtKindDiet.Dispose();
				txtKindDiet = null;
			}

			if (txtTypeDiet != null)
			{
				txtTypeDiet.Dispose();
				txtTypeDiet = null;
			}

			if (txtNoteDiet != null)
			{
				txtNoteDiet.Dispose();
				txtNoteDiet = null;
			}

			if (DietPhotos != null)
			{
				DietPhotos.Dispose();
				DietPhotos = null;
			}

			if (viewSplitDiet != null)
			{
				viewSplitDiet.Dispose();
				viewSplitDiet = null;
			}


			//活動
			if (llAreaActivity != null)
			{
				llAreaActivity.Dispose();
				llAreaActivity = null;
			}

			if (llTypeActivity != null)
			{
				llTypeActivity.Dispose();
				llTypeActivity = null;
			}

			if (llNoteActivity != null)
			{
				llNoteActivity.Dispose();
				llNoteActivity = null;
			}

			if (txtKindActivity != null)
			{
				txtKindActivity.Dispose();
				txtKindActivity = null;
			}

			if (txtTypeActivity != null)
			{
				txtTypeActivity.Dispose();
				txtTypeActivity = null;
			}

			if (txtNoteActivity != null)
			{
				txtNoteActivity.Dispose();
				txtNoteActivity = null;
			}

			if (viewSplitActivity != null)
			{
				viewSplitActivity.Dispose();
				viewSplitActivity = null;
			}

			//用藥
			if (llAreaMedicine != null)
			{
				llAreaMedicine.Dispose();
				llAreaMedicine = null;
			}

			if (llTypeMedicine != null)
			{
				llTypeMedicine.Dispose();
				llTypeMedicine = null;
			}

			if (llNoteMedicine != null)
			{
				llNoteMedicine.Dispose();
				llNoteMedicine = null;
			}

			if (txtKindMedicine != null)
			{
				txtKindMedicine.Dispose();
				txtKindMedicine = null;
			}

			if (txtTypeMedicine != null)
			{
				txtTypeMedicine.Dispose();
				txtTypeMedicine = null;
			}

			if (txtNoteMedicine != null)
			{
				txtNoteMedicine.Dispose();
				txtNoteMedicine = null;
			}

			if (viewSplitMedicine != null)
			{
				viewSplitMedicine.Dispose();
				viewSplitMedicine = null;
			}

			//化驗
			if (llAreaCheck != null)
			{
				llAreaCheck.Dispose();
				llAreaCheck = null;
			}

			if (llTypeCheck != null)
			{
				llTypeCheck.Dispose();
				llTypeCheck = null;
			}

			if (llNoteCheck != null)
			{
				llNoteCheck.Dispose();
				llNoteCheck = null;
			}

			if (txtKindCheck != null)
			{
				txtKindCheck.Dispose();
				txtKindCheck = null;
			}

			if (txtTypeCheck != null)
			{
				txtTypeCheck.Dispose();
				txtTypeCheck = null;
			}

			if (txtNoteCheck != null)
			{
				txtNoteCheck.Dispose();
				txtNoteCheck = null;
			}

			if (CheckPhotos != null)
			{
				CheckPhotos.Dispose();
				CheckPhotos = null;
			}

			if (viewSplitCheck != null)
			{
				viewSplitCheck.Dispose();
				viewSplitCheck = null;
			}

			if (emotion != null)
			{
				emotion.Dispose();
				emotion = null;
			}

			if (llWeather != null)
			{
				llWeather.Dispose();
				llWeather = null;
			}

			if (layoutWeather != null)
			{
				layoutWeather.Dispose();
				layoutWeather = null;
			}

			if (llMeasureValue != null)
			{
				llMeasureValue.Dispose();
				llMeasureValue = null;
			}

			if (layoutMeasureValue != null)
			{
				layoutMeasureValue.Dispose();
				layoutMeasureValue = null;
			}

			if (imgAvatar != null)
			{
				imgAvatar.Dispose();
				imgAvatar = null;
			}

			if (inputMsg != null)
			{
				inputMsg.Dispose();
				inputMsg = null;
			}

			if (btnSend != null)
			{
				btnSend.Dispose();
				btnSend = null;
			}

			if(scrollArea != null)
			{
				scrollArea.Dispose();
				scrollArea = null;
			}

			if (ratingSTAPLE_FOOD != null)
			{
				ratingSTAPLE_FOOD.Dispose();
				ratingSTAPLE_FOOD = null;
			}

			if (ratingMEATS_AND_PROTEIN != null)
			{
				ratingMEATS_AND_PROTEIN.Dispose();
				ratingMEATS_AND_PROTEIN = null;
			}

			if (ratingVEGETABLES != null)
			{
				ratingVEGETABLES.Dispose();
				ratingVEGETABLES = null;
			}

			if (ratingFRUITS != null)
			{
				ratingFRUITS.Dispose();
				ratingFRUITS = null;
			}

			if (ratingMILK != null)
			{
				ratingMILK.Dispose();
				ratingMILK = null;
			}

			if (ratingFATS_AND_OILS != null)
			{
				ratingFATS_AND_OILS.Dispose();
				ratingFATS_AND_OILS = null;
			}

			if (txtSTAPLE_FOOD != null)
			{
				txtSTAPLE_FOOD.Dispose();
				txtSTAPLE_FOOD = null;
			}

			if (txtMEATS_AND_PROTEIN != null)
			{
				txtMEATS_AND_PROTEIN.Dispose();
				txtMEATS_AND_PROTEIN = null;
			}

			if (txtVEGETABLES != null)
			{
				txtVEGETABLES.Dispose();
				txtVEGETABLES = null;
			}

			if (txtFRUITS != null)
			{
				txtFRUITS.Dispose();
				txtFRUITS = null;
			}

			if (txtMILK != null)
			{
				txtMILK.Dispose();
				txtMILK = null;
			}

			if (txtFATS_AND_OILS != null)
			{
				txtFATS_AND_OILS.Dispose();
				txtFATS_AND_OILS = null;
			}

			if (llSTAPLE_FOOD != null)
			{
				llSTAPLE_FOOD.Dispose();
				llSTAPLE_FOOD = null;
			}

			if (llMEATS_AND_PROTEIN != null)
			{
				llMEATS_AND_PROTEIN.Dispose();
				llMEATS_AND_PROTEIN = null;
			}

			if (llVEGETABLES != null)
			{
				llVEGETABLES.Dispose();
				llVEGETABLES = null;
			}

			if (llFRUITS != null)
			{
				llFRUITS.Dispose();
				llFRUITS = null;
			}

			if (llMILK != null)
			{
				llMILK.Dispose();
				llMILK = null;
			}

			if (llFATS_AND_OILS != null)
			{
				llFATS_AND_OILS.Dispose();
				llFATS_AND_OILS = null;
			}
		}

        /// <summary>
        /// Disposes the toolbar and its title and button views and clears the fields; OnDestroy
        /// calls it after releaseUI.
        /// </summary>
        void releaseToolbar()
        {
            if (toolbar != null)
            {
                toolbar.Dispose();
                toolbar = null;
            }

            if (toolbarButton != null)
            {
                toolbarButton.Dispose();
                toolbarButton = null;
            }

            if (toolbarTitle != null)
            {
                toolbarTitle.Dispose();
                toolbarTitle = null;
            }
        }
    }
}
