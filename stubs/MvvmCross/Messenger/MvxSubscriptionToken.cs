// Stand-in for MvvmCross.Plugin.Messenger.MvxSubscriptionToken (MvvmCross 6.x Messenger plugin): disposing it ends
// the subscription; it also keeps the delivery action alive for weak subscriptions.
using System;

namespace MvvmCross.Plugin.Messenger
{
    public sealed class MvxSubscriptionToken : IDisposable
    {
        private readonly Action _disposeMe;
        private readonly object[] _dependentObjects;

        public MvxSubscriptionToken(Guid id, Action disposeMe, params object[] dependentObjects)
        {
            Id = id;
            _disposeMe = disposeMe;
            _dependentObjects = dependentObjects;
        }

        public Guid Id { get; private set; }

        public void Dispose()
        {
            _disposeMe();
        }
    }
}
