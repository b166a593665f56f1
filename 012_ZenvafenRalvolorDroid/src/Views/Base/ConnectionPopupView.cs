using Android.App;
using Android.Content;
using Zenvafen.Ralvolor.Core.ViewModels;
using System.Windows.Input;
using Cirrious.MvvmCross.Binding.BindingContext;

namespace Zenvafen.Ralvolor.Droid.Views.Base
{
	/// <summary>
	/// Shows the no-Bluetooth, no-Wi-Fi and reconnect popups driven by the view model. All three
	/// share one popup area, so setting any flag to false hides whichever popup is showing.
	/// </summary>
	[Activity]
	public abstract class ConnectionPopupView : BlurPopupActivityView
	{
		/// <summary>
		/// Gets or sets the back command.
		/// </summary>
		/// <value>The back command.</value>
		public ICommand BackCommand { get; set; }

		#region Popup no bluetooth

		private bool _isPopupNoBluetoothShown;
		public bool IsPopupNoBluetoothShown
		{
			get
			{
				return _isPopupNoBluetoothShown;
			}
			set
			{
				// The field is stored before the popup is shown or hidden, so the getter already
				// reflects the new value during that call.
				_isPopupNoBluetoothShown = value;
				// only apply for show popup, if not force to close
				if (value)
				{
					ShowPopupNoBluetooth();
				}
				else
				{
					IsPopupShowed = false;
				}
			}
		}
		#endregion

		#region Popup reconnect
		private bool _isPopupReconnectShown;
		public bool IsPopupReconnectShown
		{
			get
			{
				return _isPopupReconnectShown;
			}
			set
			{
				_isPopupReconnectShown = value;
				// only apply for show popup, if not force to close
				if (value)
				{
					ShowPopupReconnect();
				}
				else
				{
					IsPopupShowed = false;
				}
			}
		}
		#endregion

		#region Popup no wifi
		private bool _isPopupNoWifiShown;
		public bool IsPopupNoWifiShown
		{
			get
			{
				return _isPopupNoWifiShown;
			}
			set
			{
				_isPopupNoWifiShown = value;
				// only apply for show popup, if not force to close
				if (value)
				{
					ShowPopupNoWifi();
				}
				else
				{
					IsPopupShowed = false;
				}
			}
		}
		#endregion

		#region Popup handle

		protected override void CreateBinding()
		{
			var bindingSet = this.CreateBindingSet<ConnectionPopupView, ConnectionPopupViewModel>();
			bindingSet.Bind(this).For(x => x.IsPopupNoBluetoothShown).To(vm => vm.IsPopupNoBluetoothShown);
			bindingSet.Bind(this).For(x => x.IsPopupNoWifiShown).To(vm => vm.IsPopupNoWifiShown);
			bindingSet.Bind(this).For(x => x.IsPopupReconnectShown).To(vm => vm.IsPopupReconnectShown);
			bindingSet.Bind(this).For(x => x.BackCommand).To(vm => vm.BackCommand);
			bindingSet.Apply();
		}

		/// <summary>
        /// Shows the popup no wifi.
		/// </summary>
		private void ShowPopupNoWifi()
		{
			HideKeyboard();
			var popupButton = SetPopupLayout(Resource.Layout.p_popup_no_wifi);

			// The layout is re-inflated on every show, so this handler goes on a fresh button each
			// time and does not stack.
			popupButton.FindViewById(Resource.Id.button_popup_go).Click += (sender, e) =>
				{
					// show wifi selection screen
					StartActivity(new Intent(Android.Provider.Settings.ActionWifiSettings));
					// Only the view-side flag is reset here. The view model value changes only if
					// the binding is two-way.
					IsPopupNoWifiShown = false;
				};
			IsPopupShowed = true;
		}

		/// <summary>
        /// Shows the popup no bluetooth.
		/// </summary>
		private void ShowPopupNoBluetooth()
		{
			HideKeyboard();
			var popupButton = SetPopupLayout(Resource.Layout.p_popup_no_bluetooth);

			popupButton.FindViewById(Resource.Id.button_popup_go).Click += (sender, e) =>
				{
					// show bluetooth settings screen
					StartActivity(new Intent(Android.Provider.Settings.ActionBluetoothSettings));
					IsPopupNoBluetoothShown = false;
				};
			IsPopupShowed = true;
		}

		/// <summary>
        /// Shows the popup reconnect.
		/// </summary>
		private void ShowPopupReconnect()
		{
			HideKeyboard();
			// This popup has no button and closes only when the view model clears the flag.
			SetPopupLayout(Resource.Layout.p_popup_reconnect);
            IsPopupShowed = true;
		}

		#endregion

        /// <summary>
        /// Raises the back pressed event.
        /// </summary>
		public override void OnBackPressed()
		{
			// Back is delegated to the view model and the base behaviour is not called. This
			// throws if BackCommand has not been bound yet.
			BackCommand.Execute(null);
		}
	}
}
