/*
 * A dialog that lets the user pick which device user, slot 1 to 4 or any user, a device should
 * use. It does this by editing the userId field in the device's connect_code query string. Each
 * selection clones the device, rewrites connect_code with the new userId, restores serialid and
 * redraws the radio states. Confirm passes the latest device to the handler and closes the dialog.
 * Change listeners are hooked in OnResume and unhooked in OnPause. The parameterless constructor
 * leaves device null, and OnResume then dismisses the dialog.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using galratro.application;
using galratro.domain;
using System;

namespace galratro.droid
{
	public class ForaSelectUserFragment : DialogFragment
	{
		public ForaSelectUserFragment()
		{
		}

		/// <summary>
		/// The device and the handler only arrive through this constructor.
		/// </summary>
		public ForaSelectUserFragment(Device device, Action<Device> handler)
		{
			this.device = device;
			this.handler = handler;
		}

		private Device device;
		private Action<Device> handler;

		private TextView lblTitle;
		private TextView lblDescription;
		private TextView lblAnyUser;
		private Button btnConfirm;
		private RadioButton rbUser1;
		private RadioButton rbUser2;
		private RadioButton rbUser3;
		private RadioButton rbUser4;
		private RadioButton chkAnyUser;

		public override Dialog OnCreateDialog(Bundle savedInstanceState)
		{
			Dialog dialog = base.OnCreateDialog(savedInstanceState);
			// The no-title feature must be requested before the dialog's content is set, so it is
			// requested here, right after the dialog is created.
			dialog.Window.RequestFeature(WindowFeatures.NoTitle);
			return dialog;
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = inflater.Inflate(Resource.Layout.fragment_fora_select_user, container, false);

			lblTitle = view.FindViewById<TextView>(Resource.Id.lblTitle);
			lblDescription = view.FindViewById<TextView>(Resource.Id.lblDescription);
			btnConfirm = view.FindViewById<Button>(Resource.Id.btnConfirm);
			lblAnyUser = view.FindViewById<TextView>(Resource.Id.lblAnyUser);

			chkAnyUser = view.FindViewById<RadioButton>(Resource.Id.chkAnyUser);
			rbUser1 = view.FindViewById<RadioButton>(Resource.Id.rbUser1);
			rbUser2 = view.FindViewById<RadioButton>(Resource.Id.rbUser2);
			rbUser3 = view.FindViewById<RadioButton>(Resource.Id.rbUser3);
			rbUser4 = view.FindViewById<RadioButton>(Resource.Id.rbUser4);

	
			lblTitle.Text = ApplicationCore.instance.lang("PLEASE_CHOOSE_DEVICE_USER");
			lblDescription.Text = ApplicationCore.instance.lang("PLEASE_CHOOSE_BLOOD_PRESSURE_DEVICE_USER");


			lblAnyUser.Text = ApplicationCore.instance.lang("ANY_USER");
			btnConfirm.Text = ApplicationCore.instance.lang("CONFIRM");
			// Passes whatever object device holds at that moment. Once a selection has been made,
			// that is the object returned by clone, not the one given to the constructor.
			btnConfirm.Click += (sender, e) =>
			{
				handler?.Invoke(device);
				Dismiss();
			};

			return view;
		}

		/// <summary>
		/// Disposes each view wrapper and clears the field, so the fragment keeps no references
		/// into the destroyed view.
		/// </summary>
		public override void OnDestroyView()
		{
			base.OnDestroyView();
		
			if (lblTitle != null)
			{
				lblTitle.Dispose();
				lblTitle = null;
			}

			if (lblDescription != null)
			{
				lblDescription.Dispose();
				lblDescription = null;
			}

			if (btnConfirm != null)
			{
				btnConfirm.Dispose();
				btnConfirm = null;
			}

			if (lblAnyUser != null)
			{
				lblAnyUser.Dispose();
				lblAnyUser = null;
			}

			if (chkAnyUser != null)
			{
				chkAnyUser.Dispose();
				chkAnyUser = null;
			}

			if (rbUser1 != null)
			{
				rbUser1.Dispose();
				rbUser1 = null;
			}

			if (rbUser2 != null)
			{
				rbUser2.Dispose();
				rbUser2 = null;
			}

			if (rbUser3 != null)
			{
				rbUser3.Dispose();
				rbUser3 = null;
			}

			if (rbUser4 != null)
			{
				rbUser4.Dispose();
				rbUser4 = null;
			}
		}

		public override void OnResume()
		{
			base.OnResume();
			// A dialog recreated by the system has no device or handler to work with.
			if (device == null)
			{
				Dismiss();
				return;
			}
			// Listeners are hooked before updateView. Setting Checked inside updateView fires a
			// change only when the state really changes, so the repeated updateView call from
			// userCheckedChanged sets the same values and stops there.
			rbUser1.CheckedChange += userCheckedChanged;
			rbUser2.CheckedChange += userCheckedChanged;
			rbUser3.CheckedChange += userCheckedChanged;
			rbUser4.CheckedChange += userCheckedChanged;
			chkAnyUser.CheckedChange += userCheckedChanged;
			updateView();
		}

		public override void OnPause()
		{
			base.OnPause();
			rbUser1.CheckedChange -= userCheckedChanged;
			rbUser2.CheckedChange -= userCheckedChanged;
			rbUser3.CheckedChange -= userCheckedChanged;
			rbUser4.CheckedChange -= userCheckedChanged;
		}

		/// <summary>
		/// Unchecked events are ignored; they come from updateView clearing the buttons that were
		/// checked before. For example, with userId=2, tapping rbUser3 sets userId to "3", rewrites
		/// connect_code, and updateView then checks 3 and unchecks 2.
		/// </summary>
		private void userCheckedChanged(object sender, CompoundButton.CheckedChangeEventArgs e)
		{
			if (!e.IsChecked) return;

			var serialId = device.serialid; // 這個 serial id 不是由 fora 所提供的，即使有更改 connect_code 這一段字串
											// fora 那邊仍舊是比對原先的 serialid
											// 因此暫時保存 serialid 並暫時更新 connect code 裡面的 userID
											// 等待 view update 時再將 serialid 還原
			var parameter = AppCore.parseQueryPart(device.connect_code);
			var userId = parameter["userId"];

			if (rbUser1 == sender) userId = "1";
			if (rbUser2 == sender) userId = "2";
			if (rbUser3 == sender) userId = "3";
			if (rbUser4 == sender) userId = "4";
			// "Any user" is stored as an empty userId.
			if (chkAnyUser == sender) userId = "";

			parameter["userId"] = userId;
			// The edits go to the object returned by clone, and that object becomes the dialog's
			// device.
			device = device.clone();

			device.connect_code = AppCore.generateQueryPartString(parameter);
			device.serialid = serialId;
			updateView();
		}

		/// <summary>
		/// Every radio state comes from connect_code alone. The any-user button also changes its
		/// background drawable depending on whether userId is empty.
		/// </summary>
		public void updateView()
		{
			var parameter = AppCore.parseQueryPart(device.connect_code);
			var userId = parameter["userId"];
			rbUser1.Checked = userId == "1";
			rbUser2.Checked = userId == "2";
			rbUser3.Checked = userId == "3";
			rbUser4.Checked = userId == "4";
			chkAnyUser.Checked = userId == "";
			chkAnyUser.SetBackgroundResource(userId == "" ? Resource.Drawable.icon_device_unchecked : Resource.Drawable.icon_device_checked);
		}
	}
}
