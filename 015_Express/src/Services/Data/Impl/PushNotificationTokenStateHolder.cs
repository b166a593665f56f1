/*
 * Tracks the current push notification token and whether it is registered, publishing a
 * NeedSynchronizationMessage when another round is needed. _processedToken is the token a round
 * was started for. A registration result counts only if that token is still current; otherwise a
 * new round starts. All state is read and written under one lock, and messages are published
 * inside it.
 */
using Express.Services.Synchronization.Impl;
using MvvmCross;
using MvvmCross.Plugin.Messenger;

namespace Express.Services.Data.Impl
{
    public class PushNotificationTokenStateHolder : IPushNotificationTokenStateHolder
    {
        private string _processedToken;
        private string _notificationToken;
        private bool _notificationTokenRegistered;

        private object locker = new object();
        /// <summary>
        /// Starts true, so token changes before the first registration result only record the
        /// token; that first result then decides whether to publish.
        /// </summary>
        private bool _isProcessing = true;

        public string NotificationToken
        {
            get
            {
                lock (locker)
                {
                    return _notificationToken;
                }
            }
            set 
            {
                lock (locker)
                {
                    // A repeated non-null token is ignored; null always passes this check, so
                    // setting null again still clears the registered flag.
                    if (value?.Equals(_notificationToken) == true)
                    {
                        return;
                    }

                    _notificationToken = value;
                    _notificationTokenRegistered = false;

                    if (_isProcessing)
                    {
                        return;
                    }

                    _processedToken = _notificationToken;
                    _isProcessing = true;
                    var notifier = Mvx.IoCProvider.Resolve<IMvxMessenger>();
                    notifier.Publish(new NeedSynchronizationMessage(this));
                }
            }
        }

        public bool NotificationTokenRegistered 
        {
            get
            {
                lock (locker)
                {
                    return _notificationTokenRegistered;
                }
            }
            set
            {
                lock (locker)
                {
                    // Example: a round started for A, the token changed to B meanwhile, then true
                    // arrives. B differs from A, so the flag stays false, _processedToken becomes
                    // B and a new message is published.
                    _notificationTokenRegistered = value && _notificationToken == _processedToken;
                    _isProcessing = false;
                    
                    if (!_notificationTokenRegistered)
                    {
                        _processedToken = _notificationToken;
                        _isProcessing = true;
                        var notifier = Mvx.IoCProvider.Resolve<IMvxMessenger>();
                        notifier.Publish(new NeedSynchronizationMessage(this));
                    }
                }
            }
        }
    }
}
