// Stand-in machinery: what an AlertDialog.Builder collects (shared by the android.app, support-v7 and androidx dialogs).
using System;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public class AlertSpec
    {
        public string Title, Message;
        public View View;
        public int ViewLayout;
        public bool Cancelable = true;
        public string[] ButtonText = new string[3];
        public EventHandler<DialogClickEventArgs>[] ButtonHandler = new EventHandler<DialogClickEventArgs>[3];
        public string[] Items;
        public IListAdapter Adapter;
        public EventHandler<DialogClickEventArgs> ItemHandler;
        public int CheckedItem = -2;
        public bool[] CheckedItems;
        public EventHandler<DialogMultiChoiceClickEventArgs> MultiHandler;
        public EventHandler CancelHandler, DismissHandler;

        public static int Slot(int which) => which == DialogInterface.ButtonPositive ? 0 : which == DialogInterface.ButtonNegative ? 1 : 2;

        public static EventHandler<DialogClickEventArgs> Wrap(IDialogInterfaceOnClickListener l) =>
            l == null ? null : (s, e) => l.OnClick((IDialogInterface)s, e.Which);
    }
}
