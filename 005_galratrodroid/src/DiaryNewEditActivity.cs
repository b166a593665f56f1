using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using galratro.application;
using galratro.domain;

namespace galratro.droid
{
	/// <summary>
	/// Writes a new diary entry or edits one ("diaryId"), possibly tied to a reading ("type" and
	/// "json"): the diet, activity and check notes; save stores it, delete removes an existing one.
	/// The result is Ok when something was stored or deleted.
	/// </summary>
	[Activity(Label = "DiaryNewEditActivity")]
	public class DiaryNewEditActivity : ActivityBase
	{
		DiaryNewEditViewModel model;
		AppCore core;
		EditText edtDietComment;
		EditText edtActivityComment;
		EditText edtCheckComment;
		Button btnDelete;
		string diaryId;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			core = ApplicationCore.instance;
			model = new DiaryNewEditViewModel(core);
			registViewModel(model);
			var hid = Intent.GetStringExtra("hid");
			model.Owner = string.IsNullOrEmpty(hid) ? core.CurrentUser : core.userWithHID(hid) ?? core.CurrentUser;
			model.DiaryUpdated += onDiaryUpdated;

			SetContentView(Resource.Layout.activity_diary_new_edit);
			edtDietComment = FindViewById<EditText>(Resource.Id.edtDietComment);
			edtActivityComment = FindViewById<EditText>(Resource.Id.edtActivityComment);
			edtCheckComment = FindViewById<EditText>(Resource.Id.edtCheckComment);
			btnDelete = FindViewById<Button>(Resource.Id.btnDelete);
			var btnSave = FindViewById<Button>(Resource.Id.btnSave);

			diaryId = Intent.GetStringExtra("diaryId");
			FindViewById<TextView>(Resource.Id.title).Text = core.lang(string.IsNullOrEmpty(diaryId) ? "ADD_DIARY" : "EDIT_DIARY");
			btnSave.Text = core.lang("FINISH");
			btnDelete.Text = core.lang("DELETE");
			btnDelete.Visibility = string.IsNullOrEmpty(diaryId) ? ViewStates.Gone : ViewStates.Visible;
			btnSave.Click += onSave;
			btnDelete.Click += onDelete;

			model.initialDiary(diaryId, Intent.GetStringExtra("type"), Intent.GetStringExtra("json"));
		}

		void onDiaryUpdated(object sender, EventArgs e)
		{
			RunOnUiThread(() =>
			{
				var diary = model.Diary;
				edtDietComment.Text = diary.diet?.comment;
				edtActivityComment.Text = diary.activity?.comment;
				edtCheckComment.Text = diary.check?.comment;
			});
		}

		void onSave(object sender, EventArgs e)
		{
			var diary = model.Diary;
			if (diary == null)
				return;
			if (diary.diet != null) diary.diet.comment = edtDietComment.Text;
			if (diary.activity != null) diary.activity.comment = edtActivityComment.Text;
			if (diary.check != null) diary.check.comment = edtCheckComment.Text;
			showLoading();
			model.save(new AppResultHandler
			{
				// the detail screen reloads the diary on 2 and closes on 4
				Success = result => RunOnUiThread(() => { hideLoading(); SetResult(Result.Ok, new Intent().PutExtra("DiaryNewEditResult", 2)); Finish(); }),
				Fail = ex => RunOnUiThread(() => { hideLoading(); showErrorMessage(core.lang(ex.Message)); })
			});
		}

		void onDelete(object sender, EventArgs e)
		{
			showLoading();
			model.delete(new AppResultHandler
			{
				Success = result => RunOnUiThread(() => { hideLoading(); SetResult(Result.Ok, new Intent().PutExtra("DiaryNewEditResult", 4)); Finish(); }),
				Fail = ex => RunOnUiThread(() => { hideLoading(); showErrorMessage(core.lang(ex.Message)); })
			});
		}
	}
}
