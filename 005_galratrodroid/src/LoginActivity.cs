/*
 * Runs two Android login screens plus two small adapters for Facebook SDK callbacks. LoginActivity
 * checks account and password through LoginViewModel when a field loses focus, logs in, saves the
 * remember-account choice, and then either opens the default-password change screen or passes the
 * Login result to ApplicationCore.startup. LoginFBActivity gets a Facebook Profile from the SDK
 * login callback or a profile tracker, then fetches id and email with a Graph "me" request and
 * tries LoginFBViewModel.loginFB. It finally packs the collected fields into a Bundle for
 * RegistryActivity. FacebookCallback and CustomProfileTracker forward SDK callbacks to delegates
 * that can be assigned.
 */
using System;
using Android.App;
using Android.Content;
using galratro.application;
using galratro.domain;

using Android.OS;
using Android.Runtime;
using Android.Widget;
using Android.Graphics;
using Xamarin.Facebook;
using Xamarin.Facebook.AppEvents;
using Xamarin.Facebook.Login;
using Xamarin.Facebook.Login.Widget;
using System.Collections.Generic;
using Org.Json;
using Android.Util;

namespace galratro.droid
{
	[Activity(Label = "登入")]
	public class LoginActivity : ActivityBase
	{
		LoginViewModel model;
		EditText txtAccount;
		EditText txtPassword;
		Button btnLogin;
		Button btnRegistry;
		TextView txtFBLogin;
		TextView lblAccountError;
		TextView lblForgetPassword;
		TextView lblPasswordError;
		CheckBox checkRememberPassword;

		/// <summary>
		/// The view model is created and registered before initUI, because initUI subscribes to its
		/// events and asks it for the stored account.
		/// </summary>
		protected override void OnCreate(Bundle savedInstanceState)
		{
			
			base.OnCreate (savedInstanceState);

			model = new LoginViewModel (ApplicationCore.instance);
			registViewModel (model);

			initUI ();
		}

		/// <summary>
		/// The flags make the chosen screen the root of a fresh task, so Back cannot return to this
		/// login screen. Only the four listed states set a target class.
		/// </summary>
		void LoginCheckState(object sender, EventArgs e)
		{
			Intent intent = new Intent();
			intent.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop | ActivityFlags.ClearTask);

			switch (model.AppLoginState)
			{
			case LoginState.ActivationFail:
				intent.SetClass(this, typeof(ActiveKeyActivity));
				break;
			case LoginState.PurposeNotAvailable:
				intent.SetClass(this, typeof(SetProfileActivity));
				break;
			case LoginState.LoginSuccessful:
				intent.SetClass(this, typeof(HomeTabActivity));
				break;
			case LoginState.Arrived:
				intent.SetClass(this, typeof(MainActivity));	
				break;

			}
			StartActivity(intent);
		}


		protected override void OnResume()
		{
			base.OnResume();
			// Subscribing here and unsubscribing in OnPause means login-state navigation happens
			// only while this screen is in the foreground. It also stops handlers from being added
			// twice across resume cycles.
			model.LoginChecked += LoginCheckState;

		}

		protected override void OnPause()
		{
			base.OnPause();
			model.LoginChecked -= LoginCheckState;

		}

		void initUI() {

			SetContentView(Resource.Layout.activity_login);

			txtAccount = FindViewById<EditText> (Resource.Id.txtAccount);
			txtPassword = FindViewById<EditText> (Resource.Id.txtPassword);
			btnLogin = FindViewById<Button> (Resource.Id.btnLogin);
			txtFBLogin = FindViewById<TextView>(Resource.Id.txtFBLogin);
			lblForgetPassword = FindViewById<TextView>(Resource.Id.lblForgetPassword);
			btnRegistry = FindViewById<Button> (Resource.Id.btnRegistry);
			lblAccountError = FindViewById<TextView> (Resource.Id.lblAccountError);
			checkRememberPassword = FindViewById<CheckBox> (Resource.Id.checkRememberPassword);
			lblPasswordError = FindViewById<TextView> (Resource.Id.lblPasswordError);

			txtAccount.Hint = ApplicationCore.instance.lang ("Account_Hint");
			txtPassword.Hint = ApplicationCore.instance.lang ("Password_Hint");
			checkRememberPassword.Text = ApplicationCore.instance.lang ("RememberAcc_Psd");

			lblForgetPassword.Text = ApplicationCore.instance.lang ("ForgetPassword");

			btnLogin.Text = ApplicationCore.instance.lang ("Login");
			btnRegistry.Text = ApplicationCore.instance.lang ("Registered");
			txtFBLogin.Text = ApplicationCore.instance.lang ("FacebookLogin");

			// The view model raises this after any verify call. updateView then redraws both error
			// labels and also hides the loading indicator.
			model.ValidationUpdated += (sender, e) => {
				updateView ();
			};

			txtAccount.FocusChange += (sender, e) => {
				if(!e.HasFocus)
					model.verifyAccount(txtAccount.Text);
			};

			txtPassword.FocusChange += (sender, e) => {
				if(!e.HasFocus) 
					model.verifyPassword(txtAccount.Text, txtPassword.Text);
			};

			checkRememberPassword.Click += (sender, e) => {
				// Keeps the model's flag in step with the box. The login success path sets it
				// again right before saving, so the saved state matches the box at that moment.
				model.Remember = checkRememberPassword.Checked;
			};

			btnLogin.Click += (sender, e) => {
				// The loading indicator shown here is hidden on every exit: login failure, save
				// failure, or save success. Saving the remember-account state starts only after
				// login succeeds.
				showLoading();
				model.login(txtAccount.Text, txtPassword.Text,new AppResultHandler{
					Success = (result) => {
						model.Remember = checkRememberPassword.Checked;
						model.changeRememberAccountState(new AppResultHandler{
							Success = (b) => {
								// This is a string comparison on the Login result. Only the exact
								// value "0" opens the password change screen; any other value,
								// null included, goes to ApplicationCore.startup.
								if(((galratro.domain.Login)result).reset_password == "0"){
									StartActivity(typeof(ChangeDefaultPasswordActivity));																	
								}
								else{
									ApplicationCore.instance.startup((galratro.domain.Login)result);
								}
								hideLoading();
							},
							Fail =(ex) => {
								hideLoading();
								showErrorMessage(ex.Message);
							}
						});
					},
					Fail = (ex) => {
						hideLoading();
						showErrorMessage(ex.Message);
					}
				}); 
			};

			lblForgetPassword.Click += (sender, e) => {
				StartActivity(typeof(ForgetPasswordActivity));
			};

			btnRegistry.Click += (sender, e) => {
				StartActivity(typeof(RegistryActivity));
			};

			txtFBLogin.Click += (sender, e) => {
				StartActivity(typeof(LoginFBActivity));
			};

			// Prefills the account from local storage. A non-empty stored value also ticks the
			// remember box, and an empty one leaves both fields unchanged. No Fail handler is
			// given.
			model.getAccountfromLocal(new AppResultHandler(){
				Success = (result) => {
					if(!String.IsNullOrEmpty(result.ToString())){
						txtAccount.Text = result.ToString();
						checkRememberPassword.Checked = true;
					}
				}
			});
		}


		/// <summary>
		/// Each field's border depends only on whether its message is null or empty. For example,
		/// an empty AccountErrorMessage gives edit_text_border, and any text gives
		/// edit_text_border_red.
		/// </summary>
		void updateView()
		{
			hideLoading ();

			lblAccountError.Text = model.AccountErrorMessage;

			txtAccount.SetBackgroundResource(string.IsNullOrEmpty (model.AccountErrorMessage)
				? Resource.Drawable.edit_text_border : Resource.Drawable.edit_text_border_red);

			lblPasswordError.Text =  model.PasswordErrorMessage;

			txtPassword.SetBackgroundResource (string.IsNullOrEmpty (model.PasswordErrorMessage)
				? Resource.Drawable.edit_text_border : Resource.Drawable.edit_text_border_red);

		}

	}


	[Activity(Label = "Facebook帳號登入")]
	public class LoginFBActivity : ActivityBase
	{
		/// <summary>
		/// These fields start empty and are filled from the Facebook profile and Graph response.
		/// loginFB results may overwrite them before goToRegistry reads them.
		/// </summary>
		string nickname = "";
		string id = "";
		string email="";
		/// <summary>
		/// Stays true until the server reports ERR_HAVE_NO_FB_ACCOUNT. When it is false,
		/// goToRegistry sends an empty avatar and fromFBLogin=false.
		/// </summary>
		bool hasData = true;
		ICallbackManager callbackManager;
		ProfileTracker profileTracker;
		string avatar;
		/// <summary>
		/// Turns the Graph request's Java callback into a C# event that carries id and email as
		/// strings.
		/// </summary>
		public class FacebookHelper : Java.Lang.Object, GraphRequest.IGraphJSONObjectCallback {

			public event EventHandler<Dictionary<string, string>> OnLoad;

			void onLoad(Dictionary<string, string> dictionary)
			{
				if (OnLoad != null)
					OnLoad(this, dictionary);
			}

			public void OnCompleted(JSONObject p0, GraphResponse p1)
			{
				// Reads the body from the GraphResponse, not from p0. If that body is null, OnLoad
				// never fires and the flow stops silently.
				JSONObject jsonObject = p1.JSONObject;
				if (jsonObject != null) {
					Dictionary<string, string> userInfo = new Dictionary<string, string> ();
					// org.json GetString throws when "id" is absent. OptString returns an empty
					// string for a missing email, which the OnLoad handler then treats as a
					// failure.
					userInfo.Add ("id", String.IsNullOrEmpty(jsonObject.GetString ("id"))? "" : jsonObject.GetString ("id"));
					userInfo.Add ("email", jsonObject.OptString ("email"));
					onLoad (userInfo);
				}
			}

		}

		LoginFBViewModel model;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);

			model = new LoginFBViewModel (ApplicationCore.instance);
			registViewModel (model);


			// The SDK and the login callback are set up before the layout and the button handler
			// exist, so no login can start before callbacks are registered.
			InitFB ();

			SetContentView (Resource.Layout.activity_fb_login);

			initToolbar ();
			initUI ();
		}

		void initToolbar()
		{
			var toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
			var toolbarText = toolbar.FindViewById<TextView> (Resource.Id.title_text);
			toolbarText.Text = ApplicationCore.instance.lang("FACEBOOK_ACCOUNT_LOGIN");

			SetSupportActionBar(toolbar);
			this.SupportActionBar.SetDisplayShowTitleEnabled(false);
		}

		public override bool OnOptionsItemSelected(Android.Views.IMenuItem item)
		{
			// Home is the toolbar's up arrow, which closes this screen.
			if (item.ItemId == Android.Resource.Id.Home)
			{
				this.Finish();
				return true;
			}
			return base.OnOptionsItemSelected(item);
		}
		void initUI()
		{
			var description = FindViewById<TextView> (Resource.Id.txtFBDescription);
			description.Text = ApplicationCore.instance.lang("FACEBOOK_DESCRIPTION");

			var button = FindViewById<Button> (Resource.Id.btnFBLogin);
			button.Text = ApplicationCore.instance.lang("USE_FACEBOOK_ACCOUNT_LOGIN");

			button.Click += (sender, e) => {
				// The result comes back through OnActivityResult, which passes it to
				// callbackManager and then to the callback registered in InitFB.
				LoginManager.Instance.LogInWithReadPermissions (this, new List<string> () { "public_profile","email","user_friends" });
			};
		}

		void InitFB()
		{
			FacebookSdk.SdkInitialize (this.ApplicationContext);

			callbackManager = CallbackManagerFactory.Create ();
			// There are two routes to StartRegistry. The login success callback uses
			// CurrentProfile if it is already set, and the tracker fires when the profile arrives
			// or changes. Each route calls it on its own.
			var facebookCallback = new FacebookCallback<LoginResult> {
				HandleSuccess = loginResult => {
					if (Profile.CurrentProfile != null)
						StartRegistry (Profile.CurrentProfile);
				}
			};
			LoginManager.Instance.RegisterCallback (callbackManager, facebookCallback);
			// The tracker is stopped in OnDestroy.
			profileTracker = new CustomProfileTracker {
				HandleCurrentProfileChanged = (oldProfile, currentProfile) => {
					if (currentProfile != null)
						StartRegistry (currentProfile);
				}
			};

		}

		void StartRegistry(Profile profile)
		{
			// Joins last name then first name with no separator. For example, LastName "Chen" and
			// FirstName "Wei" give "ChenWei".
			nickname = profile.LastName + profile.FirstName;

			var Prolife_photo = new ProfilePictureView (this);
			Prolife_photo.ProfileId = profile.Id;

			// Requests a profile picture URI sized 302 by 320. A non-empty server avatar later
			// replaces it.
			avatar = profile.GetProfilePictureUri (302, 320).ToString ();

			GetFbOtherData ();
		}
		void GetFbOtherData()
		{
			var helper = new FacebookHelper ();
			// If either id or email is empty, a message is shown and loginFB is never called.
			helper.OnLoad += (sender, e) => {
				id = e["id"];
				email = e["email"];

				if(String.IsNullOrEmpty(email) || String.IsNullOrEmpty(id)){
					showMessage("",ApplicationCore.instance.lang("無法取得臉書資訊，請聯絡客服!"));
					return;
				}

				model.loginFB(email,id,new AppResultHandler(){
					Success = (result) => {
						// Server-side nickname and avatar win when they are non-empty. Otherwise
						// the Facebook values are kept.
						nickname = !String.IsNullOrEmpty(model.nickname)? model.nickname : nickname;
						avatar = !String.IsNullOrEmpty(model.avatar)? model.avatar : avatar;

						goToRegistry();						
					},
					Fail = (ex) => {
						// The failure may arrive off the UI thread, so the dialog is built on it.
						// Only ERR_HAVE_NO_FB_ACCOUNT sets a message, clears hasData and makes OK
						// continue to registration. For any other error the dialog shows an empty
						// message and OK just closes it.
						RunOnUiThread(() => {
							string message = "";
							if(ex.Message == ApplicationCore.instance.lang("ERR_HAVE_NO_FB_ACCOUNT")){
								message = ApplicationCore.instance.lang("ERR_NOT_GALRATROE_OLD_MEMBER");
								this.hasData = false;
							}
							new Android.App.AlertDialog.Builder(this)
								.SetMessage(message)
								.SetPositiveButton(ApplicationCore.instance.lang("OK"), (s, a) => 
							{
									if(ex.Message == ApplicationCore.instance.lang("ERR_HAVE_NO_FB_ACCOUNT")){
										goToRegistry();
									}
							})
								.Show();
						});
					}
				});
			};
			// Asks only for id, name and email, using the current access token. The result is
			// delivered to helper.OnCompleted.
			var request = GraphRequest.NewMeRequest (AccessToken.CurrentAccessToken, helper);
			var parameters = new Bundle();
			parameters.PutString("fields", "id,name,email");
			request.Parameters = parameters;
			request.ExecuteAsync();
		}


		protected override void OnResume()
		{
			base.OnResume();
			// Activate here and Deactivate in OnPause mark when the screen is in the foreground
			// for Facebook app-event logging.
			AppEventsLogger.ActivateApp (this);
		}

		protected override void OnPause()
		{
			base.OnPause();
			AppEventsLogger.DeactivateApp (this);
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			profileTracker.StopTracking ();
		}

		protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);
			// Without this forwarding, LoginManager never delivers the login result to
			// facebookCallback.
			callbackManager.OnActivityResult (requestCode, (int)resultCode, data);
		}

		void goToRegistry()
		{
			// Does nothing when there is no current access token.
			if (AccessToken.CurrentAccessToken != null)
			{
				Intent registeratioIntent = new Intent();
				registeratioIntent.SetClass(this, typeof(RegistryActivity));
				Bundle facebookData = new Bundle();
				facebookData.PutString("nickname", nickname);
				facebookData.PutString("id", id);
				facebookData.PutString("email", email);
				facebookData.PutString("avatar",hasData? avatar:"");
				facebookData.PutBoolean("fromFBLogin",hasData);

				// When model.profile is null, every profile field is sent as an empty string.
				// Otherwise each key is read from it and converted with ToString.
				facebookData.PutString("level",model.profile == null ? "" : model.profile["level"].ToString());
				facebookData.PutString("due_date", model.profile == null ? "" : model.profile["due_date"].ToString());
				facebookData.PutString("phone", model.profile == null ? "" : model.profile["phone"].ToString());
				facebookData.PutString("gender", model.profile == null ? "" : model.profile["gender"].ToString());
				facebookData.PutString("height", model.profile == null ? "" : model.profile["height"].ToString());
				facebookData.PutString("weight", model.profile == null ? "" : model.profile["weight"].ToString());
				facebookData.PutString("bmi", model.profile == null ? "" : model.profile["bmi"].ToString());
				facebookData.PutString("active", model.profile == null ? "" : model.profile["active"].ToString());
				facebookData.PutString("purpose", model.profile == null ? "" : model.profile["purpose"].ToString());
				facebookData.PutString("targetdisease", model.profile == null ? "" : model.profile["targetdisease"].ToString());
				facebookData.PutString("a1c", model.profile == null ? "" : model.profile["a1c"].ToString());
				facebookData.PutString("sys", model.profile == null ? "" : model.profile["sys"].ToString());
				facebookData.PutString("dia", model.profile == null ? "" : model.profile["dia"].ToString());
				facebookData.PutString("a1c_id", model.profile == null ? "" : model.profile["a1c_id"].ToString());
				registeratioIntent.PutExtras(facebookData);

				// The same Bundle goes in as intent extras and as the options argument.
				StartActivity(registeratioIntent,facebookData);
			}
		}

	}

	/// <summary>
	/// Each handler is optional, and a callback with no handler assigned is ignored. The delegate
	/// is copied to a local before the null check, so the check and the call use the same value.
	/// </summary>
	class FacebookCallback<TResult> : Java.Lang.Object, IFacebookCallback where TResult : Java.Lang.Object
	{
		public Action HandleCancel { get; set; }
		public Action<FacebookException> HandleError { get; set; }
		public Action<TResult> HandleSuccess { get; set; }

		public void OnCancel()
		{
			var c = HandleCancel;
			if (c != null)
				c ();
		}

		public void OnError(FacebookException error)
		{
			var c = HandleError;
			if (c != null)
				c (error);
		}

		public void OnSuccess(Java.Lang.Object result)
		{
			var c = HandleSuccess;
			if (c != null)
				c (result.JavaCast<TResult> ());
		}
	}
	/// <summary>
	/// Passes the SDK's profile-change notification to an assignable delegate, so a tracker can be
	/// set up inline with an object initializer.
	/// </summary>
	class CustomProfileTracker : ProfileTracker
	{
		public CurrentProfileChangedDelegate HandleCurrentProfileChanged { get; set; }

		protected override void OnCurrentProfileChanged (Profile oldProfile, Profile currentProfile)
		{
			var c = HandleCurrentProfileChanged;
			if (c != null)
				c (oldProfile, currentProfile);
		}
		public delegate void CurrentProfileChangedDelegate (Profile oldProfile, Profile currentProfile);
	}
}
