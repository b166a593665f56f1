/*
 * Each constant's value is the same text as its name, so a value must be changed together with the
 * resource entry it names, or the lookup no longer finds that text. The same holds for the other
 * key classes in this namespace.
 */
namespace Express.Configuration
{
    /// <summary>
    /// Keys of the General resources used by the sign-in and feedback screens; each value is its key.
    /// </summary>
    public static class BaseResources
    {
        public const string Authenticate = "Authenticate";
        public const string ConfirmTheUsernameAndPasswordAreEnteredCorrectly = "ConfirmTheUsernameAndPasswordAreEnteredCorrectly";
        public const string CongratulationsFirst = "CongratulationsFirst";
        public const string EnterYourExpressPassword = "EnterYourExpressPassword";
        public const string ExpressUsername = "ExpressUsername";
        public const string Feedback = "Feedback";
        public const string FeedbackHasBeenSubmittedYouAreViewingAReadOnlyVersion = "FeedbackHasBeenSubmittedYouAreViewingAReadOnlyVersion";
        public const string ForgotYourPassword = "ForgotYourPassword";
        public const string Hide = "Hide";
        public const string InOrderToProtect = "InOrderToProtect";
        public const string JobFeedback = "JobFeedback";
        public const string OK = "OK";
        public const string Password = "Password";
        public const string PleaseAuthenticate = "PleaseAuthenticate";
        /// <summary>
        /// The same key string, PleaseWait, is also defined in TextResource. Both constants
        /// therefore point to one resource entry, and changing its text changes both screens.
        /// </summary>
        public const string PleaseWait = "PleaseWait";
        public const string Show = "Show";
        public const string SignIn = "SignIn";
        public const string SignOut = "SignOut";
        public const string SubmitFeedback = "SubmitFeedback";
        public const string TellUsMore = "TellUsMore";
        public const string UnableToSignIn = "UnableToSignIn";
    }
}
