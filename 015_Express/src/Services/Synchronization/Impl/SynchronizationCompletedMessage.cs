/*
 * Published by SynchronizationService after a synchronization run in which every provider step
 * finished without throwing.
 */
using MvvmCross.Plugin.Messenger;

namespace Express.Services.Synchronization.Impl
{
    public class SynchronizationCompletedMessage : MvxMessage
    {
        public SynchronizationCompletedMessage(object sender)
            : base(sender)
        {
        }
    }
}
