/*
 * Shows one message picture at full width and lets the user save it as a PNG. OnCreateView reads
 * MxCode and PictureMsgUrl from Arguments and loads ApiRepository.PictureUrl plus PictureMsgUrl
 * into the image view. The save button writes the currently shown bitmap to the download folder,
 * named after MxCode, and closes; cancel just closes. Disposal dismisses the fragment under the
 * tag DialogShowImage, and OnDestroy releases the bitmap and views before forcing collections.
 */
using System;
using System.IO;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using AppServices.Repository;

using FFImageLoading;
using AppServices.Utility;
using Android.Graphics.Drawables;
using Android.Support.Design.Widget;
using AppServices.Holder;

namespace AppServices.Dialog
{
    public class DialogShowImage : DialogFragment
    {
        FFImageLoading.Views.ImageViewAsync imgShowImage;
        FloatingActionButton btnSaveShowImage;
        FloatingActionButton btnCancelShowImage;
        View view;
        /// <summary>
        /// MxCode becomes the saved file name; PictureMsgUrl is appended to the server picture base
        /// URL.
        /// </summary>
        string MxCode = string.Empty;
        string PictureMsgUrl = string.Empty;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            Dialog.Window.RequestFeature(WindowFeatures.NoTitle);
            Dialog.SetCanceledOnTouchOutside(true);
            view = inflater.Inflate(Resource.Layout.DialogShowImage, container, false);

            try
            {
                var mBundle = Arguments;
                if (mBundle != null)
                {
                    MxCode = mBundle.GetString("MxCode");
                    PictureMsgUrl = mBundle.GetString("PictureMsgUrl");
                }
                imgShowImage = view.FindViewById<FFImageLoading.Views.ImageViewAsync>(Resource.Id.imgShowImage);
                btnSaveShowImage = view.FindViewById<FloatingActionButton>(Resource.Id.btnSaveShowImage);
                btnCancelShowImage = view.FindViewById<FloatingActionButton>(Resource.Id.btnCancelShowImage);

                // Makes up to 3 retries 200 ms apart and downsamples the image to the screen's
                // pixel size; the same placeholder asset shows while loading and after a failure.
                ImageService.Instance.LoadUrl(ApiRepository.PictureUrl + PictureMsgUrl)
                    .Retry(3, 200)
                    .DownSample(Resources.DisplayMetrics.WidthPixels , Resources.DisplayMetrics.HeightPixels)
                    .LoadingPlaceholder(ConfigHolder.LoadingPlaceholderPath)
                    .ErrorPlaceholder(ConfigHolder.LoadingPlaceholderPath)
                    .Into(imgShowImage);
                
                btnCancelShowImage.Click += BtnCancelShowImage_Click;
                btnSaveShowImage.Click += BtnSaveShowImage_Click;
            }
            catch (Exception ex)
            {
                Toast.MakeText(view.Context, "Error code : SOR-D106" + ex.Message, ToastLength.Long).Show();
            }
            return view;
        }

        private void BtnSaveShowImage_Click(object sender, EventArgs e)
        {

            // Reads whatever drawable the view holds at click time, so a BitmapDrawable must be
            // present for the cast to succeed.
            var bitmap = ((BitmapDrawable)imgShowImage.Drawable).Bitmap;

            SaveImageToSd(bitmap);

            // Closes even when nothing was written, since SaveImageToSd reports no outcome.
            Dismiss();
        }

        private void SaveImageToSd(Bitmap bitmap)
        {
            // Any failure, such as a missing folder or denied storage access, is swallowed and
            // nothing is reported to the user.
            try
            {
                if (bitmap != null)
                {
                    // With MxCode "M7" the file is <external storage>/download/M7.png;
                    // FileMode.Create replaces an existing file of that name.
                    var fileName = MxCode + ".png";

                    var dir = Android.OS.Environment.ExternalStorageDirectory + "/download/";
                    var filePath = System.IO.Path.Combine(dir, fileName);

                    var stream = new FileStream(filePath, FileMode.Create);
                    // PNG is lossless, so the quality value 100 does not change the output.
                    bitmap.Compress(Bitmap.CompressFormat.Png, 100, stream);

                    stream.Close();
                }
            }
            catch (Exception) { }
        }

        private void BtnCancelShowImage_Click(object sender, EventArgs e)
        {
            Dismiss();
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                base.Dispose(disposing);
                if (disposing)
                {
                    // Looks up the instance shown under the DialogShowImage tag and dismisses it;
                    // under a different tag, nothing is dismissed.
                    DialogShowImage fragment = (DialogShowImage)FragmentManager.FindFragmentByTag("DialogShowImage");
                    if (fragment != null)
                        fragment.Dismiss();
                }
            }
            catch (Exception ex)
            {
                if (view != null)
                    Toast.MakeText(view.Context, "Error code : SOR-D107" + ex.Message, ToastLength.Long).Show();
            }
        }

        public override void OnResume()
        {
            Dialog.Window.SetLayout(WindowManagerLayoutParams.MatchParent, WindowManagerLayoutParams.WrapContent);
            base.OnResume();
            GC.Collect();
            GC.WaitForPendingFinalizers();
            Java.Lang.JavaSystem.Gc();
        }

        public override void OnDismiss(IDialogInterface dialog)
        {
            base.OnDismiss(dialog);
        }

        public override void OnDetach()
        {
            base.OnDetach();
            // Routes through the Dispose(bool) override, so detaching also runs the tagged
            // dismiss.
            base.Dispose();
        }

        public override void OnDestroy()
        {
            try
            {
                btnCancelShowImage.Click -= BtnCancelShowImage_Click;
                btnSaveShowImage.Click -= BtnSaveShowImage_Click;
                btnSaveShowImage = btnCancelShowImage = null;
                // The image is cleared after RecycleBitmap, so the view stops holding the bitmap
                // before its reference is dropped.
                if (imgShowImage != null)
                {
                    imgShowImage.RecycleBitmap();
                    imgShowImage.SetImageBitmap(null);
                    imgShowImage = null;
                }
                view = null;
                base.OnDestroy();
            }
            catch { }
            GC.Collect();
            GC.WaitForPendingFinalizers();
            Java.Lang.JavaSystem.Gc();
        }
    }
}
