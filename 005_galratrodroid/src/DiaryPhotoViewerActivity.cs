/*
 * Shows a single photo whose URL comes from the launching intent, displaying a placeholder
 * drawable until the download replaces it. When the edit-mode extra is true, a delete button
 * appears. Its prompt callback sets Result.Ok with the launching intent and closes the activity.
 * The toolbar home item also finishes the activity, and OnDestroy unhooks the click handler and
 * disposes the view wrappers.
 */
using Android.App;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;

namespace galratro.droid
{
    [Activity(Label = "DiaryPhotoViewerActivity")]
    public class DiaryPhotoViewerActivity : ActivityBase
    {
        /// <summary>
        /// Extra keys for the launching intent; OnCreate reads PHOTO_URL and IS_EDIT_MODE.
        /// </summary>
        public static string IS_EDIT_MODE = "isEditMode";
        public static string DIARY_TYPE = "diaryType";
        public static string PHOTO_URL = "photoUrl";

        string url;
        bool isEditMode;


        Toolbar toolbar;
        Android.Widget.ImageView imgPhoto;
        Android.Widget.Button btnDelete; 

        protected override void OnCreate(Bundle savedInstanceState) {
            base.OnCreate(savedInstanceState);

            url = Intent.GetStringExtra(PHOTO_URL);
            // When the flag is absent it defaults to false, so the delete button stays hidden.
            isEditMode = Intent.GetBooleanExtra(IS_EDIT_MODE, false);

            SetContentView(Resource.Layout.activity_diary_photo_viewer);

            initUI();
        }

        void initUI() {
            toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);
            SupportActionBar.SetDisplayShowTitleEnabled(false);

            imgPhoto = FindViewById<Android.Widget.ImageView>(Resource.Id.imgPhoto);
            // The placeholder is set first so the view is not blank while ImageDownloader fetches
            // the URL.
            ImageLoader.loadResources(this, imgPhoto, Resource.Drawable.noimage);
            new ImageDownloader(imgPhoto).Execute(url);

            btnDelete = FindViewById<Android.Widget.Button>(Resource.Id.btnDelete);
            btnDelete.Text = ApplicationCore.instance.lang("DELETE");
            // Gone rather than Invisible, so outside edit mode the button takes no layout space.
            btnDelete.Visibility = isEditMode ? ViewStates.Visible : ViewStates.Gone;
            btnDelete.Click += onClick;
        }

        public override bool OnOptionsItemSelected(IMenuItem item) {
            if (item.ItemId == Android.Resource.Id.Home) {
                Finish();
                return true;
            } else {
                return base.OnOptionsItemSelected(item);
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            releaseUI();
        }

        void onClick(object sender, System.EventArgs e) {
            showMessage(null, ApplicationCore.instance.lang("DELETE_THIS_PHOTO"), () => {
                // Returning the launching Intent gives the caller back the same extras, including
                // the photo URL, to tell which photo was chosen.
                SetResult(Result.Ok, Intent);
                Finish();
            });
        }      

        void releaseUI() {
            if (toolbar != null) {
                toolbar.Dispose();
                toolbar = null;
            }

            if (imgPhoto != null) {
                // The drawable's callback is cleared before the view wrapper is disposed, so the
                // drawable no longer refers back to the view.
                imgPhoto.Drawable.SetCallback(null);
                imgPhoto.Dispose();
                imgPhoto = null;
            }

            if (btnDelete != null) {
                // The handler is removed before Dispose, so the button no longer references this
                // activity.
                btnDelete.Click -= onClick;
                btnDelete.Dispose();
                btnDelete = null;
            }
        }
    }
}
