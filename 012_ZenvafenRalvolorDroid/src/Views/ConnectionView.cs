/*
 * Adds three popups to the connection screen: a disconnect notice, an ID question and an
 * already-connected warning. Each is driven by a bool bound from `ConnectionViewModel`. Setting
 * one to true hides the keyboard, inflates its popup layout and raises the inherited
 * `IsPopupShowed`. Setting it to false lowers `IsPopupShowed`. The back button closes ordinary
 * popups but is ignored while a blocking one is up.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;

using Zenvafen.Ralvolor.Core;
using Zenvafen.Ralvolor.Core.ViewModels;
using Zenvafen.Ralvolor.Droid.Views.Base;

using Cirrious.MvvmCross.Binding.BindingContext;

namespace Zenvafen.Ralvolor.Droid.Views
{
    /// <summary>
    /// Portrait-only activity built on the shared popup base.
    /// </summary>
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class ConnectionView : ConnectionPopupView
    {
        protected override int LayoutId
        {
            get { return Resource.Layout.ConnectionView; }
        }

        protected override void CreateBinding()
        {
            // 接続待ちダイアログ関係
            base.CreateBinding();
            // The base bindings are applied first; this set adds the three popup flags on top.
            var set = this.CreateBindingSet<ConnectionView, ConnectionViewModel>();
            set.Bind(this).For(x => x.IsPopupDisconnectQuestion).To(vm => vm.IsPopupDisconnectQuestion);
            set.Bind(this).For(x => x.IsPopupDeviceConnectedWarning).To(vm => vm.IsPopupDeviceConnectedWarning);
            set.Bind(this).For(x => x.IsPopupDisconnectShow).To(vm => vm.IsPopupDisconnectShow);
            set.Apply();
        }

        /// <summary>
        /// Back closes an open popup instead of leaving the screen.
        /// </summary>
        public override void OnBackPressed()
        {
            // 接続確立ポップアップ時は動作させない
            if (IsPopupShowed)
            {
                // While any of these popups is up, back does nothing, so the user must act on the
                // popup itself.
                if (IsPopupNoBluetoothShown || IsPopupNoWifiShown || IsPopupReconnectShown || IsPopupDeviceConnectedWarning) 
                {
                    return;
                }
                // Any other popup is closed and the activity stays open.
                IsPopupShowed = false;
                return;

            }
            base.OnBackPressed();
        }

        /// <summary>
        /// The value is stored first, then true shows the popup and false hides it via
        /// `IsPopupShowed`; the other two properties follow the same pattern.
        /// </summary>
        public bool IsPopupDisconnectQuestion
        {
            get { return _isPopupDisconnectQuestion; }
            set
            {
                _isPopupDisconnectQuestion = value;
                if (value)
                {
                    ShowPopupDisconnectQuestion();
                }
                else
                {
                    IsPopupShowed = false;
                }
            }
        }

        public bool IsPopupDeviceConnectedWarning
        {
            get { return _isPopupDeviceConnectedWarning; }
            set
            {
                _isPopupDeviceConnectedWarning = value;
                if (value)
                {
                    ShowPopupDeviceConnectedWarning();
                }
                else
                {
                    IsPopupShowed = false;
                }
            }
        }

        public bool IsPopupDisconnectShow
        {
            get { return _isPopupDisconnectShow; }
            set
            {
                _isPopupDisconnectShow = value;
                if (value)
                {
                    ShowPopupDisconnect();
                }
                else
                {
                    IsPopupShowed = false;
                }
            }
        }


        /// <summary>
        /// Backing fields for the three bound popup flags.
        /// </summary>
        bool _isPopupDisconnectQuestion;
        bool _isPopupDeviceConnectedWarning;
        bool _isPopupDisconnectShow;


        /// <summary>
        /// Unlike the other two popups, this layout gets no tap handler here.
        /// </summary>
        private void ShowPopupDisconnect()
        {
            HideKeyboard();
            SetPopupLayout(Resource.Layout.PopupBluetoothDisConnect);
            IsPopupShowed = true;
        }

        private void ShowPopupDisconnectQuestion()
        {
            HideKeyboard();
            var view = SetPopupLayout(Resource.Layout.PopupBluetoothIdQuestion);
            // Tapping the background sets the property to false, and its setter then hides the
            // popup.
            view.FindViewById(Resource.Id.vBgIdQuetion).Click += (a, b) =>
            {
                IsPopupDisconnectQuestion = false;
            };
            IsPopupShowed = true;
        }

        private void ShowPopupDeviceConnectedWarning()
        {
            HideKeyboard();
            var view = SetPopupLayout(Resource.Layout.PopupBluetoothAlreadyConnected);
            // Same dismissal pattern: a tap on `vBgConnectedWarning` clears the flag and hides the
            // warning.
            view.FindViewById(Resource.Id.vBgConnectedWarning).Click += (a, b) =>
            {
                IsPopupDeviceConnectedWarning = false;
            };
            IsPopupShowed = true;
        }
    }

}
