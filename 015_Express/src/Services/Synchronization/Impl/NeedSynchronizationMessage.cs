/*
 * Messenger message carrying only its sender; SynchronizationService handles it by starting a
 * synchronization run unless one is already running.
 */
using MvvmCross.Plugin.Messenger;

namespace Express.Services.Synchronization.Impl
{
    public class NeedSynchronizationMessage : MvxMessage
    {
        public NeedSynchronizationMessage(object sender)
            : base(sender)
        {
        }
    }
}
