/*
 * Collects a spare-part request for one job: an acceptance number, a part name with suggestions
 * from the local database, a description, an estimated price and a camera photo. Creation reads
 * NxCode and CnCode from the Intent or saved state, then loads the company records and the part
 * suggestions. The make button runs ValidateInputs, asks for confirmation, and then runs
 * ConfirmMessage. ConfirmMessage builds the message text and calls SendSpareRequest, which stores
 * the message locally and, when online, posts it and uploads the photo. The camera path shares
 * pictureUri and spareRequestImg with validation and sending, and ClearTab resets them after each
 * send.
 */
using System;
using System.Threading.Tasks;
using Android;
using Android.App;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Util;
using FFImageLoading;
using Android.Net;
using Android.Provider;
using Android.Graphics;
using System.IO;
using Android.Support.V4.Content;
using Android.Support.V4.App;
using AppServices.Repository;
using AppServices.Model;
using AppServices.Holder;
using AppServices.Utility;
using Android.Support.V7.Widget;
using Android.Text;
using System.Collections.Generic;
using Android.Support.V7.App;

namespace AppServices.Activities
{
    /// <summary>
    /// Portrait lock stops rotation, but the activity can still be recreated. That is why
    /// OnSaveInstanceState and the savedInstanceState branch in OnCreate carry the codes and the
    /// photo URI across.
    /// </summary>
    [Activity(Label = "", Icon = "@mipmap/ic_launcher", Theme = "@style/Theme.DesignDemo", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ListSpareRequestActivity : AppCompatActivity
    {
        TextView lblTitleSpareRequest, lblNumberSpareRequest, lblWareNameSpareRequest, lblDesSpareRequest, lblEstimatPriceSpareRequest;
        EditText txtNumberSpareRequest, txtDesSpareRequest;
        /// <summary>
        /// Its numeric value is read through GetNumericValueOrDefault in ConfirmMessage, not parsed
        /// from the displayed text.
        /// </summary>
        Akamud.Numericedittext.NumericEditText txtEstimatPriceSpareRequest;
        Button btnMakeSpareRequest, btnCancelSpareRequest, btnTakePictureSpareRequest, btnClearPictureSpareRequest;
        ImageView ImgSpareRequest;
        ApiRepository api;
        DbRepository db;
        /// <summary>
        /// Supplies JobDistCodeSpareRequest, which goes into every message and is checked in
        /// ValidateInputs, and PickPicOptional, which decides whether a photo is required.
        /// </summary>
        AppSnCompanies companies;
        /// <summary>
        /// Its SnCode becomes the sender of each message. A null record makes ConfirmMessage refuse
        /// to send.
        /// </summary>
        AppSnIdsCompanies IdsCompanies;
        /// <summary>
        /// Filled only as an out argument of api.insertMessage. It holds the server's registration
        /// time, which then replaces the local timestamps.
        /// </summary>
        DateTime HostRegDateTime;
        /// <summary>
        /// MediaStore row the camera app writes the full photo into. It is saved in the bundle so a
        /// recreated activity can reload the photo.
        /// </summary>
        Android.Net.Uri pictureUri;
        /// <summary>
        /// Full-size photo used for sending. The preview is a separate resized copy. A null value
        /// means no photo, which ValidateInputs rejects unless the company makes the photo
        /// optional.
        /// </summary>
        Bitmap spareRequestImg;
        /// <summary>
        /// Both start from Intent extras and are overwritten by saved state on recreation.
        /// ConfirmMessage reassigns CnCode from the number field, and updateMessageStatus empties
        /// it after a status row is updated.
        /// </summary>
        private string NxCode = string.Empty, CnCode = string.Empty;
        public byte[] signimage;
        /// <summary>
        /// Set from the price field in ConfirmMessage and reset to 0 by ClearTab.
        /// </summary>
        double estimatedPrice;
        /// <summary>
        /// Used for the N0 price text in the message. For example, 1500000 becomes 1،500،000.
        /// </summary>
        System.Globalization.NumberFormatInfo nfi;
        AutoCompleteTextView txtWareNameSpareRequest;
        ArrayAdapter<string> adapter;
        /// <summary>
        /// Part names for NxCode from the local database. The list and its adapter are rebuilt by
        /// adapterBind after each ClearTab, so a newly stored part name shows up in the
        /// suggestions.
        /// </summary>
        List<string> wares;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.SpareRequestLayout);

            api = new ApiRepository();
            db = new DbRepository();
            companies = new AppSnCompanies();
            IdsCompanies = new AppSnIdsCompanies();

            // GetStringExtra returns null when an extra is absent. Later lookups then run with a
            // null NxCode or CnCode.
            NxCode = Intent.GetStringExtra("NxCodeToApp");
            CnCode = Intent.GetStringExtra("CnCodeToApp");
            // InvariantCulture's NumberFormat is read-only, so it is cloned before the group
            // separator can be changed.
            nfi = (System.Globalization.NumberFormatInfo)System.Globalization.CultureInfo.InvariantCulture.NumberFormat.Clone();
            nfi.NumberGroupSeparator = "،";

            Android.Support.V7.Widget.Toolbar toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);

            SetSupportActionBar(toolbar);
            this.SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.SetHomeButtonEnabled(true);

            lblTitleSpareRequest = FindViewById<TextView>(Resource.Id.lblTitleSpareRequest);
            lblNumberSpareRequest = FindViewById<TextView>(Resource.Id.lblNumberSpareRequest);
            lblWareNameSpareRequest = FindViewById<TextView>(Resource.Id.lblWareNameSpareRequest);
            lblDesSpareRequest = FindViewById<TextView>(Resource.Id.lblDesSpareRequest);
            lblEstimatPriceSpareRequest = FindViewById<TextView>(Resource.Id.lblEstimatPriceSpareRequest);
            txtNumberSpareRequest = FindViewById<EditText>(Resource.Id.txtNumberSpareRequest);
            txtWareNameSpareRequest = FindViewById<AutoCompleteTextView>(Resource.Id.txtWareNameSpareRequest);
            txtDesSpareRequest = FindViewById<EditText>(Resource.Id.txtDesSpareRequest);
            txtEstimatPriceSpareRequest = FindViewById<Akamud.Numericedittext.NumericEditText>(Resource.Id.txtEstimatPriceSpareRequest);
            btnMakeSpareRequest = FindViewById<Button>(Resource.Id.btnMakeSpareRequest);
            btnCancelSpareRequest = FindViewById<Button>(Resource.Id.btnCancelSpareRequest);
            btnTakePictureSpareRequest = FindViewById<Button>(Resource.Id.btnTakePictureSpareRequest);
            btnClearPictureSpareRequest = FindViewById<Button>(Resource.Id.btnClearPictureSpareRequest);
            ImgSpareRequest = FindViewById<ImageView>(Resource.Id.ImgSpareRequest);

            lblTitleSpareRequest.Typeface = Typeface.CreateFromAsset(Assets, "Font/IRANSANS_BOLD.TTF");
            // A ConfigHolder.FontSize of 0 means no size is configured, so every styled view falls
            // back to 15sp.
            lblTitleSpareRequest.SetTextSize(ComplexUnitType.Sp, ConfigHolder.FontSize != 0 ? ConfigHolder.FontSize : 15);
            lblNumberSpareRequest.Typeface = Typeface.CreateFromAsset(Assets, "Font/IRANSANS_BOLD.TTF");
            lblNumberSpareRequest.SetTextSize(ComplexUnitType.Sp, ConfigHolder.FontSize != 0 ? ConfigHolder.FontSize : 15);
            lblWareNameSpareRequest.Typeface = Typeface.CreateFromAsset(Assets, "Font/IRANSANS_BOLD.TTF");
            lblWareNameSpareRequest.SetTextSize(ComplexUnitType.Sp, ConfigHolder.FontSize != 0 ? ConfigHolder.FontSize : 15);
            lblDesSpareRequest.Typeface = Typeface.CreateFromAsset(Assets, "Font/IRANSANS_BOLD.TTF");
            lblDesSpareRequest.SetTextSize(ComplexUnitType.Sp, ConfigHolder.FontSize != 0 ? ConfigHolder.FontSize : 15);
            txtNumberSpareRequest.Typeface = Typeface.CreateFromAsset(Assets, "Font/IRANSANS_BOLD.TTF");
            txtNumberSpareRequest.SetTextSize(ComplexUnitType.Sp, ConfigHolder.FontSize != 0 ? ConfigHolder.FontSize : 15);
            txtWareNameSpareRequest.Typeface = Typeface.CreateFromAsset(Assets, "Font/IRANSANS_BOLD.TTF");
            txtWareNameSpareRequest.SetTextSize(ComplexUnitType.Sp, ConfigHolder.FontSize != 0 ? ConfigHolder.FontSize : 15);
            txtDesSpareRequest.Typeface = Typeface.CreateFromAsset(Assets, "Font/IRANSANS_BOLD.TTF");
            txtDesSpareRequest.SetTextSize(ComplexUnitType.Sp, ConfigHolder.FontSize != 0 ? ConfigHolder.FontSize : 15);
            lblEstimatPriceSpareRequest.Typeface = Typeface.CreateFromAsset(Assets, "Font/IRANSANS_BOLD.TTF");
            lblEstimatPriceSpareRequest.SetTextSize(ComplexUnitType.Sp, ConfigHolder.FontSize != 0 ? ConfigHolder.FontSize : 15);
            txtEstimatPriceSpareRequest.Typeface = Typeface.CreateFromAsset(Assets, "Font/IRANSANS_BOLD.TTF");
            txtEstimatPriceSpareRequest.SetTextSize(ComplexUnitType.Sp, ConfigHolder.FontSize != 0 ? ConfigHolder.FontSize : 15);
            btnMakeSpareRequest.Typeface = Typeface.CreateFromAsset(Assets, "Font/IRANSANS_BOLD.TTF");
            btnMakeSpareRequest.SetTextSize(ComplexUnitType.Sp, ConfigHolder.FontSize != 0 ? ConfigHolder.FontSize : 15);
            btnCancelSpareRequest.Typeface = Typeface.CreateFromAsset(Assets, "Font/IRANSANS_BOLD.TTF");
            btnCancelSpareRequest.SetTextSize(ComplexUnitType.Sp, ConfigHolder.FontSize != 0 ? ConfigHolder.FontSize : 15);

            // Saved values take precedence over the Intent extras read above, so a recreated
            // screen keeps the codes it had before.
            if (savedInstanceState != null)
            {
                NxCode = savedInstanceState.GetString("NxCode");
                CnCode = savedInstanceState.GetString("CnCode");

                if (savedInstanceState.GetString("pictureUri") != null)
                {
                    // The photo is reloaded from its MediaStore URI because bitmaps are not stored
                    // in the bundle.
                    pictureUri = Android.Net.Uri.Parse(savedInstanceState.GetString("pictureUri"));
                    try
                    {
                    spareRequestImg = Android.Provider.MediaStore.Images.Media.GetBitmap(ContentResolver, pictureUri);
                    // The 150x150 copy is only for the preview. spareRequestImg keeps the full
                    // bitmap, which SendSpareRequest scales down separately.
                    var bitmapTest = BitmapHelpers.resizeAndRotate(spareRequestImg, 150, 150, 90);
                    if (bitmapTest != null)
                    {
                        BitmapHelpers.RecycleBitmap(ImgSpareRequest);
                        ImgSpareRequest.SetImageBitmap(bitmapTest);
                        ImgSpareRequest.SetScaleType(ImageView.ScaleType.FitXy);
                        if (bitmapTest.IsRecycled)
                            bitmapTest.Recycle();
                        bitmapTest.Dispose();
                        bitmapTest = null;
                    }
                    else if (spareRequestImg != null)
                    {
                        // Fallback when no resized copy is produced: the full bitmap itself is
                        // shown as the preview.
                        BitmapHelpers.RecycleBitmap(ImgSpareRequest);
                        ImgSpareRequest.SetImageBitmap(spareRequestImg);
                        ImgSpareRequest.SetScaleType(ImageView.ScaleType.FitXy);
                    }
                    }
                    catch (Exception ex)
                    {

                    }
                }
            }

            // Loaded after the restore branch so the lookups use the restored NxCode. Either
            // result may be null, and ValidateInputs and ConfirmMessage each handle that.
            companies = db.GetCompanyByNxCode(NxCode);
            IdsCompanies = db.GetIdsCompanyByNxCode(NxCode);
            adapterBind(NxCode);
            txtNumberSpareRequest.FocusChange += TxtNumberSpareRequest_FocusChange;
            txtEstimatPriceSpareRequest.FocusChange += TxtEstimatPriceSpareRequest_FocusChange;
            btnMakeSpareRequest.Click += BtnMakeSpareRequest_Click;
            btnCancelSpareRequest.Click += BtnCancelSpareRequest_Click;
            btnTakePictureSpareRequest.Click += BtnTakePictureSpareRequest_Click;
            btnClearPictureSpareRequest.Click += BtnClearPictureSpareRequest_Click;

            // A CnCode from the Intent or saved state prefills the acceptance number, so the user
            // only adds the part details.
            if (!string.IsNullOrEmpty(CnCode))
            {
                txtNumberSpareRequest.Text = CnCode;
            }
        }

        /// <summary>
        /// Replaces the suggestion list for the given NxCode. When the database returns null or an
        /// empty list, no new adapter is attached and any earlier adapter stays on the field.
        /// Threshold 1 makes suggestions appear after the first typed character.
        /// </summary>
        void adapterBind(string nxCode)
        {
            wares = new List<string>();
            wares = db.GetAllAppWareByNxCode(nxCode);
            if (wares != null && wares.Count > 0)
            {
                adapter = new ArrayAdapter<string>(this, Resource.Layout.SelectDelegationItem, wares);
                txtWareNameSpareRequest.Adapter = adapter;
                txtWareNameSpareRequest.Threshold = 1;
            }
        }

        /// <summary>
        /// Runs on every focus loss, even with an empty field. The number field below skips empty
        /// text.
        /// </summary>
        void TxtEstimatPriceSpareRequest_FocusChange(object sender, Android.Views.View.FocusChangeEventArgs e)
        {
            if (!e.HasFocus)
            {
                // The display text is rewritten through persianTools.convertToPersian. The value
                // sent later comes from GetNumericValueOrDefault, not from this text.
                txtEstimatPriceSpareRequest.Text = persianTools.convertToPersian(txtEstimatPriceSpareRequest.Text);
            }
        }

        void TxtNumberSpareRequest_FocusChange(object sender, Android.Views.View.FocusChangeEventArgs e)
        {
            // Only non-empty text is converted when the field loses focus. ConfirmMessage converts
            // it back with convertFromPersian before use.
            if (!e.HasFocus && !string.IsNullOrEmpty(txtNumberSpareRequest.Text))
            {
                txtNumberSpareRequest.Text = persianTools.convertToPersian(txtNumberSpareRequest.Text);
            }
        }

        /// <summary>
        /// Three gates apply in order: the inputs must validate, the write-storage check in
        /// permissionGranted must pass, and the user must confirm in the dialog. Only the positive
        /// button reaches ConfirmMessage, and the neutral button just disposes the builder.
        /// </summary>
        void BtnMakeSpareRequest_Click(object sender, EventArgs e)
        {
            if (ValidateInputs())
            {
                if (permissionGranted.isWriteStoragePermissionGranted(this))
                {
                    Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(this, Resource.Style.AlertDialogStyle);
                    alert.SetMessage("آیا از ارسال درخواست قطعه فوق اطمینان دارید؟");
                    alert.SetPositiveButton("بله", ConfirmMessage);
                    alert.SetNeutralButton("خیر", delegate { alert.Dispose(); });
                    alert.Create().Show();
                }
            }
        }

        /// <summary>
        /// Clearing the photo makes ValidateInputs demand a new one unless PickPicOptional is set.
        /// pictureUri is kept, so a later recreation restores the last captured photo.
        /// </summary>
        void BtnClearPictureSpareRequest_Click(object sender, EventArgs e)
        {
            if (spareRequestImg != null && spareRequestImg.IsRecycled)
                spareRequestImg.Recycle();
            spareRequestImg = null;
            ImgSpareRequest.SetImageBitmap(null);
            ImgSpareRequest.SetBackgroundResource(Resource.Drawable.semiroundcorner);
        }

        void BtnCancelSpareRequest_Click(object sender, EventArgs e)
        {
            // Resets the whole form, not just the number, and then puts the cursor back on the
            // first field.
            ClearTab();
            txtNumberSpareRequest.RequestFocus();
        }

        void BtnTakePictureSpareRequest_Click(object sender, EventArgs e)
        {
            // Besides checking for a camera app, this call asks for the camera permission if it is
            // missing. It does not wait for the user's answer.
            if (IsThereAnAppToTakePictures())
            {
                try
                {
                    if (permissionGranted.isWriteStoragePermissionGranted(this))
                    {
                        var values = new ContentValues();
                        // Inserting empty ContentValues creates a new, empty image row. Its URI is
                        // handed to the camera as ExtraOutput, so the full photo is written there
                        // rather than returned in the result Intent.
                        pictureUri = ContentResolver.Insert(MediaStore.Images.Media.ExternalContentUri, values);

                        Intent intent = new Intent(MediaStore.ActionImageCapture);
                        intent.PutExtra("android.intent.extra.sizeLimit", 1 * 1024);
                        intent.PutExtra(MediaStore.ExtraOutput, pictureUri);
                        // Request code 101 must match the check in OnActivityResult, or the photo
                        // is never loaded.
                        StartActivityForResult(intent, 101);
                    }
                }
                catch (Exception ex)
                {

                }
            }
            else
            {
                // Shown only when no installed app handles the image-capture intent. A denied
                // permission alone does not lead here.
                MessageBox.showToastMessage(this, "دوربین در دسترس نمی باشد.", Color.White, Resource.Drawable.cancell, 20, ToastLength.Long, Resource.Drawable.toastblue);
            }
        }

        /// <summary>
        /// Reads the photo from pictureUri, not from the returned Intent, because the capture was
        /// told to write to that URI.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            try
            {
                // A cancelled capture leaves the current preview and spareRequestImg as they were.
                if (resultCode == Result.Canceled)
                {
                    return;
                }
                if (resultCode == Result.Ok && requestCode == 101)
                {
                    // Any exception in this block is caught by the outer handler, which leaves the
                    // form without a new photo.
                    spareRequestImg = Android.Provider.MediaStore.Images.Media.GetBitmap(ContentResolver, pictureUri);
                    var bitmapTest = BitmapHelpers.resizeAndRotate(spareRequestImg, 150, 150, 90);
                    if (bitmapTest != null)
                    {
                        BitmapHelpers.RecycleBitmap(ImgSpareRequest);
                        ImgSpareRequest.SetImageBitmap(bitmapTest);
                        ImgSpareRequest.SetScaleType(ImageView.ScaleType.FitXy);
                        if (bitmapTest.IsRecycled)
                            bitmapTest.Recycle();
                        bitmapTest.Dispose();
                        bitmapTest = null;
                    }
                    else if (spareRequestImg != null)
                    {
                        BitmapHelpers.RecycleBitmap(ImgSpareRequest);
                        ImgSpareRequest.SetImageBitmap(spareRequestImg);
                        ImgSpareRequest.SetScaleType(ImageView.ScaleType.FitXy);
                    }
                    else
                    {
                        // Reached when neither the full bitmap nor a preview copy could be
                        // produced, so the user sees that no photo is recorded.
                        MessageBox.showToastMessage(this, "عکسی از محصول ثبت نگردیده است.", Color.White, Resource.Drawable.cancell, 20, ToastLength.Long, Resource.Drawable.toastblue);
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Builds one message text and hands it to SendSpareRequest. Example: number 1234 and job
        /// code J1 give "P1234-J1-", followed by optional part, price and description lines. Each
        /// optional line is added only when its field's text is non-empty, and the converted value
        /// is appended.
        /// </summary>
        void ConfirmMessage(object sender, DialogClickEventArgs e)
        {
            try
            {
                string spareRequestMsg = string.Empty;
                string wareName = string.Empty, m = string.Empty;
                // Assigning the field, not a local, makes the converted number available to
                // updateMessageStatus and to the success toasts inside SendSpareRequest.
                CnCode = persianTools.convertFromPersian(txtNumberSpareRequest.Text);
                // The price line uses this parsed value with nfi and N0. For example, 2500000
                // becomes 2،500،000 followed by the currency word.
                estimatedPrice = txtEstimatPriceSpareRequest.GetNumericValueOrDefault();
                wareName = persianTools.convertFromPersian(txtWareNameSpareRequest.Text);
                m = persianTools.convertFromPersian(txtDesSpareRequest.Text);
                spareRequestMsg = "P" + CnCode + "-" + companies.JobDistCodeSpareRequest + "-" + (string.IsNullOrEmpty(txtWareNameSpareRequest.Text) ? "" : " \n نام قطعه :" + wareName) + (string.IsNullOrEmpty(txtEstimatPriceSpareRequest.Text) ? "" : " \n مبلغ تخمینی : " + estimatedPrice.ToString("N0", nfi) + " ریال ") + (string.IsNullOrEmpty(txtDesSpareRequest.Text) ? "" : " \n توضیحات :" + m);

                // SendSpareRequest reads IdsCompanies.SnCode as the sender, so a missing record
                // stops the send here and the user gets a toast instead.
                if (IdsCompanies != null)
                {
                    // The background task only posts back to the UI thread. The progress dialog,
                    // the one-second wait, the database writes and SendSpareRequest all run on the UI
                    // thread, between awaits.
                    System.Threading.Tasks.Task.Run(() =>
                    {
                        RunOnUiThread(async () =>
                        {
                            // The using block disposes the dialog after Dismiss, once the send and
                            // the form reset have run.
                            using (var progress = new ProgressDialog(this))
                            {
                                progress.Indeterminate = true;
                                progress.SetProgressStyle(ProgressDialogStyle.Spinner);
                                progress.SetMessage("لطفا چند لحظه صبر نمایید...");
                                progress.SetCancelable(false);
                                progress.Show();

                                // The sleep runs on a pool thread, so the UI thread stays free to
                                // draw the spinner during the one-second pause.
                                await Task.Run(() => { System.Threading.Thread.Sleep(1000); return true; });


                                AppWare ware = new AppWare();

                                // A typed part name is added to the local list only if no row with
                                // the trimmed name exists for this NxCode. Repeated sends
                                // therefore create no duplicate suggestions.
                                if (!string.IsNullOrEmpty(wareName) && db.GetAppWareBySpName(wareName.Trim(), NxCode) == null)
                                {
                                    ware.NxCode = NxCode;
                                    ware.SpName = wareName.Trim();
                                    db.InsertAppWare(ware);
                                }

                                // The returned server code is not used here. Success or failure is
                                // reported to the user from inside SendSpareRequest.
                                SendSpareRequest(spareRequestMsg, spareRequestImg);

                                // The form is cleared before the upload started inside SendSpareRequest
                                // finishes. That upload works from its own copy of the message,
                                // not from the form fields.
                                ClearTab();

                                progress.Dismiss();
                            }
                        });
                    });


                }
                else
                {
                    MessageBox.showToastMessage(this, "امکان ارسال درخواست قطعه وجود ندارد ،لطفا بعد از خروج مجددا اقدام نمایید.", Color.White, Resource.Drawable.cancell, 13, ToastLength.Long, Resource.Drawable.toastblue);
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Builds the message row and takes one of three paths. Offline, or with an empty reply
        /// from insertMessage, the row is stored locally as failed. On success, the server's code
        /// and time replace the local values, the row is stored, and the photo upload starts
        /// without being awaited. Returns the server code, or an empty string when the server did
        /// not accept the message.
        /// </summary>
        string SendSpareRequest(string spareRequestMsg, Bitmap picture)
        {
            string spareRequestMxCode = string.Empty;
            AppSnMessages spareRequestMessage = new AppSnMessages();
            spareRequestMessage.MxCode = "MX";
            spareRequestMessage.FromCode = IdsCompanies.SnCode;
            spareRequestMessage.MessageBody = spareRequestMsg;
            // These local timestamps are used only when the message is stored without server
            // acceptance. On success they are replaced with HostRegDateTime.
            spareRequestMessage.M_RegDate = spareRequestMessage.M_HostRegDate = spareRequestMessage.HostRegDateTime = DateTime.Now;
            spareRequestMessage.S_HostRegDate = spareRequestMessage.S_RegDate = ConvertDate.ShamsiDate();
            spareRequestMessage.HostRegTime = spareRequestMessage.RegTime = DateTime.Now.ToString("HH:mm:ss");
            // TrimEnd removes trailing padding from NxCode. The trimmed value also names the
            // server folder in the stored picture URL.
            spareRequestMessage.ToCode = NxCode.TrimEnd();
            // The scaled picture stays in the local row until an upload succeeds. After that it is
            // cleared and replaced by PictureMsgUrl.
            spareRequestMessage.PictureMsg = BitmapHelpers.scaleDown(picture, 1024, 90, true);
            spareRequestMessage.Observed = true;
            spareRequestMessage.Failed = false;

            if (api.IsOnline())
            {
                // A non-empty return counts as acceptance. Only then are spareRequestMxCode and
                // HostRegDateTime meaningful.
                if (!string.IsNullOrEmpty(api.insertMessage(spareRequestMessage, out spareRequestMxCode, out HostRegDateTime)))
                {
                    bool execution = true;
                    spareRequestMessage.MxCode = spareRequestMxCode;
                    spareRequestMessage.M_RegDate = spareRequestMessage.M_HostRegDate = spareRequestMessage.HostRegDateTime = HostRegDateTime;
                    spareRequestMessage.S_HostRegDate = spareRequestMessage.S_RegDate = ConvertDate.ShamsiDate(HostRegDateTime);
                    spareRequestMessage.HostRegTime = spareRequestMessage.RegTime = HostRegDateTime.ToString("HH:mm:ss");
                    spareRequestMessage.Observed = true;
                    spareRequestMessage.Failed = false;
                    // The local row is written before the upload starts, so the upload callbacks
                    // can find it by the server code.
                    db.InsertMessages(spareRequestMessage);

                    // SendSpareRequest returns as soon as this is queued. The upload result
                    // arrives later on the UI thread and only changes the stored row and shows a
                    // toast.
                    System.Threading.Tasks.Task.Run(() =>
                    {
                        RunOnUiThread(async () =>
                        {
                            execution = await api.UploadBitmapAsync(spareRequestMessage.PictureMsg, spareRequestMxCode + ".jpg", spareRequestMxCode, NxCode);
                            if (execution)
                            {
                                AppSnMessages storedMessage = new AppSnMessages();
                                storedMessage = db.GetMessagesByMxCode(spareRequestMxCode);
                                // On success the stored bytes are dropped and a server path is
                                // recorded instead. For example, ToCode N7 and code M55 give
                                // /UploadedFiles/N7/M55.jpg.
                                if (storedMessage != null && storedMessage.PictureMsg != null)
                                {
                                    storedMessage.PictureMsg = null;
                                    storedMessage.PictureMsgUrl = "/UploadedFiles/" + storedMessage.ToCode + "/" + spareRequestMxCode + ".jpg";
                                }

                                db.UpdateMessages(storedMessage);
                                // Runs after the row is updated, so the status row is changed only
                                // once the photo is on the server.
                                updateMessageStatus(CnCode);
                                MessageBox.showToastMessage(this, "درخواست قطعه صادر " + CnCode + " گردید.", Color.White, Resource.Drawable.ok, 20, ToastLength.Long, Resource.Drawable.toastgreen);
                            }
                            else
                            {
                                // If the upload fails, the server-side message is deleted. The
                                // local row keeps its picture and is marked as not delivered.
                                execution = await api.DeleteMessageAsync(spareRequestMxCode);
                                AppSnMessages failedMg = db.GetMessagesByMxCode(spareRequestMxCode);
                                // The local row is marked as failed only when the server confirms
                                // the delete. Otherwise it keeps Observed true and Failed false.
                                if (execution && failedMg != null)
                                {
                                    failedMg.Observed = false;
                                    failedMg.Failed = true;
                                    db.UpdateMessages(failedMg);
                                }
                            }
                        });
                    });
                }
                else
                {
                    // The server did not accept the message. It is kept locally as not delivered,
                    // and the user still gets the same issued toast.
                    spareRequestMessage.Observed = false;
                    spareRequestMessage.Failed = true;
                    db.InsertMessages(spareRequestMessage);
                    updateMessageStatus(CnCode);
                    MessageBox.showToastMessage(this, "درخواست قطعه صادر " + CnCode + " گردید.", Color.White, Resource.Drawable.ok, 20, ToastLength.Long, Resource.Drawable.toastgreen);
                }
            }
            else
            {
                //no online
                spareRequestMessage.Observed = false;
                spareRequestMessage.Failed = true;
                db.InsertMessages(spareRequestMessage);
                updateMessageStatus(CnCode);
                MessageBox.showToastMessage(this, "درخواست قطعه صادر " + CnCode + " گردید.", Color.White, Resource.Drawable.ok, 20, ToastLength.Long, Resource.Drawable.toastgreen);
            }
            // The value is empty unless insertMessage accepted the message. ConfirmMessage does
            // not read it.
            return spareRequestMxCode;
        }

        /// <summary>
        /// Looks up the status row by the CnCode and NxCode fields. Only a row with a non-empty
        /// CnCode is changed: a missing NxCode is filled, and MessageStatus takes
        /// ConfigHolder.JobDistName. After saving, JobDistName and the CnCode field are emptied, so
        /// a second call finds nothing to update until CnCode is set again.
        /// </summary>
        void updateMessageStatus(string cnCode)
        {
            AppSnMessagesStatus currentMessageStatus = new AppSnMessagesStatus();
            currentMessageStatus = db.GetMessagesStatusByCnCode(CnCode, NxCode);
            if (!string.IsNullOrEmpty(CnCode))
            {
                if (currentMessageStatus != null && !string.IsNullOrEmpty(currentMessageStatus.CnCode))
                {
                    if (string.IsNullOrEmpty(currentMessageStatus.NxCode))
                    {
                        currentMessageStatus.NxCode = NxCode;
                    }
                    currentMessageStatus.MessageStatus = ConfigHolder.JobDistName;
                    db.UpdateMessagesStatus(currentMessageStatus);
                    ConfigHolder.JobDistName = "";
                    CnCode = string.Empty;
                }
            }
        }

        /// <summary>
        /// Checks run in a fixed order, and each one is skipped once valid is false. Only the first
        /// problem gets a toast and focus. A null companies record skips the job-code check but
        /// makes the photo mandatory.
        /// </summary>
        private bool ValidateInputs()
        {
            bool valid = true;

            if (valid && companies != null && string.IsNullOrEmpty(companies.JobDistCodeSpareRequest))
            {
                MessageBox.showToastMessage(this, "کد پاسخ صدور درخواست قطعه تعیین نگردیده است امکان صدور درخواست قطعه وجود ندارد.", Color.White, Resource.Drawable.cancell, 20, ToastLength.Long, Resource.Drawable.toastblue);
                valid = false;
            }

            if (valid && string.IsNullOrEmpty(txtNumberSpareRequest.Text))
            {
                MessageBox.showToastMessage(this, "شماره پذیرش را وارد نمایید.", Color.White, Resource.Drawable.cancell, 20, ToastLength.Long, Resource.Drawable.toastblue);
                txtNumberSpareRequest.SetError("شماره پذیرش را وارد نمایید.", null);
                txtNumberSpareRequest.Enabled = true;
                txtNumberSpareRequest.RequestFocus();
                valid = false;
            }

            if (valid && string.IsNullOrEmpty(txtWareNameSpareRequest.Text))
            {
                MessageBox.showToastMessage(this, "نام قطعه را وارد نمایید.", Color.White, Resource.Drawable.cancell, 20, ToastLength.Long, Resource.Drawable.toastblue);
                txtWareNameSpareRequest.SetError("نام قطعه را وارد نمایید.", null);
                txtWareNameSpareRequest.Enabled = true;
                txtWareNameSpareRequest.RequestFocus();
                valid = false;
            }

            if (valid && (companies == null || !companies.PickPicOptional) && spareRequestImg == null)
            {
                MessageBox.showToastMessage(this, "عکس از قطعه ثبت نشده است.", Color.White, Resource.Drawable.cancell, 20, ToastLength.Long, Resource.Drawable.toastblue);
                valid = false;
            }

            return valid;
        }

        /// <summary>
        /// Resets the form after a send or a cancel. It also rebinds the suggestions so a part name
        /// stored by ConfirmMessage appears. The CnCode field and pictureUri are not reset here.
        /// </summary>
        void ClearTab()
        {
            estimatedPrice = 0;
            txtNumberSpareRequest.Text = "";
            txtWareNameSpareRequest.Text = "";
            txtDesSpareRequest.Text = "";
            txtEstimatPriceSpareRequest.Text = "";
            ImgSpareRequest.SetImageBitmap(null);
            ImgSpareRequest.SetBackgroundResource(Resource.Drawable.semiroundcorner);
            signimage = null;
            if (spareRequestImg != null && spareRequestImg.IsRecycled)
                spareRequestImg.Recycle();
            spareRequestImg = null;
            adapterBind(NxCode);
        }

        /// <summary>
        /// Builds a tag string from its arguments. For example, 5 and 2 give android:switcher:5:2.
        /// </summary>
        private static string makeFragmentName(int viewPagerId, int index)
        {
            return "android:switcher:" + viewPagerId + ":" + index;
        }

        /// <summary>
        /// Requests the camera permission if it is missing, without waiting for the result. The
        /// return value depends only on whether any activity matches the capture intent with
        /// MatchDefaultOnly.
        /// </summary>
        bool IsThereAnAppToTakePictures()
        {
            //check permission
            if (ContextCompat.CheckSelfPermission(this, Manifest.Permission.Camera) != Permission.Granted)
            {
                ActivityCompat.RequestPermissions(this, new String[] { Manifest.Permission.Camera }, 0);
            }
            Intent intent = new Intent(MediaStore.ActionImageCapture);
            IList<ResolveInfo> availableActivities =
                PackageManager.QueryIntentActivities(intent, PackageInfoFlags.MatchDefaultOnly);
            return availableActivities != null && availableActivities.Count > 0;
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            int id = item.ItemId;

            switch (id)
            {
                // The up button goes to MainMenuActivity with the sender and NxCode extras. This
                // activity is then finished rather than left on the back stack.
                case Android.Resource.Id.Home:
                    {
                        Intent MainMenu = new Intent(this, typeof(MainMenuActivity));
                        MainMenu.PutExtra("SnCodeToApp", IdsCompanies != null ? IdsCompanies.SnCode : string.Empty);
                        MainMenu.PutExtra("NxCodeToApp", NxCode);
                        StartActivity(MainMenu);
                        this.Finish();
                        break;
                    }

                case Resource.Id.item_message_Setting:
                    {
                        break;
                    }
            }
            // Every item, including the two handled above, also goes to the base implementation.
            return base.OnOptionsItemSelected(item);
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            outState.PutString("NxCode", NxCode);
            outState.PutString("CnCode", CnCode);
            // pictureUri is saved only after a capture has started. OnCreate reloads the photo
            // only when this key is present.
            if (pictureUri != null)
            {
                outState.PutString("pictureUri", pictureUri.ToString());
            }
            base.OnSaveInstanceState(outState);
        }


        /// <summary>
        /// Mirrors the up button: it starts MainMenuActivity with the same extras and finishes, so
        /// back does not return to an earlier screen.
        /// </summary>
        public override void OnBackPressed()
        {
            Intent MainMenu = new Intent(this, typeof(MainMenuActivity));
            MainMenu.PutExtra("SnCodeToApp", IdsCompanies != null ? IdsCompanies.SnCode : string.Empty);
            MainMenu.PutExtra("NxCodeToApp", NxCode);
            StartActivity(MainMenu);
            this.Finish();
            base.OnBackPressed();
        }

        /// <summary>
        /// Unsubscribes every handler added in OnCreate, drops the view and data references, and
        /// disposes the full photo. It then forces a managed and a Java garbage collection.
        /// Exceptions are swallowed, so a failure part way skips the remaining steps.
        /// </summary>
        protected override void OnDestroy()
        {
            try
            {
                txtNumberSpareRequest.FocusChange -= TxtNumberSpareRequest_FocusChange;
                txtEstimatPriceSpareRequest.FocusChange -= TxtEstimatPriceSpareRequest_FocusChange;
                btnMakeSpareRequest.Click -= BtnMakeSpareRequest_Click;
                btnCancelSpareRequest.Click -= BtnCancelSpareRequest_Click;
                btnTakePictureSpareRequest.Click -= BtnTakePictureSpareRequest_Click;
                btnClearPictureSpareRequest.Click -= BtnClearPictureSpareRequest_Click;

                lblTitleSpareRequest = lblNumberSpareRequest = lblWareNameSpareRequest = lblDesSpareRequest = lblEstimatPriceSpareRequest = null;
                txtNumberSpareRequest = txtWareNameSpareRequest = null; txtDesSpareRequest = null; txtEstimatPriceSpareRequest = null;
                btnMakeSpareRequest = btnCancelSpareRequest = btnTakePictureSpareRequest = btnClearPictureSpareRequest = null;

                if (ImgSpareRequest != null)
                {
                    // The preview bitmap is handled through BitmapHelpers.RecycleBitmap before the
                    // view is detached.
                    BitmapHelpers.RecycleBitmap(ImgSpareRequest);
                    ImgSpareRequest.SetImageBitmap(null);
                    ImgSpareRequest = null;
                }


                api = null;
                db = null;
                companies = null;
                IdsCompanies = null;
                NxCode = CnCode = null;
                pictureUri = null;

                if (spareRequestImg != null)
                {
                    spareRequestImg.Dispose();
                    spareRequestImg = null;
                }

                signimage = null;

                base.OnDestroy();
                Dispose();
                System.GC.Collect();
                System.GC.WaitForPendingFinalizers();
                Java.Lang.JavaSystem.Gc();
            }
            catch (Exception ex)
            {

            }
        }

    }
}
