/*
 * Shows the customer care phone number, email address and locator link from the view model, and
 * turns a tap on each of the three rows into an Android intent. The phone row opens a dialer, the
 * link row opens a viewer for the full locator URL, and the email row opens a mail composer. Each
 * handler starts its intent only if some installed app can handle it. OnCreate also sets the title
 * from the view model and hides the inherited action button.
 */
namespace Torlalor.Mobile.Droid.Activities
{
    using Torlalor.Mobile.ViewModel;

    using System;
    using Android.App;
    using Android.Widget;
    using Android.OS;
    using Android.Views;
    using Android.Content;
    using Uri = Android.Net.Uri;

    [Activity(Label = "ContactUsActivity", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    class ContactUsActivity : TorlalorActivity
    {
        /// <summary>
        /// The instance comes from the locator on every access; BaseViewModel hands out the same
        /// object, so the title and the contact values come from one view model.
        /// </summary>
        private ContactUsViewModel vm
        {
            get { return App.ViewModelLocator.ContactUsViewModel; }
        }
        public override TorlalorViewModel BaseViewModel
        {
            get { return vm; }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.ContactUsLayout);
            FindViewById<TextView>(Resource.Id.PhoneNumberText).Text = vm.CustomerCarePhoneNumber;
            FindViewById<LinearLayout>(Resource.Id.TorlalorCareButton).Click += OnCallTorlalorCare;
            FindViewById<LinearLayout>(Resource.Id.EmailCareButton).Click += OnEmailCustomerSupport;
            FindViewById<TextView>(Resource.Id.EmailTextView).Text = vm.CustomerCareEmailAddress;
            FindViewById<LinearLayout>(Resource.Id.LocatorUrlButton).Click += OnOpenLocatorWebsite;
            FindViewById<TextView>(Resource.Id.LocatorUrlTextView).Text = vm.GlobalLocatorUrlShort;
            TitleLabel.Text = BaseViewModel.Title;

            // Gone rather than Invisible, so the hidden button takes no space; this screen wires
            // no handler to it.
            ActionButton.Visibility = ViewStates.Gone;
        }

        private void OnCallTorlalorCare(object sender, EventArgs e)
        {
            // ActionView on a tel: URI opens a dialer with the number filled in but does not place
            // the call; a number 555 becomes the URI tel:555.
            Uri number = Uri.Parse(String.Format("tel:{0}", vm.CustomerCarePhoneNumber));
            Intent callIntent = new Intent(Intent.ActionView, number);
            // ResolveActivity returns null when no installed app handles the intent, and
            // StartActivity would then throw, so a tap with no matching app does nothing.
            if (callIntent.ResolveActivity(PackageManager) != null)
            {
                StartActivity(callIntent);
            }
        }

        private void OnOpenLocatorWebsite(object sender, EventArgs e)
        {
            // The row displays the short form of the URL, but the intent opens the full
            // GlobalLocatorUrl.
            Uri url = Uri.Parse(vm.GlobalLocatorUrl);
            Intent viewIntent = new Intent(Intent.ActionView, url);
            if (viewIntent.ResolveActivity(PackageManager) != null)
            {
                StartActivity(viewIntent);
            }
        }

        private void OnEmailCustomerSupport(object sender, EventArgs e)
        {
            string email = vm.CustomerCareEmailAddress;
            Intent emailIntent = new Intent(Intent.ActionSendto);
            emailIntent.SetData(Uri.Parse("mailto:")); // only email apps should handle this
            // ExtraEmail takes an array of recipient addresses, so the single address is wrapped
            // in one.
            emailIntent.PutExtra(Intent.ExtraEmail, new[] { email });
            // The subject and body resources are joined by one space into the message text; no
            // subject extra is set, so the subject wording appears inside the body.
            string body = string.Format("{0} {1}", Resources.GetString(Resource.String.EmailSubject), Resources.GetString(Resource.String.EmailBody));

            emailIntent.PutExtra(Intent.ExtraText, body);
            if (emailIntent.ResolveActivity(PackageManager) != null)
            {
                StartActivity(emailIntent);
            }
        }
    }
}
