/*
 * Shows the PDF at ViewModel.FilePath one page at a time through Android's PdfRenderer, drawing
 * each page into a bitmap in a ZoomImageView with previous, next and open-externally buttons.
 * OnStart probes the file with iTextSharp; a password-protected file leads to a password dialog
 * and a temporary copy written with that password, which is rendered instead. OnStop deletes the
 * copy and releases renderer, descriptor and bitmap, so the document is reopened on every start.
 * Failures show an error dialog and navigate back.
 */
using System;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Pdf;

using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;

using Express.Droid.CustomControls;
using Express.Droid.Fragments;
using Express.Droid.Helpers;
using Express.Droid.Presenters;
using Express.Interfaces.Dialog;
using Express.Resources;
using Express.Services.Dialog.Parameters;
using Express.ViewModels;
using iTextSharp.text.pdf;
using Java.IO;

using MvvmCross;

using File = Java.IO.File;
using Thread = Java.Lang.Thread;

namespace Express.Droid.Views
{
  [Register("express.droid.views.PdfFragment")]
  [ExpressMvxFragment(typeof(TabBarViewModel))]
  public class PdfFragment : BaseFragment<PdfViewModel>
  {
    /// <summary>
    /// Resolved from the IoC container when the fragment is constructed, so the service must be
    /// registered before then.
    /// </summary>
    private readonly IProcessHUDService HudService = Mvx.IoCProvider.Resolve<IProcessHUDService>();

    private ParcelFileDescriptor _fileDescriptor;
    private PdfRenderer _pdfRenderer;
    private PdfRenderer.Page _currentPage;
    private ZoomImageView _imageView;
    private ImageButton _buttonPrevious;
    private ImageButton _buttonNext;
    private ImageButton _buttonOpen;
    private LinearLayout _buttonsLayout;
    /// <summary>
    /// Bitmap currently on screen; ShowPage replaces it and OnStop recycles it.
    /// </summary>
    private Bitmap _bitmapForPDFImage = null;

    /// <summary>
    /// Temporary copy for password-protected files, deleted in OnStop.
    /// </summary>
    private Java.IO.File _decodedFileToRender;
    private static string STATE_CURRENT_PAGE_INDEX = "current_page_index";
    private int _pageIndex;

    protected override int FragmentId => Resource.Layout.fragment_pdf;

    public override void OnViewCreated(View view, Bundle savedInstanceState)
    {
      base.OnViewCreated(view, savedInstanceState);

      _imageView = view.FindViewById<ZoomImageView>(Resource.Id.image);
      _buttonPrevious = view.FindViewById<ImageButton>(Resource.Id.previous);
      _buttonNext = view.FindViewById<ImageButton>(Resource.Id.next);
      _buttonOpen = view.FindViewById<ImageButton>(Resource.Id.open);
      _buttonsLayout = view.FindViewById<LinearLayout>(Resource.Id.buttonsLayout);

      _buttonPrevious.Click += OpenPreviousPage;
      _buttonNext.Click += OpenNextPage;
      _buttonOpen.Click += OpenPdf;

      _pageIndex = 0;

      // Restores the page reached before recreation; OpenRenderer later shows _pageIndex.
      if (savedInstanceState != null)
      {
        _pageIndex = savedInstanceState.GetInt(STATE_CURRENT_PAGE_INDEX, 0);
      }
    }

    private void SetButtonsVisible()
    {
      _buttonsLayout.Visibility = ViewStates.Visible;
    }

    // Go to the next page
    private void OpenNextPage(object sender, EventArgs e)
    {
      // UpdateUi disables this button on the last page, and ShowPage ignores any index at or past
      // PageCount.
      ShowPage(++_pageIndex);
    }

    // Go to the previous page
    private void OpenPreviousPage(object sender, EventArgs e)
    {
      ShowPage(--_pageIndex);
    }

    public override void OnStart()
    {
      base.OnStart();

      CheckIfPdfFileCanByOpen();
    }

    /// <summary>
    /// Reads the source with the password, copies it through a PdfStamper into the path from
    /// CreateDecodedDummyFile and renders that copy. A wrong password re-runs the check with the
    /// WrongPass message so the dialog asks again; I/O errors are ignored, and a missing source
    /// file does nothing.
    /// </summary>
    public void DecodePdfFile(File file, string password)
    {
      // Decode Pdf file and display it
      if (file.Exists())
      {
        new Thread(new Java.Lang.Runnable(() =>
        {
          try
          {
            string path = CreateDecodedDummyFile(file.Path);

            //convert the password
            var encodedPassword = System.Text.Encoding.UTF8.GetBytes(password);
            //Select and read the source pdf file.
            PdfReader pdfReader = new PdfReader(file.AbsolutePath, encodedPassword);

            //Select output path and file name
            System.IO.FileStream outputStream = new System.IO.FileStream(path, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite, System.IO.FileShare.None);

            PdfStamper pdfStamper = new PdfStamper(pdfReader, outputStream);

            // The stamper is closed before the reader and stream it uses, and the copy is opened
            // for rendering only after all three are closed.
            pdfStamper.Close();
            pdfReader.Close();
            outputStream.Close();

            OpenRenderer(_decodedFileToRender);
          }
          catch (BadPasswordException)
          {
            CheckIfPdfFileCanByOpen(General.WrongPass);
          }
          catch (IOException)
          {

          }
        })).Run();
      }
    }

    private string CreateDecodedDummyFile(string path)
    {
      // The full source path, not its folder, is the prefix: /a/doc.pdf with title Contract gives
      // /a/doc.pdfdummy_Contract.pdf.
      var dirDecoded = path + "dummy_" + ViewModel.Title + ".pdf";
      _decodedFileToRender = new File(dirDecoded);

      if (_decodedFileToRender.Exists())
      {
        // FileMode.OpenOrCreate does not truncate, so an older copy is deleted first to keep its
        // bytes out of the new output.
        _decodedFileToRender.Delete();
      }

      return dirDecoded;
    }

    public override void OnStop()
    {
      try
      {
        // Temporary copy goes first, then the renderer, then the bitmap; an IOException is only
        // logged.
        if (_decodedFileToRender != null && _decodedFileToRender.Exists())
        {
          _decodedFileToRender.Delete();
        }

        CloseRenderer();

        if (_bitmapForPDFImage != null)
        {
          _bitmapForPDFImage.Recycle();
          _bitmapForPDFImage = null;
        }
      }
      catch (IOException e)
      {
        Log.Debug("error_onStop", "Couold not clean - up temp pdf file: " + e);
      }

      base.OnStop();
    }

    public override void OnDestroy()
    {
      base.OnDestroy();

      CleanViewsOnFragment();
    }

    public override void OnSaveInstanceState(Bundle outState)
    {
      base.OnSaveInstanceState(outState);

      outState.PutInt(STATE_CURRENT_PAGE_INDEX, _pageIndex);
    }

    // Open renderer to draw pdf into image
    private async Task OpenRenderer(File file)
    {
      try
      {
        if (!file.Exists())
        {
          await ErrorDialogAndFinishFragment(General.ErrorFile);
          return;
        }

        _fileDescriptor = ParcelFileDescriptor.Open(file, ParcelFileMode.ReadOnly);
        if (_fileDescriptor != null)
        {
          try
          {
            _pdfRenderer = new PdfRenderer(_fileDescriptor);
            PreparePdfRendererView();
            ShowPage(_pageIndex);
          }
          catch (Java.Lang.Exception)
          {
            // If the renderer cannot be created or the first page fails, whatever was already
            // opened is released before the error dialog.
            CloseRenderer();
            await ErrorDialogAndFinishFragment(General.ErrorFile);
          }
        }
      }
      catch (IOException)
      {
        await ErrorDialogAndFinishFragment(General.ErrorFile);
      }
    }

    private async Task CheckIfPdfFileCanByOpen(string description = null)
    {
      var file = new File(ViewModel.FilePath);
      try
      {
        // Opening without a password is a probe: a BadPasswordException leads to the password
        // dialog, otherwise the reader is closed and the original file is rendered.
        var pdfReader = new PdfReader(ViewModel.FilePath);
        pdfReader.Close();

        await OpenRenderer(file);
      }
      catch (IOException e)
      {
        Log.Debug("error_CheckIfPdfFileCanByOpenp", "Couold not open pdf file: " + e);
        await ErrorDialogAndFinishFragment(General.ErrorFile);
      }
      catch (BadPasswordException e)
      {
        Log.Debug("error_CheckIfPdfFileCanByOpen", "wrong password: " + e);

        var passwordDialogParameters = new AsyncPasswordDialogParameters(General.AskForPassword, description, SoftKeyboardType.Qwerty);
        var password = await HudService.ShowDialogAsync(passwordDialogParameters);
        // A null password leaves the screen through OnBack instead of decoding.
        if (password != null)
        {
          DecodePdfFile(file, password);
        }
        else
        {
          OnBack();
        }
      }
      catch
      {
        await ErrorDialogAndFinishFragment(General.ErrorFile);
      }
    }

    private async Task ErrorDialogAndFinishFragment(string title)
    {
      var builder = new AsyncErrorDialogParametersBuilder().AddTitle(title);
      // OnBack runs only after the dialog task completes.
      await HudService.ShowDialogAsync(builder.Build(), "");
      OnBack();
    }

    private void PreparePdfRendererView()
    {
      SetButtonsVisible();

      // Navigation buttons are shown for documents with more than one page and removed from layout
      // for single-page ones.
      if (_pdfRenderer.PageCount > 1)
      {
        _buttonNext.Visibility = Android.Views.ViewStates.Visible;
        _buttonPrevious.Visibility = Android.Views.ViewStates.Visible;
      }
      else
      {
        _buttonNext.Visibility = Android.Views.ViewStates.Gone;
        _buttonPrevious.Visibility = Android.Views.ViewStates.Gone;
      }
    }

    private void CloseRenderer()
    {
      try
      {
        // Page, renderer and descriptor are closed in that order and each field is nulled, so
        // repeated calls do nothing; Java exceptions while closing are swallowed.
        if (_currentPage != null)
        {
          _currentPage.Close();
          _currentPage.Dispose();
          _currentPage = null;
        }

        if (_pdfRenderer != null)
        {
          _pdfRenderer.Close();
          _pdfRenderer.Dispose();
          _pdfRenderer = null;
        }
        if (_fileDescriptor != null)
        {
          _fileDescriptor.Close();
          _fileDescriptor.Dispose();
          _fileDescriptor = null;
        }
      }
      catch (Java.Lang.Exception)
      {

      }
    }

    private void CleanViewsOnFragment()
    {
      CleanImageView(_imageView);
      CleanImageView(_buttonPrevious);
      CleanImageView(_buttonNext);
      CleanImageView(_buttonOpen);

      var parent = (ViewGroup)_buttonsLayout.Parent;
      parent.RemoveView(_buttonsLayout);
    }

    private void CleanImageView(ImageView view)
    {
      if (view != null)
      {
        ViewGroup parent = (ViewGroup)view.Parent;
        parent.RemoveView(view);
        view.SetImageBitmap(null);
        view.Dispose();
        view = null;
      }
    }

    private void ShowPage(int index)
    {
      // An index at or past the page count returns without changing the display.
      if (_pdfRenderer.PageCount <= index)
      {
        return;
      }

      // PdfRenderer allows one open page at a time, so this page is closed at the end of the
      // method before another can be opened.
      _currentPage = _pdfRenderer.OpenPage(index);

      var previousBitmap = _bitmapForPDFImage;
      // PageHeight reads _currentPage, so the page must be open before the bitmap is sized.
      _bitmapForPDFImage = Bitmap.CreateBitmap(BitmapWidth, PageHeight, Bitmap.Config.Argb8888);
      _currentPage.Render(_bitmapForPDFImage, null, null, PdfRenderMode.ForDisplay);

      _imageView.SetImageBitmap(_bitmapForPDFImage);
      // The old bitmap is recycled only after the view holds the new one, so the view never draws
      // a recycled bitmap.
      previousBitmap?.Recycle();
      _imageView.SetForegroundGravity(GravityFlags.Top);

      // UpdateUi reads _currentPage.Index, so it must run before the page is closed below.
      UpdateUi();

      if (_currentPage != null)
      {
        _currentPage.Close();
        _currentPage.Dispose();
        _currentPage = null;
      }
    }

    private int PageHeight
    {
      get
      {
        // Keeps the page's aspect ratio: a 2160-pixel width and a 612 by 792 page give 2160 * 792
        // / 612 = 2795 after integer division; 0 when no page is open.
        return _currentPage != null ? (BitmapWidth * _currentPage.Height / _currentPage.Width) : 0;
      }
    }

    private int BitmapWidth
    {
      get
      {
        // Screens with density above 2.5 render at screen width, others at twice it: 1080 pixels
        // wide at density 2.0 gives 2160, at density 3.0 stays 1080.
        return Resources.DisplayMetrics.Density > 2.5
            ? Resources.DisplayMetrics.WidthPixels
            : Resources.DisplayMetrics.WidthPixels * 2;
      }
    }

    private void UpdateUi()
    {
      var index = _currentPage.Index;
      var pageCount = _pdfRenderer.PageCount;
      // With three pages, index 0 disables previous and index 2 disables next.
      _buttonPrevious.Enabled = (index != 0);
      _buttonNext.Enabled = (index + 1 < pageCount);
    }

    private void OpenPdf(object sender, System.EventArgs e)
    {
      var activity = Mvx.IoCProvider.Resolve<MvvmCross.Platforms.Android.IMvxAndroidCurrentTopActivity>().Activity;

      var intent = new Intent();
      intent.SetFlags(ActivityFlags.NewTask);
      intent.SetFlags(ActivityFlags.SingleTop);

      intent.SetAction(Intent.ActionView);

      var context = activity.ApplicationContext;

      var fileName = new File(ViewModel.FilePath);
      var applicationId = context.PackageName;
      // The authority is the package name plus .fileprovider, which must match a FileProvider
      // declared for the app.
      var authority = $"{applicationId}.fileprovider";
      var apkUri = FileProvider.GetUriForFile(context, authority, fileName);

      intent.SetDataAndType(apkUri, "application/pdf");

      var openFileIntent = Intent.CreateChooser(intent, "Open File");

      var packageManager = activity.ApplicationContext.PackageManager;

      var activities = packageManager.QueryIntentActivities(intent, PackageInfoFlags.MatchDefaultOnly);

      // Read access to the content URI is granted to each package with an activity that handles
      // the view intent, since the chooser may start any of them.
      foreach (var app in activities)
      {
        var packageName = app.ActivityInfo.PackageName;

        activity.ApplicationContext.GrantUriPermission(packageName, apkUri, ActivityFlags.GrantReadUriPermission);
      }

      try
      {
        activity.StartActivityForResult(openFileIntent, 121);
      }
      catch (ActivityNotFoundException ex)
      {
        // A missing handler is reported as a short toast with the exception message.
        Toast.MakeText(Context, "Error! " + ex.Message, ToastLength.Short).Show();
      }
    }
  }
}
