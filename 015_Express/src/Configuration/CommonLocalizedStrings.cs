/*
 * Keys for looking up localized text for loading, saving, next and failure messages. A constant's
 * name does not always equal its key: OperationTimedOut holds TheOperationHasTimedOut and
 * RequestFailedNoServerConnection holds NoServerConnection.
 */
namespace Express.Configuration
{
    public static class CommonLocalizedStrings
    {
        public const string LoadingKey = "Loading";

        public const string NextKey = "Next";

        public const string NoInternetCheckConnectivity = "NoInternetCheckConnectivity";

        public const string OperationTimedOut = "TheOperationHasTimedOut";

        public const string RequestFailedKey = "RequestFailed";

        public const string RequestFailedNoServerConnection = "NoServerConnection";

        public const string SavedKey = "Saved";

        public const string SavingKey = "Saving";

        public const string ServerProblemReportErrorTryAgainLater = "ServerProblemReportErrorTryAgainLater";

        public const string UnableToSignIn = "UnableToSignIn";

        public const string UnableToSuccessfullyLogYouIn = "WeAreUnableToSuccessfullyLogYouIn";
    }
}
