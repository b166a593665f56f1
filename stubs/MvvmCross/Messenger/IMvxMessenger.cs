// Stand-in for MvvmCross.Plugin.Messenger.IMvxMessenger (MvvmCross 6.x Messenger plugin).
using System;

namespace MvvmCross.Plugin.Messenger
{
    /// <summary>
    /// Lacks SubscribeOnThreadPoolThread, RequestPurge and the subscription-count members of the
    /// plugin interface.
    /// </summary>
    public interface IMvxMessenger
    {
        MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, MvxReference reference = MvxReference.Weak, string tag = null)
            where TMessage : MvxMessage;

        MvxSubscriptionToken SubscribeOnMainThread<TMessage>(Action<TMessage> deliveryAction, MvxReference reference = MvxReference.Weak, string tag = null)
            where TMessage : MvxMessage;

        void Unsubscribe<TMessage>(MvxSubscriptionToken mvxSubscriptionId)
            where TMessage : MvxMessage;

        void Publish<TMessage>(TMessage message)
            where TMessage : MvxMessage;
    }
}
