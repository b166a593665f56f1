/*
 * Tracks login state for the splash screen. init resets the state to NotLoginYet and starts the
 * core; on success it runs startup, copies the core's login state and raises LoginChecked. A
 * failure with NullReferenceException counts as NotLoginYet, and any other failure as Failed. The
 * constructor also copies the state whenever the core raises its own LoginChecked.
 */
using System;

namespace galratro.application
{
    public class SplashViewModel : ViewModelBase
    {
        public LoginState AppLoginState { get; private set; }
        public event EventHandler LoginChecked;

        public SplashViewModel(AppCore core) : base(core)
        {
            ApplicationCore.LoginChecked += (object sender, EventArgs e) =>
            {
                AppLoginState = ApplicationCore.AppLoginState;
            };
        }
        public void init()
        {
            AppLoginState = LoginState.NotLoginYet;
            ApplicationCore.init(new AppResultHandler
            {
                Success = ((result) => 
                {
                    ApplicationCore.startup(null);
                    AppLoginState = ApplicationCore.AppLoginState;
                    on(LoginChecked);
                }),
                Fail = ((ex) =>
                {
                    AppLoginState = ex is NullReferenceException ? LoginState.NotLoginYet : LoginState.Failed;
                    on(LoginChecked);
                })
            });
        }
    }
}
