/*
 * Shows the current user's profile and edits it: phone, gender, purpose, birthday and avatar, plus
 * links to the password screen and to sharing the HID. Gender, birthday and avatar edits go to the
 * view model at once, each through its own AppResultHandler. The nickname is saved only by
 * backClick, together with the phone, when the user leaves through the back button or system back.
 * Photos and the purpose screen come back through OnActivityResult, which branches on request
 * codes: 0 for the camera, 1 for the gallery and 2 for purpose. The camera path keeps its
 * directory and file in the shared App._dir and App._file between launching the capture and
 * reading the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using galratro.application;
using galratro.droid.Helpers;
using Java.Lang;
using static Android.Widget.RelativeLayout;
using static galratro.application.AppResultHandler;

namespace galratro.droid
{
    [Activity(Label = "MoreFeatureProfileActivity")]
    public class MoreFeatureProfileActivity : ActivityBase
    {
        ImageButton btnBack;
        ImageView btnAvatar;
        Button btnShare, btnPassword;
        TextView lblNickName;
        TextView txtTitle, txtID, txtHID, txtNickName, txtBirthDay, txtTargetdisease;
        TextView lblPassword, lblGender, txtGender, lblPhone, lblTargetDisease, lblBirthday, txtHidTitle, txtPassword;
        Button btnTargetDisease;
        RelativeLayout btnBirthDay;
        MoreFeaturesProfileViewModel model;
        EditText txtPhone;
        string a1c;
        /// <summary>
        /// Integer form of the user's purpose: it is passed to the purpose screen as the "purpose"
        /// extra and replaced by that screen's result under request code 2.
        /// </summary>
        int purpose;
        AppCore core;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            model = new MoreFeaturesProfileViewModel(ApplicationCore.instance);
            InitUI();
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Both analytics services record the model's page name on every resume, not only the
            // first time the screen opens.
            GAService.GetInstance().TrackAppPage(model.PageName);
            FAService.GetInstance().TrackAppPage(this, model.PageName, this.Class.ToString());
        }

        void InitUI()
        {
            core = ApplicationCore.instance;
            // A layout with an editable phone field is used only when the phone differs from the
            // account; otherwise txtPhone stays null, and backClick checks for that.
            if (model.Phone != model.Account)
            {
                SetContentView(Resource.Layout.MoreFeaturesProfilePhoneNumContact);

                lblPhone = FindViewById<TextView>(Resource.Id.lblPhone);
                lblPhone.Text = core.lang("PHONE");

                txtPhone = FindViewById<EditText>(Resource.Id.txtPhone);
                txtPhone.Text = model.Phone;
                // The handler does not check HasFocus, so it runs both when the field gains focus
                // and when it loses it, and validates and sends the current text each time.
                txtPhone.FocusChange += (sender, e) =>
                {
                    RunOnUiThread(() =>
                    {
                        if (!model.checkPhoneFormat(txtPhone.Text))
                        {
                            // An invalid format shows the model's message and skips setPhone
                            // entirely.
                            showErrorMessage(model.PhoneErrorMessage);
                            return;
                        }
                        model.setPhone(txtPhone.Text, new AppResultHandler()
                        {
                            Fail = ex =>
                            {
                                showErrorMessage(ex.ToString());
                            }
                        });
                    });
                };
            }
            else
            {
                SetContentView(Resource.Layout.MoreFeaturesProfile);
            }

            a1c = model.a1c;
            purpose = (int)model.Purpose;

            txtTitle = FindViewById<TextView>(Resource.Id.txtTitle);
            txtTitle.Text = core.lang("PROFILE");

            lblNickName = FindViewById<TextView>(Resource.Id.lblNickName);
            lblNickName.Text = core.lang("Nickname");

            btnShare = FindViewById<Button>(Resource.Id.btnShare);
            btnShare.Text = core.lang("SHARE");
            btnShare.Click += (sender, e) =>
            {
                shareDialog();
            };

            btnBack = FindViewById<ImageButton>(Resource.Id.btnBack);
            btnBack.Click += (sender, e) =>
            {
                backClick();
            };

            btnAvatar = FindViewById<ImageView>(Resource.Id.btnAvatar);
            btnAvatar.SetScaleType(ImageView.ScaleType.CenterCrop);
            // The drawing cache is enabled so OnActivityResult can read the displayed image back
            // as a Bitmap with GetDrawingCache before encoding it.
            btnAvatar.DrawingCacheEnabled = true;
            // A placeholder is shown at once and replaced when the background download completes.
            loadAvatar();
            btnAvatar.Click += (sender, e) =>
            {
                AlertDialog.Builder alert = new AlertDialog.Builder(this);

                alert.SetTitle(core.lang("MSG_CHOOSE_AVATA"));
                // The order matters: ListClicked treats index 0 as the gallery and 1 as the
                // camera, and does nothing for Cancel at index 2.
                string[] items = { core.lang("MSG_CHOOSE_PICTURE"), core.lang("MSG_TAKE_PICTURE"), core.lang("CANCEL") };
                alert.SetItems(items, ListClicked);
                alert.Create().Show();
            };

            txtID = FindViewById<TextView>(Resource.Id.txtID);
            // The account is shown as "label/value", using the localized ACCOUNT text.
            txtID.Text = string.Format("{0}/{1}", core.lang("ACCOUNT"), model.Account);

            txtHidTitle = FindViewById<TextView>(Resource.Id.txtHidTitle);
            txtHidTitle.Text = string.Format("{0}/", core.lang("HID"));

            txtHID = FindViewById<TextView>(Resource.Id.txtHID);
            txtHID.Text = model.Hid;

            txtNickName = FindViewById<TextView>(Resource.Id.txtNickName);
            txtNickName.Text = model.NickName;

            lblPassword = FindViewById<TextView>(Resource.Id.lblPassword);
            lblPassword.Text = core.lang("Password_Hint");

            btnPassword = FindViewById<Button>(Resource.Id.btnPassword);
            btnPassword.Click += (sender, e) =>
            {
                StartActivity(typeof(MoreFeatureChangePasswordActivity));
            };

            txtPassword = FindViewById<TextView>(Resource.Id.txtPassword);
            txtPassword.Click += (sender, e) =>
            {
                StartActivity(typeof(MoreFeatureChangePasswordActivity));
            };
            lblGender = FindViewById<TextView>(Resource.Id.lblGender);
            lblGender.Text = core.lang("GENDER");

            txtGender = FindViewById<TextView>(Resource.Id.txtGender);
            // Any gender other than Male is displayed as FEMALE.
            txtGender.Text = model.Gender == galratro.domain.UserGender.Male ? core.lang("MALE") : core.lang("FEMALE");

            // Maps each display label to the value sent to setGender: Male 1, Female 0. Picker
            // rows use Keys and Values in insertion order, so row 0 is Male and row 1 is Female.
            // If both lang lookups return the same text, the second Add throws.
            System.Collections.Generic.Dictionary<string, int> dicGender = new System.Collections.Generic.Dictionary<string, int>();
            dicGender.Add(core.lang("MALE"), 1);
            dicGender.Add(core.lang("FEMALE"), 0);
            // The picker row currently selected. It is updated on OK so that reopening the picker
            // starts on the last choice.
            int intIndex = model.Gender == galratro.domain.UserGender.Male ? 0 : 1;
            txtGender.Click += (b, d) =>
            {
                AlertDialog dialog = new AlertDialog.Builder(Window.Context, Resource.Style.Theme_Dialog_Alert).Create();

                // Positions the dialog as a full-width sheet at the bottom of the window, offset
                // 50 px from the bottom edge.
                Android.Views.WindowManagerLayoutParams wmlp = dialog.Window.Attributes;
                wmlp.Gravity = GravityFlags.Bottom;
                wmlp.Width = ViewGroup.LayoutParams.MatchParent;
                wmlp.Height = ViewGroup.LayoutParams.WrapContent;
                wmlp.X = 0;
                wmlp.Y = 50;

                Android.Views.View view = LayoutInflater.Inflate(Resource.Layout.NumberPickerView, null, false);
                TextView txtTitle = view.FindViewById<TextView>(Resource.Id.txtTitle);
                NumberPicker pickerLeft = view.FindViewById<NumberPicker>(Resource.Id.pickerLeft);
                txtTitle.Text = core.lang("MODIFY_GENDER");

                pickerLeft.MinValue = 0;
                pickerLeft.MaxValue = dicGender.Count - 1;
                pickerLeft.Value = intIndex;
                // The displayed array must hold MaxValue-MinValue+1 entries, here 2, matching the
                // dictionary's count.
                pickerLeft.SetDisplayedValues(dicGender.Keys.ToArray());

                Button btnOK = view.FindViewById<Button>(Resource.Id.btnOK);
                Button btnCancel = view.FindViewById<Button>(Resource.Id.btnCancel);

                btnOK.Text = ApplicationCore.instance.lang("OK");
                btnOK.Click += delegate (object e, EventArgs o)
                {
                    // Example: choosing row 1 shows FEMALE and sends 0. The label and intIndex
                    // change before the model replies, and the dialog closes only when setGender
                    // succeeds.
                    txtGender.Text = dicGender.Keys.ToArray()[pickerLeft.Value];
                    intIndex = pickerLeft.Value;
                    model.setGender(dicGender.Values.ToArray()[pickerLeft.Value], new AppResultHandler()
                    {
                        Success = result =>
                        {
                            dialog.Cancel();
                        },
                        Fail = ex => {
                            showErrorMessage(ex.ToString());
                        }
                    });
                };

                btnCancel.Text = ApplicationCore.instance.lang("CANCEL");
                btnCancel.Click += (p, r) =>
                {
                    dialog.Cancel();
                };
                dialog.SetView(view);
                dialog.Show();
            };

            lblTargetDisease = FindViewById<TextView>(Resource.Id.lblTargetDisease);
            lblTargetDisease.Text = core.lang("PURPOSE");

            txtTargetdisease = FindViewById<TextView>(Resource.Id.txtTargetdisease2);
            // Self maps to PURPOSE_SELF and Family to PURPOSE_FAMILY; any other value shows
            // "Both".
            txtTargetdisease.Text = model.Purpose == galratro.domain.UserPurpose.Self ? core.lang("PURPOSE_SELF") : model.Purpose == galratro.domain.UserPurpose.Family ? core.lang("PURPOSE_FAMILY") : core.lang("Both");

            btnTargetDisease = FindViewById<Button>(Resource.Id.btnTargetdisease);
            btnTargetDisease.Click += (sender, e) =>
            {
                Intent intent = new Intent(this, typeof(MoreFeatureSetPurposeActivity));
                intent.PutExtra("purpose", purpose);
                // Request code 2 is the one OnActivityResult reads the new purpose from.
                StartActivityForResult(intent, 2);
            };

            lblBirthday = FindViewById<TextView>(Resource.Id.lblBirthday);
            lblBirthday.Text = core.lang("BIRTHDAY");

            txtBirthDay = FindViewById<TextView>(Resource.Id.txtBirthday);

            txtBirthDay.Text = model.getTWDate(model.Birthday);
            btnBirthDay = FindViewById<RelativeLayout>(Resource.Id.btnBirthday);
            btnBirthDay.Click += (sender, e) =>
            {
                // The displayed text is saved before opening the picker so the cancel callback can
                // put it back.
                string old = txtBirthDay.Text;

                // The picker starts on the stored birthday, parsed with Convert.ToDateTime, or on
                // 50 years before today when none is stored. The first callback rewrites the label
                // from the picked date via getTWDate. The second sends the date to setBirthday,
                // and the third restores the earlier label.
                PopupViewHelper.showDatePickerDialog(this, ApplicationCore.instance.lang("BirthDay_Hint"), string.IsNullOrEmpty(model.Birthday) ? DateTime.Now.AddYears(-50) : Convert.ToDateTime(model.Birthday), (birthDay) =>
                {
                    RunOnUiThread(() =>
                    {
                        txtBirthDay.Text = model.getTWDate(birthDay.ToString("yyyy-MM-dd"));
                    });
                }, (birthDay) =>
                {
                    model.setBirthday(birthDay, new AppResultHandler()
                    {
                        Fail = ex => {
                            showErrorMessage(ex.ToString());
                        }
                    });
                },
                () =>
                {
                    txtBirthDay.Text = old;
                });
            };
        }

        /// <summary>
        /// Releases the managed view wrappers found in InitUI and clears their fields before the
        /// base teardown.
        /// </summary>
        protected override void OnDestroy()
        {
            btnBack.Dispose();
            btnBack = null;
            btnAvatar.Dispose();
            btnAvatar = null;
            btnShare.Dispose();
            btnShare = null;
            btnPassword.Dispose();
            btnPassword = null;
            btnTargetDisease.Dispose();
            btnTargetDisease = null;
            txtGender.Dispose();
            txtGender = null;
            btnBirthDay.Dispose();
            btnBirthDay = null;
            txtID.Dispose();
            txtID = null;
            txtHID.Dispose();
            txtHID = null;
            txtNickName.Dispose();
            txtNickName = null;
            txtBirthDay.Dispose();
            txtBirthDay = null;
            txtTargetdisease.Dispose();
            txtTargetdisease = null;
            base.OnDestroy();
        }

        /// <summary>
        /// System back goes through the same save as the on-screen back button and does not call
        /// the base method, so the screen closes only when the save succeeds.
        /// </summary>
        public override void OnBackPressed()
        {
            backClick();
        }

        private void backClick()
        {
            // isChangePhone is true only when a phone field exists, is non-empty and passes the
            // format check. phoneDisplay is the raw text, or an empty string when there is no
            // phone field.
            var isChangePhone = txtPhone == null || string.IsNullOrEmpty(txtPhone.Text) ? false : model.checkPhoneFormat(txtPhone.Text);
            var phoneDisplay = txtPhone == null ? string.Empty : txtPhone.Text;
            model.save(txtNickName.Text, isChangePhone, phoneDisplay, new AppResultHandler()
            {
                Success = result =>
                {
                    // On failure the error is shown and the user stays on the profile screen.
                    Finish();
                },
                Fail = ex =>
                {
                    showErrorMessage(ex.ToString());
                }
            });
        }

        /// <summary>
        /// Adapts a System.Action to Android's View.IOnClickListener so it can be given where a
        /// Java listener object is required; OnClick just invokes the action.
        /// </summary>
        private class btnBackOnClickListener : Java.Lang.Object, View.IOnClickListener
        {
            System.Action _action;

            public btnBackOnClickListener(System.Action action)
            {
                _action = action;
            }
            public void OnClick(View v)
            {
                _action();
            }
        }
        /// <summary>
        /// Index 0 opens a chooser for any image type with request code 1. Index 1 starts the
        /// camera with request code 0, but only when some app can handle capture. Any other index
        /// does nothing.
        /// </summary>
        public void ListClicked(object sender, DialogClickEventArgs e)
        {
            if (e.Which == 0 || e.Which == 1)
            {
                Intent intent;
                switch (e.Which)
                {
                    case 0:
                        intent = new Intent();
                        intent.SetType("image/*");
                        intent.SetAction(Intent.ActionGetContent);
                        StartActivityForResult(Intent.CreateChooser(intent, "Select photo"), 1);
                        break;
                    case 1:

                        if (IsThereAnAppToTakePictures())
                        {
                            // The directory must exist before the file path under App._dir is
                            // built and handed to the camera app.
                            CreateDirectoryForPictures();

                            Intent intentCaptureImage = new Intent(MediaStore.ActionImageCapture);
                            // A Guid in the name gives every capture its own file. The path is
                            // kept in App._file because the camera writes there and
                            // OnActivityResult reads it after this activity resumes.
                            App._file = new Java.IO.File(App._dir, string.Format("myPhoto_{0}.jpg", Guid.NewGuid()));
                            intentCaptureImage.PutExtra(MediaStore.ExtraOutput, Android.Net.Uri.FromFile(App._file));
                            StartActivityForResult(intentCaptureImage, 0);
                        }
                        break;

                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Returns true when at least one activity resolves the capture intent with the default
        /// category; otherwise the camera option does nothing.
        /// </summary>
        bool IsThereAnAppToTakePictures()
        {
            Intent intent = new Intent(MediaStore.ActionImageCapture);
            IList<ResolveInfo> availableActivities = PackageManager.QueryIntentActivities(intent, PackageInfoFlags.MatchDefaultOnly);
            return availableActivities != null && availableActivities.Count > 0;
        }

        private void CreateDirectoryForPictures()
        {
            // Points App._dir at a GalraTro folder under the public Pictures directory; Mkdirs
            // also creates any missing parents.
            App._dir = new Java.IO.File(
            Android.OS.Environment.GetExternalStoragePublicDirectory(
                Android.OS.Environment.DirectoryPictures), "GalraTro");
            if (!App._dir.Exists())
            {
                App._dir.Mkdirs();
            }
        }


        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            AndroidImageHelper image = new AndroidImageHelper();
            // Request code 0 is the camera capture started in ListClicked.
            if (requestCode.Equals(0))
            {

                if (resultCode == Result.Ok && App._file != null)
                {

                    Intent mediaScanIntent = new Intent(Intent.ActionMediaScannerScanFile);
                    Android.Net.Uri contentUri = Android.Net.Uri.FromFile(App._file);
                    mediaScanIntent.SetData(contentUri);
                    // Asks the media scanner to index the new photo so gallery apps can see it.
                    this.SendBroadcast(mediaScanIntent);

                    // The photo is loaded through LoadAndResizeBitmap with 302 and 300 as the size
                    // arguments.
                    App.bitmap = BitmapHelpers.LoadAndResizeBitmap(App._file.Path, 302, 300);

                    if (App._file != null)
                    {
                        btnAvatar.SetImageBitmap(App.bitmap);
                        btnAvatar.BuildDrawingCache();
                        // The bitmap comes from the view's drawing cache, so what is
                        // base64-encoded and sent is the image as drawn in the CenterCrop view,
                        // not the original file.
                        Bitmap b = btnAvatar.GetDrawingCache(true);
                        model.setAvatar(image.base64encode(b), new AppResultHandler()
                        {
                            Fail = ex =>
                            {
                                showErrorMessage(ex.ToString());
                            }
                        });
                        // Clears the static reference so App no longer holds the bitmap after it
                        // has been sent.
                        App.bitmap = null;
                    }

                    // dispose of the Java side bitmap.
                    GC.Collect();
                }
            }
            else if (requestCode == 2)
            {
                if (resultCode == Result.Ok)
                {
                    // A missing extra reads as 0.
                    purpose = data.GetIntExtra("purpose", 0);
                    // Same mapping as in InitUI, checked in a different order: Family, then Self,
                    // otherwise "Both".
                    txtTargetdisease.Text = ((galratro.domain.UserPurpose)purpose == galratro.domain.UserPurpose.Family ? core.lang("PURPOSE_FAMILY") : ((galratro.domain.UserPurpose)purpose == galratro.domain.UserPurpose.Self ? core.lang("PURPOSE_SELF") : core.lang("Both")));
                }
            }
            else
            {
                // This branch handles the gallery's request code 1 and any other code; data.Data
                // is the URI of the picked image.
                if (resultCode == Result.Ok)
                {
                    RunOnUiThread(() =>
                  {
                      btnAvatar.SetImageURI(data.Data);
                      btnAvatar.BuildDrawingCache();
                      Bitmap b = btnAvatar.GetDrawingCache(true);
                      model.setAvatar(image.base64encode(b), new AppResultHandler()
                      {
                          Fail = ex =>
                          {
                              showErrorMessage(ex.ToString());
                          }
                      });
                  });
                }
            }
        }

        /// <summary>
        /// The share text is the localized MSG_SHARE_HID followed by the HID. The chooser is built
        /// around the first per-app intent, and the whole array is passed as initial intents. If no
        /// app is left after filtering, indexing element 0 throws.
        /// </summary>
        void shareDialog()
        {
            var shareText = core.lang("MSG_SHARE_HID") + txtHID.Text;
            var sharingIntent = new Intent();
            sharingIntent.SetAction(Intent.ActionSend);
            sharingIntent.SetType("text/plain");
            sharingIntent.PutExtra(Intent.ExtraText, shareText);
            sharingIntent.AddFlags(ActivityFlags.GrantReadUriPermission);

            var title = core.lang("Share");
            var availableApps = getShareApps(sharingIntent, shareText);
            // Only the per-app copies built in getShareApps are used after this, so the template
            // intent is disposed here.
            sharingIntent.Dispose();

            // Finally, you can get at least one app to share
            var intent = Intent.CreateChooser(availableApps[0] as Intent, title);
            intent.PutExtra(Intent.ExtraInitialIntents, availableApps);
            this.StartActivity(intent);
        }

        /// <summary>
        /// Queries every activity that accepts a text/plain SEND and skips any whose package name
        /// contains "facebook". For each of the others it builds an explicit intent with the same
        /// text, wrapped in a LabeledIntent carrying that app's label and icon.
        /// </summary>
        IParcelable[] getShareApps(Intent sharingIntent, string shareText)
        {
            var resolveInfos = PackageManager.QueryIntentActivities(sharingIntent, 0);
            var shareApplicationLabels = new System.Collections.Generic.List<IParcelable>();
            foreach (var resolveInfo in resolveInfos)
            {
                var nameApp = resolveInfo.ActivityInfo.PackageName;
                if (nameApp.Contains("facebook"))
                    continue;
                var label = new Intent(Intent.ActionSend);
                label.SetComponent(new ComponentName(nameApp, resolveInfo.ActivityInfo.Name));
                label.SetAction(Intent.ActionSend);
                label.SetType("text/plain");
                label.PutExtra(Intent.ExtraText, shareText);
                shareApplicationLabels.Add(new LabeledIntent(label, nameApp, resolveInfo.LoadLabel(PackageManager), resolveInfo.Icon));
            }
            return shareApplicationLabels.ToArray();
        }

        /// <summary>
        /// The placeholder is set synchronously. The image at model.Avatar is downloaded on a
        /// thread-pool task with WebClient. A null or empty download keeps the placeholder;
        /// otherwise the decoded bitmap is posted back with RunOnUiThread.
        /// </summary>
        void loadAvatar()
        {
            btnAvatar.SetImageResource(Resource.Drawable.user_picture);
            Task.Factory.StartNew
            (
                () =>
                {
                    // LOAD IMAGE HERE FROM URL
                    WebClient webClient = new WebClient();
                    var imageBytes = webClient.DownloadData(model.Avatar);
                    if (imageBytes == null || imageBytes.Length == 0)
                        return;
                    Bitmap img = BitmapFactory.DecodeByteArray(imageBytes, 0, imageBytes.Length);

                    this.RunOnUiThread(
                        () =>
                        {
                            // The null-conditional call is needed because OnDestroy nulls
                            // btnAvatar, and the download can finish after the activity is gone.
                            btnAvatar?.SetImageBitmap(img);
                            webClient.Dispose();
                            webClient = null;
                            img = null;
                        }
                        );
                }
            );
        }
    }
}
