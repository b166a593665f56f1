/*
 * Sign-in fragment that gives the view model a social login delegate. The delegate reads the
 * authority, client id and client secret from the settings response and runs an OpenID Connect
 * login through IdentityModel's OidcClient, using a custom-tabs browser control. It turns the
 * outcome into a SocialLoginResponse that holds either an error text or the user's claims and
 * tokens. On resume, a background task waits one second and, if the view model holds a social
 * login task, finishes the browser with a user-cancel result. The username and password fields are
 * the focusable views.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.Browser.CustomTabs;
using Express.Core;
using Express.Droid.Fragments;
using Express.Droid.Presenters;
using Express.Models.Authentication;
using Express.MobileApi.Dto.Interfaces.Settings;
using Express.MobileApi.Dto.Parameters.Settings;
using Express.ViewModels;
using IdentityModel;
using IdentityModel.OidcClient;
using Java.Interop;
using Microsoft.AppCenter.Analytics;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using FocusableFragment = Express.Droid.Fragments.FocusableFragment<Express.ViewModels.SignInAndUpViewModel>;
using static IdentityModel.OidcClient.OidcClientOptions;
using IdentityModel.OidcClient.Browser;
using Express.Droid.Views.CustomControls;

namespace Express.Droid.Views
{
    [ExpressTabBarMvxModal(isModal: true)]
    [ExpressTourGetStartedMvxModal(true)]
    [Register("express.droid.views.SignInAndUpView")]
    public class SignInAndUpView : FocusableFragment
    {
        /// <summary>
        /// This is the browser for the current social login. Each login creates a new one, and the
        /// forced cancel in OnResume clears it.
        /// </summary>
        private ChromeCustomTabsWebView _browser;

        protected override int FragmentId => Resource.Layout.view_sign_in;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The view model calls this delegate to run the platform login. It is assigned again
            // each time the fragment is created.
            ViewModel.SocialLogin = SocialLoginAsync;
        }

        public override void OnResume()
        {
            // This runs on a pool thread. After one second, a non-null SocialLoginTask makes the
            // browser finish with UserCancel, so the pending LoginAsync call receives a
            // user-cancel browser result.
            Task.Run(async () =>
            {
                await Task.Delay(1000);

                if (ViewModel.SocialLoginTask != null)
                {
                    _browser.ForceFinish(BrowserResultType.UserCancel);
                    _browser = null;
                }
            });

            base.OnResume();
        }

        private async Task<SocialLoginResponse> SocialLoginAsync(SocialProvider provider, ISettingsResponse congiguration)
        {
            _browser = new ChromeCustomTabsWebView(Activity, Mvx.IoCProvider.Resolve<IMvxMessenger>());
            // Each setting is looked up by key. A missing key leaves that option null rather than
            // throwing.
            var authority = congiguration.Settings.FirstOrDefault(c => c.Key == SettingType.SocialAuthority)?.Value;
            var clientId = congiguration.Settings.FirstOrDefault(c => c.Key == SettingType.SocialClientId)?.Value;
            var clientSecret = congiguration.Settings.FirstOrDefault(c => c.Key == SettingType.SocialClientSecret)?.Value;
            var options = new OidcClientOptions
            {
                Authority = authority,
                ClientId = clientId,
                Scope = SignInAndUpViewModel.Scope,
                RedirectUri = SignInAndUpViewModel.RedirectUri,
                ClientSecret = clientSecret,
                ResponseMode = AuthorizeResponseMode.FormPost,
                Browser = _browser
            };

            var oidcClient = new OidcClient(options);

            LoginResult loginResult;

            try
            {
                // The provider's enum name is lower-cased and sent as the identity_provider
                // front-channel parameter, so an enum value named Facebook would be sent as
                // facebook.
                loginResult = await oidcClient.LoginAsync(new LoginRequest { BrowserDisplayMode = DisplayMode.Hidden, FrontChannelExtraParameters = new Dictionary<string, string> { { "identity_provider", provider.ToString().ToLower() } } });
            }
            catch (Exception e)
            {
                Logger.Error(e, "Error with oidcClient login {0}");

                return new SocialLoginResponse { Error = e.ToString() };
            }

            // A non-empty Error means the protocol flow failed without throwing, and only that
            // text goes back to the caller.
            if (!string.IsNullOrEmpty(loginResult.Error))
            {
                Logger.Error("Error with oidcClient login response: {0}", loginResult.Error);

                return new SocialLoginResponse { Error = loginResult.Error };
            }

            // When a claim type appears more than once, the first value is kept.
            var loginData = new SocialLoginData(loginResult.User.Claims.GroupBy(c => c.Type).ToDictionary(g => g.Key, g => g.First().Value));

            // On success, the response carries the claims, the access and refresh tokens and the
            // access-token expiry, and Error stays unset.
            return new SocialLoginResponse
            {
                Data = loginData,
                Token = loginResult.AccessToken,
                RefreshToken = loginResult.RefreshToken,
                AccessTokenExpiration = loginResult.AccessTokenExpiration
            };
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // Fit button into css button look
            View.FindViewById(Resource.Id.ibTwitter).ClipToOutline = true;
            View.FindViewById(Resource.Id.ibFacebook).ClipToOutline = true;
        }

        public override List<View> GetFocusableViews(View view)
        {
            // Only the two login inputs are listed, in username-then-password order.
            List<View> focusableViews = new List<View>
            {
                // Login
                view.FindViewById(Resource.Id.et_Username),
                view.FindViewById(Resource.Id.et_Password)
            };
            return focusableViews;
        }
    }
}
