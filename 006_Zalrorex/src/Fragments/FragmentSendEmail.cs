/*
 * Offers a single button that sends the logger's exported data file by e-mail. The click handler
 * builds a send intent with a fixed subject and body and attaches the file at the shared filePath.
 * It then lets the user pick an app through a system chooser. When no path is set, it only logs a
 * message.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Lang;
using OxyPlot;
using OxyPlot.Series;
using Java.Util;
using Android.Net;
using Java.IO;

using Org.Xmlpull.V1;
using Android.Util;
using System.IO;
using Android.Support.V4.App;

namespace Zalrorex.Fragments
{
   public class FragmentSendEmail : Android.Support.V4.App.Fragment
   {
      Button btnSend;


      public override void OnCreate(Bundle savedInstanceState)
      {
         base.OnCreate(savedInstanceState);

      }


      public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
      {

         View v = inflater.Inflate(Resource.Layout.buttonSendEmail, container, false);
         btnSend = v.FindViewById<Button>(Resource.Id.btnSendEmail);
         btnSend.Click += BtnSend_Click;
         return v;
      }

      private void BtnSend_Click(object sender, EventArgs e)
      {
         System.Console.WriteLine("Send Email click!");
         if (mFunction.filePath != null)
         {
            // Wraps the saved path as a file Uri so it can travel as the ExtraStream attachment.
            Android.Net.Uri contentUri = Android.Net.Uri.FromFile(new Java.IO.File(mFunction.filePath));
            Intent emailIntent = new Intent(Android.Content.Intent.ActionSend);
            var EmailAddress = new string[] { "" };
            emailIntent.PutExtra(Android.Content.Intent.ExtraEmail, EmailAddress);
            emailIntent.PutExtra(Intent.ExtraSubject, "Zalrorex data Logger");
            emailIntent.PutExtra(Intent.ExtraText, "This is auto message created by Zalrorex Android App");
            emailIntent.PutExtra(Intent.ExtraStream, contentUri);
            // The "message/rfc822" type narrows the chooser to apps that handle e-mail.
            emailIntent.SetType("message/rfc822");
            StartActivity(Intent.CreateChooser(emailIntent, "Send data via:"));
         }
         else
         {
            System.Console.WriteLine("Cannot find file!");
         }
      }
   }
}
