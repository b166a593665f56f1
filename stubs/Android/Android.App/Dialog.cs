// Stand-in for android.app.Dialog: Show/Dismiss register it with the host, which lists and drives the shown dialog.
using System;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        /// <summary>
        /// This always returns true and changes nothing, while Android applies the feature to the
        /// window and reports whether it is supported.
        /// </summary>
        public bool RequestWindowFeature(int featureId) => true;
        FrameLayout content;
        bool created;
        IDialogInterfaceOnDismissListener dismissListener;
        IDialogInterfaceOnCancelListener cancelListener;

        public Dialog(Context context) { Context = context; OwnerActivity = context as Activity ?? ActivityThread.Current; }
        /// <summary>
        /// The theme id is ignored, unlike Android.
        /// </summary>
        public Dialog(Context context, int themeResId) : this(context) { }
        protected Dialog(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { OwnerActivity = ActivityThread.Current; Context = OwnerActivity; }

        public Context Context { get; }
        public Activity OwnerActivity { get; set; }
        public bool IsShowing { get; private set; }
        public bool Cancelable { get; private set; } = true;
        public string Title { get; set; }
        Window window;
        public Window Window => window ??= new Window(Context);
        public LayoutInflater LayoutInflater => LayoutInflater.From(Context);
        /// <summary>The dialog's content view (for the host's screen dump); null when it has none.</summary>
        public virtual ViewGroup ContentRoot => content;

        public event EventHandler DismissEvent;
        public event EventHandler CancelEvent;
        public event EventHandler ShowEvent;

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnStop() { }

        public virtual void Show()
        {
            if (!created) { created = true; OnCreate(null); }
            if (IsShowing) return;
            IsShowing = true;
            lock (ActivityThread.Dialogs) { ActivityThread.Dialogs.Remove(this); ActivityThread.Dialogs.Add(this); }
            OnStart();
            ShowEvent?.Invoke(this, EventArgs.Empty);
            ActivityThread.Print("[dialog] " + Describe());
        }

        /// <summary>One line saying what the dialog shows (for the host).</summary>
        public virtual string Describe() => Title ?? GetType().Name;

        public virtual void Dismiss()
        {
            if (!IsShowing) return;
            IsShowing = false;
            lock (ActivityThread.Dialogs) ActivityThread.Dialogs.Remove(this);
            OnStop();
            // The dismiss listener and event run synchronously inside Dismiss here, while Android
            // posts a dismiss message that runs later.
            dismissListener?.OnDismiss(this);
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }
        public void Hide() { IsShowing = false; lock (ActivityThread.Dialogs) ActivityThread.Dialogs.Remove(this); }
        public virtual void Cancel()
        {
            cancelListener?.OnCancel(this);
            CancelEvent?.Invoke(this, EventArgs.Empty);
            Dismiss();
        }
        /// <summary>What the back key does to a shown dialog.</summary>
        public virtual void OnBackPressed() { if (Cancelable) Cancel(); }

        public void SetCancelable(bool flag) => Cancelable = flag;
        /// <summary>
        /// This is ignored here, while Android cancels the dialog on an outside touch.
        /// </summary>
        public void SetCanceledOnTouchOutside(bool cancel) { }
        public virtual void SetTitle(string title) => Title = title;
        public virtual void SetTitle(int titleId) => Title = Context.GetString(titleId);
        public void SetOnDismissListener(IDialogInterfaceOnDismissListener l) => dismissListener = l;
        public void SetOnCancelListener(IDialogInterfaceOnCancelListener l) => cancelListener = l;

        public virtual void SetContentView(int layoutResID) { Ensure(); content.RemoveAllViews(); LayoutInflater.Inflate(layoutResID, content, true); }
        public virtual void SetContentView(View view) { Ensure(); content.RemoveAllViews(); content.AddView(view); }
        public virtual void SetContentView(View view, ViewGroup.LayoutParams @params) { view.LayoutParameters = @params; SetContentView(view); }
        void Ensure() { if (content == null) content = new FrameLayout(Context); }

        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);
        public virtual View FindViewById(int id) { if (!created) { created = true; OnCreate(null); } return ContentRoot?.FindViewById(id); }
    }
}
