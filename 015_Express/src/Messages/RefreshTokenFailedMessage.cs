/*
 * A messenger message reporting a failed token refresh; ShouldAlertUser defaults to true unless
 * the sender passes false.
 */
using Express.ViewModels;
using MvvmCross.Plugin.Messenger;

namespace Express.Messages
{
    public class RefreshTokenFailedMessage : MvxMessage
    {

        public bool ShouldAlertUser { get; set; }
        public RefreshTokenFailedMessage(object sender, bool shouldAlertUser = true) : base(sender)
        {
            ShouldAlertUser = shouldAlertUser;
        }
    }
}
