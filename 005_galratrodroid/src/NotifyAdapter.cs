/*
 * Fills the notification settings list: each row shows a message and a toggle bound to one
 * NotivfySet. Tapping a toggle updates the item at once and calls the view model's setNotification
 * with a key chosen by row position. If the call fails, both the item and the toggle are set back
 * and the error is shown in a dialog.
 */
using System.Collections;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using galratro.application;

namespace galratro.droid
{
    public class NotifyAdapter : BaseAdapter<NotivfySet>
    {
        Activity _context;
        IList<NotivfySet> values;
        NotifySettingViewModel _model;
        /// <summary>
        /// The list is stored as given, so Count and the indexer read it as it is when called.
        /// </summary>
        public NotifyAdapter(Activity context, List<NotivfySet> values, NotifySettingViewModel model)
        {
            this.values = values;
            this._context = context;
            this._model = model;
        }

        /// <summary>
        /// The row position doubles as the item id.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override int Count
        {
            get { return values.Count; }
        }

        public override NotivfySet this[int position]
        {
            get { return values[position]; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {

            // A new row is inflated on every call and convertView is never reused, so each toggle
            // gets exactly one Click handler.
            var view = this._context.LayoutInflater.Inflate(Resource.Layout.notificationListItem, null);

            updateItemView(position, view, values[position]);

            return view;
        }

        public void updateItemView(int position, View view, NotivfySet item)
        {
            view.FindViewById<TextView>(Resource.Id.notifymessage).Text = item.Msg;
            ToggleButton btnToggle = view.FindViewById<ToggleButton>(Resource.Id.btnSwitch);
            btnToggle.Checked = item.Checked;
            // The change shows immediately; only the Fail callback reverts both the item and the
            // toggle.
            btnToggle.Click += (b, d) =>
            {
                bool isChecked = btnToggle.Checked;
                item.Checked = isChecked;
                _model.setNotification(getNotificationTitle(position), isChecked, new AppResultHandler
                {
                    Fail = ex =>
                    {
                        _context.RunOnUiThread(() =>
                        {
                            item.Checked = !isChecked;
                            btnToggle.Checked = !isChecked;
                            var builder = new AlertDialog.Builder(_context);
                            builder.SetMessage(ex.Message).SetPositiveButton(ApplicationCore.instance.lang("CONFIRM"), (sender, e) =>
                            {
                                var dialog = sender as AlertDialog;
                                dialog.Dismiss();
                            }).Show();
                        });
                    }
                });
            };
        }

        /// <summary>
        /// Rows 0, 1 and 2 map to "step", "warning" and "BT_NOTIFY"; any other position sends an
        /// empty string, so the list order must match these keys.
        /// </summary>
        string getNotificationTitle(int position)
        {
            switch (position)
            {
                case 0:
                    return "step";
                case 1:
                    return "warning";
                case 2:
                    return "BT_NOTIFY";
                default:
                    return string.Empty;
            }
        }
    }

    /// <summary>
    /// One row's label and on/off state; the adapter changes Checked when the toggle is tapped or
    /// reverted.
    /// </summary>
    public class NotivfySet
    {
        public string Msg;
        public bool Checked;
    }
}
