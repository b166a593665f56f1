/*
 * Runs the sign-up form: account, password, confirmation, nickname, an avatar image and a policy
 * checkbox. Each text edit goes to RegistryViewModel for that field's check. updateView then
 * copies the four error messages onto the fields and enables Confirm only when all are empty and
 * the policy box is ticked. Confirm sends the fields and the avatar view's drawn bitmap to
 * RegistryViewModel.registry, or to LoginFBViewModel.registryFB when started with fromFBLogin
 * true; on success it opens ActiveKeyActivity. The avatar comes from a gallery pick (request code
 * 1) or a camera shot (request code 0) whose file is kept in the shared App._file, and
 * BitmapHelpers downsamples and rotates that photo.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Media;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using galratro.application;
using Java.IO;
using Android.Graphics;

namespace galratro.droid
{
    [Activity(Label = "註冊")]
    public class RegistryActivity : ActivityBase
    {
        private RegistryViewModel model;
        private Button btnPre, btnConfirm;
        private CheckBox btnPolicy;
        private TextView labsetProfileStep, labregistryInfo, labPrivatePolicy, lblPolicyAnd, labPrivateProvision;
        private TextView txtAvatar;
        private CustomEditText txtAccount, txtNickname, txtPassword, txtConfirmPassword;
        private ImageView btnAvatar;
        private string Nickname { get; set; }
        /// <summary>
        /// Holds the profile's avatarurl when a current user exists, else empty; a non-empty value
        /// hides the add-image label and starts a download into btnAvatar.
        /// </summary>
        private string Avatar { get; set; }
        /// <summary>
        /// Read once from the fromFBLogin intent extra; it chooses which view model submits the
        /// form.
        /// </summary>
        private bool isFromFbLogin { get; set; }
        private galratro.application.AppCore core;
        /// <summary>
        /// Order matters: the ValidationUpdated handler calls updateView, which reads views that
        /// initUI assigns, so the model must not raise that event before initUI runs.
        /// initEventHandler comes last because it attaches to those same views.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            isFromFbLogin = this.Intent.GetBooleanExtra("fromFBLogin", false);
            core = ApplicationCore.instance;
            model = new RegistryViewModel(ApplicationCore.instance);
            model.ValidationUpdated += delegate
            {
                updateView();
            };
            registViewModel(model);
            initUI();
            initEventHandler();

        }
        /// <summary>
        /// SetContentView is called here rather than in OnCreate, so every FindViewById below
        /// depends on this call running first.
        /// </summary>
        private void initUI()
        {
            SetContentView(Resource.Layout.registry);
            labsetProfileStep = this.FindViewById<TextView>(Resource.Id.labsetProfileStep);
            labregistryInfo = this.FindViewById<TextView>(Resource.Id.labregistryInfo);
            btnPre = this.FindViewById<Button>(Resource.Id.btnPre);
            btnConfirm = this.FindViewById<Button>(Resource.Id.btnConfirm);
            txtAccount = this.FindViewById<CustomEditText>(Resource.Id.txtAccount);
            txtPassword = this.FindViewById<CustomEditText>(Resource.Id.txtPassword);
            txtConfirmPassword = this.FindViewById<CustomEditText>(Resource.Id.txtConfirmPassword);
            txtNickname = this.FindViewById<CustomEditText>(Resource.Id.txtNickname);
            btnAvatar = this.FindViewById<ImageView>(Resource.Id.btnAvatar);
            txtAvatar = this.FindViewById<TextView>(Resource.Id.txtAvatar);
            lblPolicyAnd = this.FindViewById<TextView>(Resource.Id.lblPolicyAnd);
            btnPolicy = this.FindViewById<CheckBox>(Resource.Id.btnPolicy);
            labPrivatePolicy = this.FindViewById<TextView>(Resource.Id.labPrivatePolicy);
            labPrivateProvision = this.FindViewById<TextView>(Resource.Id.labPrivateProvision);
            // Confirm starts disabled, and only updateView enables it, after a field edit or a
            // policy checkbox click.
            btnConfirm.Enabled = false;

            labsetProfileStep.Text = ApplicationCore.instance.lang("setProfileStep1");
            labregistryInfo.Text = ApplicationCore.instance.lang("RegistryInfo");
            btnPre.Text = ApplicationCore.instance.lang("Back");
            btnConfirm.Text = ApplicationCore.instance.lang("Confirm");
            txtAccount.txtText.Hint = ApplicationCore.instance.lang("Account");
            txtPassword.txtText.Hint = ApplicationCore.instance.lang("Password");
            txtConfirmPassword.txtText.Hint = ApplicationCore.instance.lang("ConfirmPassword");
            txtNickname.txtText.Hint = ApplicationCore.instance.lang("Nickname");
            btnPolicy.Text = ApplicationCore.instance.lang("PolicyAgree");
            lblPolicyAnd.Text = ApplicationCore.instance.lang("And");
            labPrivatePolicy.Text = ApplicationCore.instance.lang("PrivacyPolicyURL");
            labPrivateProvision.Text = ApplicationCore.instance.lang("TermsOfServiceURL");

            // The drawing cache lets the Confirm handler capture whatever btnAvatar currently
            // shows as a Bitmap: a downloaded, picked or captured image.
            btnAvatar.DrawingCacheEnabled = true;
            // Prefill happens before initEventHandler attaches TextChanged, so these values are
            // not validated until the user edits a field.
            txtNickname.Text = core.CurrentUser != null ? core.CurrentUser.Profile["nickname"] : string.Empty;
            txtAccount.Text = core.CurrentUser != null ? core.CurrentUser.Profile["phone"] : string.Empty;
            Avatar = core.CurrentUser != null ? core.CurrentUser.Profile["avatarurl"] : string.Empty;


            txtAvatar.Text = ApplicationCore.instance.lang("AddImage");
            txtAvatar.Visibility = !string.IsNullOrEmpty(Avatar) ? ViewStates.Gone : ViewStates.Visible;

            if (!string.IsNullOrEmpty(Avatar))
            {
                new ImageDownloader(btnAvatar).Execute(new string[] { Avatar });
            }
        }
        private void initEventHandler()
        {
            txtAccount.TextChanged += OnValidate;
            txtPassword.TextChanged += OnValidate;
            txtNickname.TextChanged += OnValidate;
            txtConfirmPassword.TextChanged += OnValidate;
            btnPolicy.Click += delegate
            {
                updateView();
            };

            btnPre.Click += delegate (object sender, EventArgs e)
            {
                this.Finish();
            };

            // Loading is shown first and hidden in both callbacks, and each callback switches to
            // the UI thread before touching views.
            btnConfirm.Click += delegate (object sender, EventArgs e)
            {
                RunOnUiThread(() =>
                {
                    showLoading();
                });
                // The bitmap comes from the view's drawing cache, not from a file, so the image
                // sent is the scaled one on screen.
                btnAvatar.BuildDrawingCache();
                Bitmap bitmap = btnAvatar.GetDrawingCache(true);
                string account = txtAccount.Text, password = txtPassword.Text, confirmpassword = txtConfirmPassword.Text, nickname = txtNickname.Text;
                if (!isFromFbLogin)
                {
                    model.registry(account, password, confirmpassword, nickname, bitmap,
                        new AppResultHandler
                        {
                            Success = delegate (object result)
                            {
                                this.RunOnUiThread(() =>
                                {
                                    hideLoading();
                                    this.StartActivity(typeof(ActiveKeyActivity));
                                });
                            },
                            Fail = delegate (Exception ex)
                            {
                                this.RunOnUiThread(() =>
                                {
                                    hideLoading();
                                    showErrorMessage(ex.Message);
                                });
                            }
                        });
                }
                else
                {
                    LoginFBViewModel LoginFBModel = new LoginFBViewModel(ApplicationCore.instance);
                    // registryFB takes nickname before confirmpassword, the reverse of registry's
                    // order, and the arguments follow that order.
                    LoginFBModel.registryFB(account, password, nickname, confirmpassword, bitmap,
                        new AppResultHandler
                        {
                            Success = delegate (object result)
                            {
                                this.RunOnUiThread(() =>
                                {
                                    hideLoading();
                                    this.StartActivity(typeof(ActiveKeyActivity));
                                });
                            },
                            Fail = delegate (Exception ex)
                            {
                                this.RunOnUiThread(() =>
                                {
                                    hideLoading();
                                    showErrorMessage(ex.Message);
                                });
                            }
                        });
                }

            };

            // Item index matters to ListClicked: 0 picks from the gallery, 1 takes a photo, and 2
            // (cancel) does nothing.
            btnAvatar.Click += delegate (object sender, EventArgs e)
            {
                AlertDialog.Builder alert = new AlertDialog.Builder(this);
                alert.SetTitle(ApplicationCore.instance.lang("MSG_CHOOSE_AVATA"));
                string[] ary = { ApplicationCore.instance.lang("MSG_CHOOSE_PICTURE"), ApplicationCore.instance.lang("MSG_TAKE_PICTURE"), ApplicationCore.instance.lang("CANCEL") };
                alert.SetItems(ary, ListClicked);
                alert.Create().Show();
            };

            labPrivatePolicy.Click += GoToPrivacyPolicy;
            labPrivateProvision.Click += GoToTermsOfServiceURL;
        }
        /// <summary>
        /// Only the check for the field that raised the event runs. The confirm check gets both
        /// password fields, but editing txtPassword reruns only the password check. The confirm
        /// message therefore keeps its last result until the confirm field changes. updateView runs
        /// after every edit.
        /// </summary>
        private void OnValidate(object sender, EventArgs e)
        {
            if (sender == txtAccount)
            {
                model.checkAccount(txtAccount.Text);
            }
            if (sender == txtPassword)
            {
                model.checkPassword(txtPassword.Text);
            }
            if (sender == txtConfirmPassword)
            {
                model.checkConfirmPassword(txtPassword.Text, txtConfirmPassword.Text);
            }
            if (sender == txtNickname)
            {
                model.checkNickname(txtNickname.Text);
            }
            updateView();
        }

        /// <summary>
        /// For example, four empty messages with the box unticked still leave Confirm disabled, and
        /// null messages count as empty.
        /// </summary>
        private void updateView()
        {
            txtAccount.setError(model.AccountErrMessage);
            txtPassword.setError(model.PasswordErrMessage);
            txtConfirmPassword.setError(model.ConfirmPasswordErrMessage);
            txtNickname.setError(model.NicknameErrMessage);
            btnConfirm.Enabled = string.IsNullOrEmpty(model.AccountErrMessage)
                && string.IsNullOrEmpty(model.PasswordErrMessage)
                && string.IsNullOrEmpty(model.ConfirmPasswordErrMessage)
                && string.IsNullOrEmpty(model.NicknameErrMessage) && btnPolicy.Checked;
        }

        /// <summary>
        /// Both link handlers open WebViewActivity with a title extra and a url extra, the url
        /// coming from the model.
        /// </summary>
        public void GoToPrivacyPolicy(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(WebViewActivity));
            intent.PutExtra("title", ApplicationCore.instance.lang("PrivacyPolicyURL"));
            intent.PutExtra("url", model.PrivacyPolicyURL);
            this.StartActivity(intent);
        }

        public void GoToTermsOfServiceURL(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(WebViewActivity));
            intent.PutExtra("title", ApplicationCore.instance.lang("TermsOfServiceURL"));
            intent.PutExtra("url", model.TermsOfServiceURL);
            this.StartActivity(intent);
        }

        /// <summary>
        /// Gallery picks use request code 1 and camera shots request code 0, which is how
        /// OnActivityResult tells them apart. For the camera, a file with a GUID in its name is
        /// created under App._dir and stored in App._file. Its file URI is passed as ExtraOutput so
        /// the camera writes the full image there. If no camera app resolves, nothing happens.
        /// </summary>
        public void ListClicked(object sender, DialogClickEventArgs e)
        {
            if (e.Which == 0 || e.Which == 1)
            {
                switch (e.Which)
                {
                    case 0:
                        Intent intent = new Intent();
                        intent.SetType("image/*");
                        intent.SetAction(Intent.ActionGetContent);
                        StartActivityForResult(Intent.CreateChooser(intent, "Select photo"), 1);
                        break;
                    case 1:
                        if (IsThereAnAppToTakePictures())
                        {
                            CreateDirectoryForPictures();
                            Intent _intent = new Intent(MediaStore.ActionImageCapture);
                            App._file = new Java.IO.File(App._dir, string.Format("myPhoto_{0}.jpg", Guid.NewGuid()));
                            _intent.PutExtra(MediaStore.ExtraOutput, Android.Net.Uri.FromFile(App._file));
                            StartActivityForResult(_intent, 0);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Counts activities that can handle ActionImageCapture with MatchDefaultOnly; a null or
        /// empty list means there is no camera app.
        /// </summary>
        private Boolean IsThereAnAppToTakePictures()
        {
            Intent intent = new Intent(MediaStore.ActionImageCapture);
            IList<Android.Content.PM.ResolveInfo> availableActivities =
                PackageManager.QueryIntentActivities(intent, Android.Content.PM.PackageInfoFlags.MatchDefaultOnly);
            return availableActivities != null && availableActivities.Count > 0;
        }

        /// <summary>
        /// The target is a GalraTro folder in the public Pictures directory; Mkdirs also creates
        /// missing parents and is skipped when the folder exists.
        /// </summary>
        private void CreateDirectoryForPictures()
        {
            App._dir = new Java.IO.File(
                Android.OS.Environment.GetExternalStoragePublicDirectory(
                    Android.OS.Environment.DirectoryPictures), "GalraTro");
            if (!App._dir.Exists())
            {
                App._dir.Mkdirs();
            }
        }
        /// <summary>
        /// Request code 0 is the camera path. It reads App._file, set when the capture started, and
        /// does not check resultCode. If no photo was written, decoding returns null and the
        /// add-image label stays visible.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Android.App.Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (requestCode.Equals(0))
            {

                // make it available in the gallery
                Intent mediaScanIntent = new Intent(Intent.ActionMediaScannerScanFile);
                Android.Net.Uri contentUri = Android.Net.Uri.FromFile(App._file);
                mediaScanIntent.SetData(contentUri);
                SendBroadcast(mediaScanIntent);

                // display in ImageView. We will resize the bitmap to fit the display
                // Loading the full sized image will consume to much memory 
                // and cause the application to crash.
                App.bitmap = BitmapHelpers.LoadAndResizeBitmap(App._file.Path, 302, 300);
                txtAvatar.Visibility = App.bitmap != null ? ViewStates.Gone : ViewStates.Visible;

                if (App.bitmap != null)
                {
                    // BuildDrawingCache refreshes the cache that Confirm reads, and App.bitmap is
                    // cleared once shown so the static field no longer holds the image.
                    RunOnUiThread(() =>
                    {
                        btnAvatar.SetImageBitmap(App.bitmap);
                        btnAvatar.BuildDrawingCache();
                        App.bitmap = null;
                    });
                }
                GC.Collect();
            }
            else
            {
                // Any other request code, in practice the gallery pick, shows the returned content
                // URI only on Ok; a cancelled pick shows the add-image label again.
                if (resultCode == Result.Ok)
                {
                    btnAvatar.SetImageURI(data.Data);
                }
                txtAvatar.Visibility = resultCode == Result.Ok ? ViewStates.Gone : ViewStates.Visible;
            }
        }
    }

    /// <summary>
    /// Extension method on a file path: decodes a photo downsampled near the requested size and
    /// turned upright using its EXIF orientation.
    /// </summary>
    public static class BitmapHelpers
    {
        public static Bitmap LoadAndResizeBitmap(this string fileName, int width, int height)
        {
            // First we get the the dimensions of the file on disk
            BitmapFactory.Options options = new BitmapFactory.Options { InJustDecodeBounds = true };
            // With InJustDecodeBounds true, DecodeFile fills only OutWidth and OutHeight and
            // returns no pixels.
            BitmapFactory.DecodeFile(fileName, options);

            // Next we calculate the ratio that we need to resize the image by
            // in order to fit the requested dimensions.
            int outHeight = options.OutHeight;
            int outWidth = options.OutWidth;
            int inSampleSize = 1;

            // The sample size is the smaller side divided by its matching target, using integer
            // division. A 4000x3000 photo with a 302x300 target gives 3000/300 = 10, and a
            // 3000x4000 photo gives 3000/302 = 9. A 350x250 photo exceeds only in width and gives
            // 0, which BitmapFactory treats as 1.
            if (outHeight > height || outWidth > width)
            {
                inSampleSize = outWidth > outHeight
                                   ? outHeight / height
                                   : outWidth / width;
            }

            // Now we will load the image and have BitmapFactory resize it for us.
            options.InSampleSize = inSampleSize;
            options.InJustDecodeBounds = false;
            Bitmap resizedBitmap = BitmapFactory.DecodeFile(fileName, options);


            if (resizedBitmap != null)
            {
                // EXIF data is read from App._file, the file the camera path passes in as
                // fileName; a missing tag yields 1.
                ExifInterface ei = new ExifInterface(App._file.Path);
                int rotationInDegrees = ei.GetAttributeInt(ExifInterface.TagOrientation, 1);
                // EXIF orientations 6, 3 and 8 map to 90, 180 and 270 degrees; any other value,
                // including the default 1, means no rotation.
                switch (rotationInDegrees)
                {
                    case 6:
                        {
                            rotationInDegrees = 90;
                            break;
                        }
                    case 3:
                        {
                            rotationInDegrees = 180;
                            break;
                        }
                    case 8:
                        {
                            rotationInDegrees = 270;
                            break;
                        }
                    default:
                        {
                            rotationInDegrees = 0;
                            break;
                        }
                }
                Matrix matrix = new Matrix();
                matrix.PostRotate(rotationInDegrees);
                // CreateBitmap with the rotation matrix returns a new bitmap, whose width and
                // height swap for 90 or 270 degrees; passing true filters the result.
                resizedBitmap = Bitmap.CreateBitmap(resizedBitmap, 0, 0, resizedBitmap.Width, resizedBitmap.Height, matrix,
                true);
            }

            return resizedBitmap;
        }
    }
}
