using System;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.Net.NetworkInformation;
using System.Security.Cryptography.X509Certificates;
using Android.Util;
using Android.Graphics;
using OxyPlot;
using OxyPlot.Series;
using OxyPlot.Axes;
using OxyPlot.Xamarin.Android;
using Android.Content.Res;

using Org.Xmlpull.V1;
using Java.Lang;
using Java.IO;
using Java.Util;
using Android.Net;
using Android.Support.V4.App;

namespace Zalrorex.Fragments
{
   public class FragmentUploadServer : Android.Support.V4.App.Fragment
   {
      Button btnUpload;
      string ip;
      string port;
      string username;
      string password;
      string email;

      public override void OnCreate(Bundle savedInstanceState)
      {
         base.OnCreate(savedInstanceState);
         ISharedPreferences prefs = Android.App.Application.Context.GetSharedPreferences("Zalrorex", FileCreationMode.Private);
         ip = prefs.GetString("FTPIP", "203.0.113.10");
         port = prefs.GetString("FTPPort", "21");
         username = prefs.GetString("FTPUsername", "anounymous");
         password = prefs.GetString("FTPPassword", "anounymous");
         email = prefs.GetString("ReceiverEmail", "sample@email.com");
      }
      public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
      {

         // Reuses the e-mail button layout and relabels its button.
         View v = inflater.Inflate(Resource.Layout.buttonSendEmail, container, false);
         btnUpload = v.FindViewById<Button>(Resource.Id.btnSendEmail);
         btnUpload.Text = "Upload";
         btnUpload.Click += BtnUpload_Click;
         return v;
      }

      private void BtnUpload_Click(object sender, EventArgs e)
      {
         string ftp = "ftp://" + ip + ":" + port;
         // The remote folder is fixed here; the saved RemotePath is not used by this
         // screen.
         string remotePath = "Zalrorex";
         // The activity is captured before the task starts. The toast is posted through
         // RunOnUiThread because the upload finishes off the UI thread.
         var activity = this.Activity;
         System.Threading.Tasks.Task.Run(() =>
         {
            string Response = FTPClass.UploadFile(ftp, mFunction.filePath, username, password, remotePath);
            activity.RunOnUiThread(() => Toast.MakeText(activity, Response, ToastLength.Long).Show());
         });

      }
   }
}
