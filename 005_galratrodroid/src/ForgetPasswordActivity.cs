/*
 * Lets the user ask for a password reset by phone number, through a view model that is created and
 * registered before the layout is inflated. The phone number is checked on every edit, and the
 * send button starts the request under the loading indicator. On success a message is shown and
 * the activity closes when that message is dismissed; on failure the error text is shown and the
 * screen stays open.
 */
using galratro.application;
using galratro.domain;
using Android.App;
using Android.Graphics;

using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using Android.OS;
using Toolbar = Android.Support.V7.Widget.Toolbar;

namespace galratro.droid
{
	[Activity(Label = "FORGET_PASSWORD")]			
	public class ForgetPasswordActivity : ActivityBase
	{
		ForgetPasswordViewModel model;

		protected override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);

			// The view model has to exist before initUI runs, because the text and click handlers
			// wired there call it.
			model = new ForgetPasswordViewModel (ApplicationCore.instance);
			registViewModel (model);

			SetContentView (Resource.Layout.ActivityLogin_ForgetPassword);
			initToolbar ();
			initUI ();
		}

		private void initToolbar()
		{
			var toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);

			toolbar.FindViewById<TextView> (Resource.Id.txtTitle).Text = ApplicationCore.instance.lang ("FORGET_PASSWORD");

			SetSupportActionBar(toolbar);

			SupportActionBar.SetDisplayShowTitleEnabled (false);
		}

		private void initUI()
		{
			var btnSent = FindViewById<Button>(Resource.Id.btnSent);

			var txtPhoneNumber = FindViewById<EditText> (Resource.Id.txtPhoneNumber);
			// Fires on every character typed or deleted, so the model re-checks the whole current
			// text each time rather than only the final value.
			txtPhoneNumber.TextChanged += (sender, e) => {
				model.verifyPhoneNumber(txtPhoneNumber.Text);
			};

			// The loading indicator shown here is hidden again in both callbacks, so each outcome
			// of the request clears it.
			btnSent.Click+= (sender,e)=>{
				showLoading();
				// Both the success and the fail callbacks switch to the UI thread before
				// touching the views.
				model.forgetPassword(txtPhoneNumber.Text, new AppResultHandler {
					Success = (result) => {
						RunOnUiThread(()=>{
							hideLoading();
							string message = ApplicationCore.instance.lang("MSG_ALREADY_SEND_NEW_PASSWORD");
							// Finish is passed as the message's callback, so the screen closes
							// after the message rather than straight after the request.
							showMessage(null, message, () => {
								this.Finish();
							});
						});
					},
					Fail = (ex) => {
						RunOnUiThread(()=>{
							hideLoading();
							showErrorMessage(ex.Message);
						});
					}
				});
			};
		}

		public override bool OnOptionsItemSelected (IMenuItem item)
		{
			// The toolbar's Home button simply closes this screen and returns to whatever started
			// it.
			if (item.ItemId == Android.Resource.Id.Home) {
				this.Finish();
				return true;
			}
			return base.OnOptionsItemSelected (item);
		}
	}


}
