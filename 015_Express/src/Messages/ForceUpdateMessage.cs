/*
 * A messenger message with no payload, typed by a BaseViewModel subclass so that subscribers can
 * select by T.
 */
using Express.ViewModels;
using MvvmCross.Plugin.Messenger;

namespace Express.Messages
{
    public class ForceUpdateMessage<T> : MvxMessage where T : BaseViewModel
    {
        public ForceUpdateMessage(object sender) : base(sender) { }
    }
}
