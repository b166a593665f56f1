/*
 * Carries the browser response string and its IdentityModel BrowserResultType through the
 * MvvmCross messenger.
 */
using IdentityModel.OidcClient.Browser;
using MvvmCross.Plugin.Messenger;

namespace Express.Droid.Messages
{
    public class IdentityModelMessage : MvxMessage
    {
        public string Response { get; private set; }
        public BrowserResultType ResultType { get; private set; }
        public IdentityModelMessage(object sender, string response, BrowserResultType resultType) : base(sender)
        {
            Response = response;
            ResultType = resultType;
        }
    }
}
