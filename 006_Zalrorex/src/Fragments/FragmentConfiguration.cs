/*
 * Lets the user edit the FTP server address, port, login, receiver e-mail and remote path, and
 * writes them back to the "Zalrorex" shared preferences. OnCreate reads the stored values into
 * string fields, with a fallback for each missing key. OnCreateView then copies those strings into
 * the edit boxes, so the form opens with what was last saved. Pressing Save runs a chain of
 * checks, and saveset is called only when every field passes.
 */
using System;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Android.Support.V4.App;

namespace Zalrorex.Fragments
{
   /// <summary>
   /// Edits the server and e-mail settings kept in the "Zalrorex" shared preferences, which the
   /// upload screen also reads.
   /// </summary>
   public class FragmentConfiguration : Android.Support.V4.App.Fragment
   {
      /// <summary>
      /// These references are set in OnCreateView; the click handler and saveset read them, so
      /// neither can run before the view exists.
      /// </summary>
      Button btnSave;
      EditText txtIP;
      EditText txtPort;
      EditText txtUsername;
      EditText txtPassword;
      EditText txtReceiverMail;
      EditText txtRemotePath;

      /// <summary>
      /// Filled from preferences in OnCreate and used only to prefill the edit boxes.
      /// </summary>
      string ip;
      string port;
      string username;
      string password;
      string email;
      string remotePath;

      public override void OnCreate(Bundle savedInstanceState)
      {
         base.OnCreate(savedInstanceState);
         ISharedPreferences prefs = Android.App.Application.Context.GetSharedPreferences("Zalrorex", FileCreationMode.Private);
         ip = prefs.GetString("FTPIP", "203.0.113.10");
         port = prefs.GetString("FTPPort", "21");
         username = prefs.GetString("FTPUsername", "anounymous");
         password = prefs.GetString("FTPPassword", "anounymous");
         email = prefs.GetString("ReceiverEmail", "sample@email.com");
         remotePath = prefs.GetString("RemotePath", "public_html/Zalrorex");

      }

      public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
      {
         View v = inflater.Inflate(Resource.Layout.settings, container, false);
         btnSave = v.FindViewById<Button>(Resource.Id.btnSave);
         txtIP = v.FindViewById<EditText>(Resource.Id.txtIP);
         txtPort = v.FindViewById<EditText>(Resource.Id.txtPort);
         txtUsername = v.FindViewById<EditText>(Resource.Id.txtUsername);
         txtPassword = v.FindViewById<EditText>(Resource.Id.txtPassword);
         txtReceiverMail = v.FindViewById<EditText>(Resource.Id.txtReceiverMail);
         txtRemotePath = v.FindViewById<EditText>(Resource.Id.txtRemotePath);




         txtIP.Text = ip;
         txtPort.Text = port;
         txtUsername.Text = username;
         txtPassword.Text = password;
         txtReceiverMail.Text = email;
         txtRemotePath.Text = remotePath;

         btnSave.Click += BtnSave_Click;

         return v;
      }

      private void BtnSave_Click(object sender, EventArgs e)
      {
         // Checks run in order and stop at the first failure, which shows a short toast; nothing
         // is saved until every check passes. The IP check only needs at least seven characters,
         // and the e-mail check only needs an "@" in a non-empty string.
         if (txtIP.Text.Length < 7)
         {
            Toast.MakeText(Context, "Invalid Ip Address", ToastLength.Short).Show();
         }
         else if (txtPort.Text.Length < 1)
         {
            Toast.MakeText(Context, "Invalid port", ToastLength.Short).Show();
         }
         else if (txtUsername.Text.Length < 1)
         {
            Toast.MakeText(Context, "Username incorrect", ToastLength.Short).Show();
         }
         else if (txtPassword.Text.Length < 1)
         {
            Toast.MakeText(Context, "Password incorrect", ToastLength.Short).Show();
         }
         else if (txtReceiverMail.Text.Length < 1 || !(txtReceiverMail.Text.Contains("@")))
         {
            Toast.MakeText(Context, "Email incorrect", ToastLength.Short).Show();
         }
         else if (txtRemotePath.Text.Length < 1)
         {
            Toast.MakeText(Context, "Optinal remote path incorrect", ToastLength.Short).Show();
         }
         else
         {
            saveset();
         }
      }

      protected void saveset()
      {
         // These keys must match the ones read in OnCreate and by the upload screen, or the saved
         // values would not be picked up there.
         ISharedPreferences prefs = Context.GetSharedPreferences("Zalrorex", FileCreationMode.Private);
         var prefEditor = prefs.Edit();
         prefEditor.PutString("FTPIP", txtIP.Text);
         prefEditor.PutString("FTPPort", txtPort.Text);
         prefEditor.PutString("FTPUsername", txtUsername.Text);
         prefEditor.PutString("FTPPassword", txtPassword.Text);
         prefEditor.PutString("ReceiverEmail", txtReceiverMail.Text);
         prefEditor.PutString("RemotePath", txtRemotePath.Text);

         // Commit writes all six values to storage synchronously before returning.
         prefEditor.Commit();
      }
      /// <summary>
      /// Reads the "PrefName" key from the "MyApp" preference file, with null when it is absent. It
      /// only prints that value to the console after a prefix and returns nothing.
      /// </summary>
      protected void retrieveset()
      {
         string MyString = Android.App.Application.Context.GetSharedPreferences("MyApp",
            FileCreationMode.Private).GetString("PrefName", null);
         System.Console.WriteLine("Xaaaaa" + MyString);
      }
   }
}
