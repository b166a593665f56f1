// Stand-in for MvvmCross.Plugin.Messenger.MvxMessage (MvvmCross 6.x Messenger plugin).
using System;

namespace MvvmCross.Plugin.Messenger
{
    /// <summary>
    /// Base of messenger messages; needs non-null sender.
    /// </summary>
    public abstract class MvxMessage
    {
        protected MvxMessage(object sender)
        {
            Sender = sender ?? throw new ArgumentNullException(nameof(sender));
        }

        public object Sender { get; private set; }
    }
}
