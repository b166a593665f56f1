using MvvmCross.Plugin.Messenger;

namespace Express.Messages
{
    /// <summary>
    /// Published by the tab bar once its pages finished the first load.
    /// </summary>
    public class TabBarFinishedMessage : MvxMessage
    {
        /// <summary>
        /// The publisher does not name itself, so the message type stands in as sender.
        /// </summary>
        public TabBarFinishedMessage() : base(typeof(TabBarFinishedMessage))
        {
        }
    }
}
