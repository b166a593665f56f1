/*
 * Edits model.Diary in place. OnCreate picks the owner from "hid", wires the views and calls
 * initialDiary, and DiaryUpdated then fills every field. The type pickers, the compliance list and
 * the photo buttons write straight into the diary's parts, while the comment boxes are copied in
 * only on save. Photos go through CameraAndGalleryActivity, which calls OnPictureHasTaken with the
 * section given to showTakePictureDialog. Save and delete run on the model and end the screen with
 * a result code.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Locations;
using Android.OS;
using Android.Views;
using Android.Widget;
using galratro.application;
using galratro.domain;

namespace galratro.droid
{
	/// <summary>
	/// Writes a new diary entry or edits one ("diaryId"), possibly tied to a reading ("type" and
	/// "json"), through the core's DiaryNewEditViewModel: the diet (types from
	/// DiaryRecordDietTypesDialogFragment, comment, photos), the activity (type and minutes from
	/// DiaryRecordActivityTypesDialogFragment, comment), the medicine (compliance, comment), the
	/// check (comment, photos) and, for a new entry, the weather at the device's last known
	/// location. Save stores it, delete removes an existing one; the result is Ok when something
	/// was stored or deleted.
	/// </summary>
	[Activity(Label = "DiaryNewEditActivity")]
	public class DiaryNewEditActivity : CameraAndGalleryActivity
	{
		/// <summary>
		/// Section keys that go through the photo dialog and back to addPhoto and removePhoto.
		/// </summary>
		const string DIET = "diet", CHECK = "check";
		/// <summary>
		/// The compliance picker's rows, in this order: the tapped index selects the stored value,
		/// and its localized text is what is shown.
		/// </summary>
		static readonly string[] compliances = { HealthDiary.ON_TIME, HealthDiary.FORGOT, HealthDiary.AFTER_WARE, HealthDiary.ADJUST };

		DiaryNewEditViewModel model;
		AppCore core;
		LinearLayout llWeather;
		DiaryWeatherLayput layoutWeather;
		TextView txtTypeDiet;
		TextView txtTypeActivity;
		TextView txtTypeMedicine;
		EditText edtDietComment;
		EditText edtActivityComment;
		EditText edtMedicineComment;
		EditText edtCheckComment;
		DiaryPhotos DietPhotos;
		DiaryPhotos CheckPhotos;
		Button btnDelete;
		/// <summary>
		/// Null or empty for a new entry; it decides the title, whether delete is offered and
		/// whether weather is loaded.
		/// </summary>
		string diaryId;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			core = ApplicationCore.instance;
			model = new DiaryNewEditViewModel(core);
			registViewModel(model);
			var hid = Intent.GetStringExtra("hid");
			// An hid that matches no user falls back to the current user instead of leaving the
			// diary without an owner.
			model.Owner = string.IsNullOrEmpty(hid) ? core.CurrentUser : core.userWithHID(hid) ?? core.CurrentUser;
			model.DiaryUpdated += onDiaryUpdated;
			model.DiaryPhotosUpdated += onDiaryPhotosUpdated;

			SetContentView(Resource.Layout.activity_diary_new_edit);
			llWeather = FindViewById<LinearLayout>(Resource.Id.llWeather);
			layoutWeather = FindViewById<DiaryWeatherLayput>(Resource.Id.layoutWeather);
			txtTypeDiet = FindViewById<TextView>(Resource.Id.txtTypeDiet);
			txtTypeActivity = FindViewById<TextView>(Resource.Id.txtTypeActivity);
			txtTypeMedicine = FindViewById<TextView>(Resource.Id.txtTypeMedicine);
			edtDietComment = FindViewById<EditText>(Resource.Id.edtDietComment);
			edtActivityComment = FindViewById<EditText>(Resource.Id.edtActivityComment);
			edtMedicineComment = FindViewById<EditText>(Resource.Id.edtMedicineComment);
			edtCheckComment = FindViewById<EditText>(Resource.Id.edtCheckComment);
			DietPhotos = FindViewById<DiaryPhotos>(Resource.Id.DietPhotos);
			CheckPhotos = FindViewById<DiaryPhotos>(Resource.Id.CheckPhotos);
			var btnDietPhoto = FindViewById<Button>(Resource.Id.btnDietPhoto);
			var btnCheckPhoto = FindViewById<Button>(Resource.Id.btnCheckPhoto);
			btnDelete = FindViewById<Button>(Resource.Id.btnDelete);
			var btnSave = FindViewById<Button>(Resource.Id.btnSave);

			diaryId = Intent.GetStringExtra("diaryId");
			FindViewById<TextView>(Resource.Id.title).Text = core.lang(string.IsNullOrEmpty(diaryId) ? "ADD_DIARY" : "EDIT_DIARY");
			txtTypeDiet.Hint = core.lang("DIET_TYPE");
			txtTypeActivity.Hint = core.lang("ACTIVITY_TYPE");
			txtTypeMedicine.Hint = core.lang("MEDICINE_STATUS");
			btnDietPhoto.Text = btnCheckPhoto.Text = core.lang("UPLOAD_PHOTO");
			btnSave.Text = core.lang("FINISH");
			btnDelete.Text = core.lang("DELETE");
			// Only an existing entry can be deleted.
			btnDelete.Visibility = string.IsNullOrEmpty(diaryId) ? ViewStates.Gone : ViewStates.Visible;
			// The weather row and both photo strips start hidden and appear when onDiaryUpdated
			// finds data for them.
			llWeather.Visibility = ViewStates.Gone;
			DietPhotos.Visibility = CheckPhotos.Visibility = ViewStates.Gone;

			txtTypeDiet.Click += onDietTypeClick;
			txtTypeActivity.Click += onActivityTypeClick;
			txtTypeMedicine.Click += onMedicineClick;
			btnDietPhoto.Click += (sender, e) => takePicture(DIET);
			btnCheckPhoto.Click += (sender, e) => takePicture(CHECK);
			DietPhotos.OnClickHandler = (sender, url) => removePicture(DIET, url);
			CheckPhotos.OnClickHandler = (sender, url) => removePicture(CHECK, url);
			btnSave.Click += onSave;
			btnDelete.Click += onDelete;

			// The fields are filled once the model raises DiaryUpdated for this diary.
			model.initialDiary(diaryId, Intent.GetStringExtra("type"), Intent.GetStringExtra("json"));
		}

		void onDiaryUpdated(object sender, EventArgs e)
		{
			RunOnUiThread(() =>
			{
				// Comments are copied from the diary only here; after this the boxes hold the
				// edits until onSave copies them back.
				var diary = model.Diary;
				edtDietComment.Text = diary.diet?.comment;
				edtActivityComment.Text = diary.activity?.comment;
				edtMedicineComment.Text = diary.medicine?.comment;
				edtCheckComment.Text = diary.check?.comment;
				showDietType();
				showActivity();
				showMedicine();
				showPhotos();
				showWeather();
				// only a new entry takes the weather of where and when it is written
				if (string.IsNullOrEmpty(diaryId) && diary.weather == null)
					loadWeather();
			});
		}

		void onDiaryPhotosUpdated(object sender, EventArgs e)
		{
			// Photo changes redraw only the strips and leave the typed comments untouched.
			RunOnUiThread(showPhotos);
		}

		void showDietType()
		{
			var type = model.Diary.diet?.type;
			// Diet types are stored joined by ';' and shown localized and joined with a full-width
			// comma; for example, "A;B" shows the localized A, "，", then the localized B.
			txtTypeDiet.Text = string.IsNullOrEmpty(type) ? string.Empty : string.Join("，", type.Split(';').Select(core.lang));
		}

		void showActivity()
		{
			var activity = model.Diary.activity;
			// No type shows nothing, and NaN minutes show only the type. Otherwise the text is the
			// type, a full-width colon, the minutes and the localized unit; time 30 shows the
			// localized type followed by "：30" and the minute word.
			txtTypeActivity.Text = activity == null || string.IsNullOrEmpty(activity.type) ? string.Empty :
				double.IsNaN(activity.time) ? core.lang(activity.type) :
				string.Format("{0}：{1}{2}", core.lang(activity.type), activity.time, core.lang("MINUTE"));
		}

		void showMedicine()
		{
			var compliance = model.Diary.medicine?.compliance;
			txtTypeMedicine.Text = string.IsNullOrEmpty(compliance) ? string.Empty : core.lang(compliance);
		}

		void showPhotos()
		{
			var diary = model.Diary;
			DietPhotos.SetPhotoData(this, diary.diet?.photos, true);
			// Each strip shows only when its section has at least one photo; a null section or
			// list counts as none.
			DietPhotos.Visibility = diary.diet?.photos?.Count > 0 ? ViewStates.Visible : ViewStates.Gone;
			CheckPhotos.SetPhotoData(this, diary.check?.photos, true);
			CheckPhotos.Visibility = diary.check?.photos?.Count > 0 ? ViewStates.Visible : ViewStates.Gone;
		}

		void showWeather()
		{
			var weather = model.Diary.weather;
			// layoutWeather still receives a null weather; only the surrounding row is hidden.
			llWeather.Visibility = weather == null ? ViewStates.Gone : ViewStates.Visible;
			layoutWeather.setWeather(weather, true);
		}

		/// <summary>
		/// Asks the core for the weather at the last position an enabled location provider knows;
		/// without one the entry stays without weather.
		/// </summary>
		void loadWeather()
		{
			var locationManager = (LocationManager)GetSystemService(LocationService);
			// Only cached fixes are read, in the order GetProviders(true) lists the enabled
			// providers; the first non-null one is used.
			var location = locationManager.GetProviders(true).Select(p => locationManager.GetLastKnownLocation(p)).FirstOrDefault(l => l != null);
			if (location == null)
				return;
			// A failed lookup is dropped, and the weather row stays hidden.
			model.getWeatherInfo(location.Latitude, location.Longitude, new AppResultHandler
			{
				Success = result => RunOnUiThread(() =>
				{
					// A result that is not a Weather stores null, and showWeather then hides the
					// row.
					model.Diary.weather = result as Weather;
					showWeather();
				}),
				Fail = ex => { }
			});
		}

		void onDietTypeClick(object sender, EventArgs e)
		{
			// The dialog starts from the current types, or an empty string if there are none, and
			// its result replaces them on the diet part.
			var dialog = new DiaryRecordDietTypesDialogFragment { DietTyps = model.Diary.diet.type ?? string.Empty };
			dialog.DietFinished = types =>
			{
				model.Diary.diet.type = types;
				showDietType();
			};
			dialog.Show(FragmentManager, "DiaryRecordDietTypesDialogFragment");
		}

		void onActivityTypeClick(object sender, EventArgs e)
		{
			// Type and minutes start from the current activity and are both replaced when the
			// dialog finishes.
			var dialog = new DiaryRecordActivityTypesDialogFragment { ActivityType = model.Diary.activity.type, ActivityTime = model.Diary.activity.time };
			dialog.ActivityFinished = (type, time) =>
			{
				model.Diary.activity.type = type;
				model.Diary.activity.time = time;
				showActivity();
			};
			dialog.Show(FragmentManager, "DiaryRecordActivityTypesDialogFragment");
		}

		void onMedicineClick(object sender, EventArgs e)
		{
			new AlertDialog.Builder(this)
				.SetTitle(core.lang("CHOOSE_MEDICINE_STATUS"))
				.SetItems(compliances.Select(core.lang).ToArray(), (s, args) =>
				{
					// args.Which is the tapped row; it indexes compliances because the items were
					// built from that array in order.
					model.Diary.medicine.compliance = compliances[args.Which];
					showMedicine();
				})
				.Create().Show();
		}

		void takePicture(string type)
		{
			// DiaryPhotos shows at most three photos
			if ((type == DIET ? model.Diary.diet.photos : model.Diary.check.photos).Count >= 3)
			{
				// The limit holds per section: up to three diet photos and three check photos.
				Toast.MakeText(this, core.lang("THE_MAX_UPLOAD_NUMBER_IS_THREE"), ToastLength.Short).Show();
				return;
			}
			// type becomes the request sender, so OnPictureHasTaken learns which section the photo
			// belongs to.
			showTakePictureDialog(type, core.lang("UPLOAD_PHOTO"));
		}

		protected override void OnPictureHasTaken(object requestSender, string filePath)
		{
			// The sender is the DIET or CHECK string given to showTakePictureDialog. The local
			// file path becomes the photo's url, and the time is stored in UTC.
			model.addPhoto((string)requestSender, new PhotoData { url = filePath, date_time = DateTime.Now.ToUniversalTime() });
		}

		void removePicture(string type, string url)
		{
			// Photos are matched by url, the value the photo strip reports on tap; an unmatched
			// url does nothing.
			var photo = (type == DIET ? model.Diary.diet.photos : model.Diary.check.photos).FirstOrDefault(p => p.url == url);
			if (photo == null)
				return;
			// The photo is removed only after confirmation; cancel does nothing.
			new AlertDialog.Builder(this)
				.SetMessage(core.lang("DELETE_THIS_PHOTO"))
				.SetPositiveButton(core.lang("DELETE"), (s, args) => model.removePhoto(type, photo))
				.SetNegativeButton(core.lang("CANCEL"), (s, args) => { })
				.Create().Show();
		}

		void onSave(object sender, EventArgs e)
		{
			// With no diary built yet, save does nothing.
			var diary = model.Diary;
			if (diary == null)
				return;
			// Comments are copied only into the parts that exist, just before saving; until now
			// the text boxes held them.
			if (diary.diet != null) diary.diet.comment = edtDietComment.Text;
			if (diary.activity != null) diary.activity.comment = edtActivityComment.Text;
			if (diary.medicine != null) diary.medicine.comment = edtMedicineComment.Text;
			if (diary.check != null) diary.check.comment = edtCheckComment.Text;
			showLoading();
			// On failure the screen stays open with the edits, so the user can save again.
			model.save(new AppResultHandler
			{
				// the detail screen reloads the diary on 2 and closes on 4
				Success = result => RunOnUiThread(() => { hideLoading(); SetResult(Result.Ok, new Intent().PutExtra("DiaryNewEditResult", 2)); Finish(); }),
				Fail = ex => RunOnUiThread(() => { hideLoading(); showErrorMessage(core.lang(ex.Message)); })
			});
		}

		void onDelete(object sender, EventArgs e)
		{
			// Delete asks for no confirmation; like save, it closes only on success and stays open
			// with the error otherwise.
			showLoading();
			model.delete(new AppResultHandler
			{
				Success = result => RunOnUiThread(() => { hideLoading(); SetResult(Result.Ok, new Intent().PutExtra("DiaryNewEditResult", 4)); Finish(); }),
				Fail = ex => RunOnUiThread(() => { hideLoading(); showErrorMessage(core.lang(ex.Message)); })
			});
		}
	}
}
