/*
 * Runs the activation-key screen. OnCreate builds an ActiveKeyViewModel from the shared
 * ApplicationCore instance, registers it, then builds the UI. The confirm button sends the entered
 * key to the model's verify and opens SetProfileActivity on success. The resend label asks the
 * model to resend the key. Result messages are shown with showMessage inside RunOnUiThread.
 */
using System;
using Android.App;
using Android.Widget;
using Android.OS;
using galratro.application;
using Android.Content;

namespace galratro.droid
{
	[Android.App.Activity(Label = "驗證碼")]
	public class ActiveKeyActivity : ActivityBase
	{
		public ActiveKeyViewModel model { get; set; }

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			// The model is set before initUI, so the click handlers wired there always find it.
			model = new ActiveKeyViewModel(ApplicationCore.instance);
			registViewModel(model);
			initUI();
		}

		void initUI()
		{
			// The layout must be set before the FindViewById calls, or they find no views.
			SetContentView(Resource.Layout.ActiveKeyLayout);

			TextView labTitle = FindViewById<TextView>(Resource.Id.labTitle);
			TextView labInfo = FindViewById<TextView>(Resource.Id.labInfo);
			Button btnConfirm = FindViewById<Button>(Resource.Id.btnConfirm);
			EditText txtActiveKey = FindViewById<EditText>(Resource.Id.txtActiveKey);
			TextView labResendActiveKey = FindViewById<TextView>(Resource.Id.labResendActiveKey);

			labTitle.Text = ApplicationCore.instance.lang("setProfileStep1");
		    labInfo.Text = ApplicationCore.instance.lang("ActiveKeyInfo");
			btnConfirm.Text = ApplicationCore.instance.lang("Confirm");
			txtActiveKey.Hint = ApplicationCore.instance.lang("ActiveKey");
			labResendActiveKey.Text = ApplicationCore.instance.lang("ResendActiveKey");

			btnConfirm.Click += (sender, e) =>
			{
				// Trim keeps leading or trailing spaces out of the key that is verified.
				model.verify(txtActiveKey.Text.Trim(), new AppResultHandler
				{
					Success = (result) =>
					{
						StartActivity(typeof(SetProfileActivity));	
					},
					Fail = (ex) =>
					{
						RunOnUiThread(() =>
						{
							// The empty-field error is recognised by matching its localized text.
							// Any other failure is shown as the generic incorrect-key message
							// instead of its own text.
							if (ex.Message.Equals(ApplicationCore.instance.lang("ERR_EMPTY_FIELDS")))
							{
								showMessage(string.Empty, ex.Message);
							}
							else
							{
								showMessage(string.Empty, ApplicationCore.instance.lang("ERR_ACTIVEKEY_INCORRECT"));
							}
						});
					}
				});
			};

			labResendActiveKey.Click += (sender, e) =>
			{
				model.resendActiveKey(new AppResultHandler
				{
					Success = (result) =>
					{
						RunOnUiThread(() =>
						{
							showMessage(string.Empty, ApplicationCore.instance.lang("MSG_RESEND_ACTIVEKEY_SUCCESS"));
						});
					},
					Fail = (ex) =>
					{
						RunOnUiThread(() =>
						{
							showMessage(ApplicationCore.instance.lang("ERR_ACTIVEKEY_INCORRECT"), ex.Message);
						});
					}
				});
			};
		}
	}
}
