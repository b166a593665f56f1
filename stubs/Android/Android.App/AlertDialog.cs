// Stand-in for android.app.AlertDialog: title, message, up to three buttons, a list of items or a custom view;
// the host taps buttons (Click) and items (ClickItem).
using System;
using System.Linq;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public class AlertDialog : Dialog
    {
        readonly Button[] buttons = new Button[3];
        ListView list;
        ViewGroup root;

        protected AlertDialog(Context context) : base(context) { Spec = new AlertSpec(); }
        /// <summary>
        /// The theme id is ignored here, unlike Android, which styles the dialog with it.
        /// </summary>
        protected AlertDialog(Context context, int themeResId) : base(context) { Spec = new AlertSpec(); }
        public AlertDialog(Context context, AlertSpec spec) : base(context) { Spec = spec; Title = spec.Title; SetCancelable(spec.Cancelable); }
        protected AlertDialog(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { Spec = new AlertSpec(); }

        public AlertSpec Spec { get; }
        public string Message => Spec.Message;
        public ListView ListView { get { Build(); return list; } }

        public override ViewGroup ContentRoot { get { Build(); return root; } }

        void Build()
        {
            if (root != null) return;
            root = base.ContentRoot ?? new LinearLayout(Context) { Orientation = Orientation.Vertical };
            if (Spec.View == null && Spec.ViewLayout != 0) Spec.View = LayoutInflater.From(Context).Inflate(Spec.ViewLayout, null);
            if (Spec.View != null && Spec.View.Parent == null) root.AddView(Spec.View);
            if (Spec.Items != null || Spec.Adapter != null)
            {
                list = new ListView(Context) { Id = Android.Resource.Id.List };
                list.Adapter = Spec.Adapter ?? new ArrayAdapter<string>(Context, Android.Resource.Layout.SimpleListItem1, Spec.Items);
                if (Spec.CheckedItem >= -1) { list.ChoiceMode = ChoiceMode.Single; if (Spec.CheckedItem >= 0) list.SetItemChecked(Spec.CheckedItem, true); }
                if (Spec.CheckedItems != null) { list.ChoiceMode = ChoiceMode.Multiple; for (int i = 0; i < Spec.CheckedItems.Length; i++) list.SetItemChecked(i, Spec.CheckedItems[i]); }
                list.ItemClick += (s, e) => ClickItem(e.Position);
                root.AddView(list);
            }
            int[] ids = { Android.Resource.Id.Button1, Android.Resource.Id.Button2, Android.Resource.Id.Button3 };
            int[] which = { DialogInterface.ButtonPositive, DialogInterface.ButtonNegative, DialogInterface.ButtonNeutral };
            for (int i = 0; i < 3; i++)
            {
                buttons[i] = new Button(Context) { Id = ids[i], Text = Spec.ButtonText[i] ?? "", Visibility = Spec.ButtonText[i] == null ? ViewStates.Gone : ViewStates.Visible };
                int w = which[i];
                buttons[i].Click += (s, e) => Click(w);
                root.AddView(buttons[i]);
            }
        }

        public void SetMessage(string message) => Spec.Message = message;
        public void SetMessage(Java.Lang.ICharSequence message) => Spec.Message = message?.ToString();
        public override void SetTitle(string title) { base.SetTitle(title); Spec.Title = title; }
        public void SetView(View view) => Spec.View = view;
        /// <summary>
        /// Setting an icon does nothing here, while Android shows it in the dialog's title.
        /// </summary>
        public void SetIcon(int iconId) { }
        public void SetIcon(Drawable icon) { }
        public void SetButton(int whichButton, string text, EventHandler<DialogClickEventArgs> handler)
        {
            Spec.ButtonText[AlertSpec.Slot(whichButton)] = text; Spec.ButtonHandler[AlertSpec.Slot(whichButton)] = handler;
            if (root != null) { var b = buttons[AlertSpec.Slot(whichButton)]; b.Text = text; b.Visibility = ViewStates.Visible; }
        }
        public void SetButton(string text, EventHandler<DialogClickEventArgs> handler) => SetButton(DialogInterface.ButtonPositive, text, handler);
        public void SetButton2(string text, EventHandler<DialogClickEventArgs> handler) => SetButton(DialogInterface.ButtonNegative, text, handler);

        public override void Show()
        {
            base.Show();
            Build();
        }

        public override void Cancel()
        {
            Spec.CancelHandler?.Invoke(this, EventArgs.Empty);
            base.Cancel();
        }

        public override void Dismiss()
        {
            bool was = IsShowing;
            base.Dismiss();
            if (was) Spec.DismissHandler?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>A tap on a dialog button (DialogInterface.ButtonPositive/Negative/Neutral): runs its handler and closes.</summary>
        public void Click(int which)
        {
            var h = Spec.ButtonHandler[AlertSpec.Slot(which)];
            h?.Invoke(this, new DialogClickEventArgs(which));
            Dismiss();
        }

        /// <summary>A tap on list item <paramref name="position"/>.</summary>
        public void ClickItem(int position)
        {
            if (Spec.CheckedItems != null)
            {
                Spec.CheckedItems[position] = !Spec.CheckedItems[position];
                Spec.MultiHandler?.Invoke(this, new DialogMultiChoiceClickEventArgs(position, Spec.CheckedItems[position]));
                return;
            }
            if (Spec.CheckedItem >= -1) { Spec.CheckedItem = position; list?.SetItemChecked(position, true); }
            Spec.ItemHandler?.Invoke(this, new DialogClickEventArgs(position));
            if (Spec.CheckedItem < -1) Dismiss();
        }

        public override string Describe()
        {
            var parts = new[] { Spec.Title, Spec.Message }.Where(s => !string.IsNullOrEmpty(s)).ToList();
            if (Spec.Items != null) parts.Add("items: " + string.Join(" | ", Spec.Items));
            var b = Spec.ButtonText.Where(t => t != null).ToList();
            if (b.Count > 0) parts.Add("buttons: " + string.Join(" | ", b));
            return string.Join(" — ", parts);
        }

        public class Builder : Java.Lang.Object
        {
            readonly AlertSpec s = new AlertSpec();
            public Builder(Context context) { Context = context; }
            /// <summary>What the builder has collected (used by the support/androidx builders).</summary>
            public AlertSpec Spec => s;
            /// <summary>
            /// The theme id is ignored here, unlike Android, where dialogs built this way use that
            /// theme.
            /// </summary>
            public Builder(Context context, int themeResId) : this(context) { }
            public Context Context { get; }

            public Builder SetTitle(string title) { s.Title = title; return this; }
            public Builder SetTitle(int titleId) { s.Title = Context.GetString(titleId); return this; }
            public Builder SetTitle(Java.Lang.ICharSequence title) { s.Title = title?.ToString(); return this; }
            public Builder SetMessage(string message) { s.Message = message; return this; }
            public Builder SetMessage(int messageId) { s.Message = Context.GetString(messageId); return this; }
            public Builder SetMessage(Java.Lang.ICharSequence message) { s.Message = message?.ToString(); return this; }
            /// <summary>
            /// Both SetIcon overloads drop the icon here, while Android shows it in the title.
            /// </summary>
            public Builder SetIcon(int iconId) => this;
            public Builder SetIcon(Drawable icon) => this;
            public Builder SetView(View view) { s.View = view; return this; }
            public Builder SetView(int layoutResId) { s.ViewLayout = layoutResId; return this; }
            public Builder SetCancelable(bool cancelable) { s.Cancelable = cancelable; return this; }
            Builder Btn(int slot, string text, EventHandler<DialogClickEventArgs> h) { s.ButtonText[slot] = text; s.ButtonHandler[slot] = h; return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => Btn(0, text, handler);
            public Builder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler) => Btn(0, Context.GetString(textId), handler);
            public Builder SetPositiveButton(string text, IDialogInterfaceOnClickListener listener) => Btn(0, text, AlertSpec.Wrap(listener));
            public Builder SetPositiveButton(int textId, IDialogInterfaceOnClickListener listener) => Btn(0, Context.GetString(textId), AlertSpec.Wrap(listener));
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => Btn(1, text, handler);
            public Builder SetNegativeButton(int textId, EventHandler<DialogClickEventArgs> handler) => Btn(1, Context.GetString(textId), handler);
            public Builder SetNegativeButton(string text, IDialogInterfaceOnClickListener listener) => Btn(1, text, AlertSpec.Wrap(listener));
            public Builder SetNegativeButton(int textId, IDialogInterfaceOnClickListener listener) => Btn(1, Context.GetString(textId), AlertSpec.Wrap(listener));
            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) => Btn(2, text, handler);
            public Builder SetNeutralButton(int textId, EventHandler<DialogClickEventArgs> handler) => Btn(2, Context.GetString(textId), handler);
            public Builder SetNeutralButton(string text, IDialogInterfaceOnClickListener listener) => Btn(2, text, AlertSpec.Wrap(listener));
            public Builder SetItems(string[] items, EventHandler<DialogClickEventArgs> handler) { s.Items = items; s.ItemHandler = handler; return this; }
            public Builder SetItems(int itemsId, EventHandler<DialogClickEventArgs> handler) => SetItems(Context.Resources.GetStringArray(itemsId), handler);
            public Builder SetItems(string[] items, IDialogInterfaceOnClickListener listener) => SetItems(items, AlertSpec.Wrap(listener));
            public Builder SetAdapter(IListAdapter adapter, EventHandler<DialogClickEventArgs> handler) { s.Adapter = adapter; s.ItemHandler = handler; return this; }
            public Builder SetSingleChoiceItems(string[] items, int checkedItem, EventHandler<DialogClickEventArgs> handler) { s.Items = items; s.CheckedItem = checkedItem; s.ItemHandler = handler; return this; }
            public Builder SetSingleChoiceItems(int itemsId, int checkedItem, EventHandler<DialogClickEventArgs> handler) => SetSingleChoiceItems(Context.Resources.GetStringArray(itemsId), checkedItem, handler);
            public Builder SetSingleChoiceItems(IListAdapter adapter, int checkedItem, EventHandler<DialogClickEventArgs> handler) { s.Adapter = adapter; s.CheckedItem = checkedItem; s.ItemHandler = handler; return this; }
            public Builder SetMultiChoiceItems(string[] items, bool[] checkedItems, EventHandler<DialogMultiChoiceClickEventArgs> handler) { s.Items = items; s.CheckedItems = checkedItems ?? new bool[items.Length]; s.MultiHandler = handler; return this; }
            public Builder SetOnCancelListener(IDialogInterfaceOnCancelListener l) { s.CancelHandler = (a, b) => l.OnCancel((IDialogInterface)a); return this; }
            public Builder SetOnDismissListener(IDialogInterfaceOnDismissListener l) { s.DismissHandler = (a, b) => l.OnDismiss((IDialogInterface)a); return this; }
            public AlertDialog Create() => new AlertDialog(Context, s);
            public AlertDialog Show() { var d = Create(); d.Show(); return d; }
        }
    }
}
