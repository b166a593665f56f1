/*
 * A messenger message with no payload beyond its sender; subscribers act on its type alone.
 */
using MvvmCross.Plugin.Messenger;

namespace Express.Messages
{
    public class ShowMoreMessage : MvxMessage
    {
        public ShowMoreMessage(object sender) : base(sender)
        {
        }
    }
}
