// Stand-in for android.support.v7.app.AlertDialog (same behaviour as the android.app one, see Android.App.AlertDialog).
using System;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;

namespace Android.Support.V7.App
{
    // Android.Support.V7.View (a namespace) would hide Android.Views.View here
    using View = Android.Views.View;
    public class AlertDialog : Android.App.AlertDialog
    {
        public AlertDialog(Context context, Android.App.AlertSpec spec) : base(context, spec) { }

        public new class Builder : Java.Lang.Object
        {
            readonly Android.App.AlertDialog.Builder b;
            public Builder(Context context) { b = new Android.App.AlertDialog.Builder(context); Context = context; }
            /// <summary>
            /// The theme is ignored here, unlike Android, which styles the dialog with it.
            /// </summary>
            public Builder(Context context, int themeResId) : this(context) { }
            public Context Context { get; }

            public Builder SetTitle(string title) { b.SetTitle(title); return this; }
            public Builder SetTitle(int titleId) { b.SetTitle(titleId); return this; }
            public Builder SetMessage(string message) { b.SetMessage(message); return this; }
            public Builder SetMessage(int messageId) { b.SetMessage(messageId); return this; }
            /// <summary>
            /// SetIcon drops the icon here, unlike Android, which shows it beside the title.
            /// </summary>
            public Builder SetIcon(int iconId) => this;
            public Builder SetIcon(Drawable icon) => this;
            public Builder SetView(View view) { b.SetView(view); return this; }
            public Builder SetView(int layoutResId) { b.SetView(layoutResId); return this; }
            public Builder SetCancelable(bool cancelable) { b.SetCancelable(cancelable); return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { b.SetPositiveButton(text, handler); return this; }
            public Builder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler) { b.SetPositiveButton(textId, handler); return this; }
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { b.SetNegativeButton(text, handler); return this; }
            public Builder SetNegativeButton(int textId, EventHandler<DialogClickEventArgs> handler) { b.SetNegativeButton(textId, handler); return this; }
            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) { b.SetNeutralButton(text, handler); return this; }
            public Builder SetItems(string[] items, EventHandler<DialogClickEventArgs> handler) { b.SetItems(items, handler); return this; }
            public Builder SetSingleChoiceItems(string[] items, int checkedItem, EventHandler<DialogClickEventArgs> handler) { b.SetSingleChoiceItems(items, checkedItem, handler); return this; }
            public Builder SetMultiChoiceItems(string[] items, bool[] checkedItems, EventHandler<DialogMultiChoiceClickEventArgs> handler) { b.SetMultiChoiceItems(items, checkedItems, handler); return this; }
            public Builder SetOnCancelListener(IDialogInterfaceOnCancelListener l) { b.SetOnCancelListener(l); return this; }
            public Builder SetOnDismissListener(IDialogInterfaceOnDismissListener l) { b.SetOnDismissListener(l); return this; }
            public AlertDialog Create() => new AlertDialog(Context, b.Spec);
            public AlertDialog Show() { var d = Create(); d.Show(); return d; }
        }
    }
}
