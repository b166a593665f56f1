// Stand-in for android.app.Activity: the host runs its lifecycle; SetContentView inflates the app's layout;
// StartActivity/Finish go through the host's activity stack; UI-thread calls run on the host's UI queue.
using System;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public class Activity : ContextThemeWrapper
    {
        public void StartActivity(Intent intent, Bundle options) => StartActivity(intent);
        FrameLayout content;
        MenuImpl optionsMenu;
        string title;
        bool started, resumed;

        public Activity() { }
        protected Activity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        // ---- host side (used by ActivityThread / the AndroidHost driver) ----
        internal bool IsDestroyedInternal { get; private set; }
        internal bool FinishingInternal { get; set; }
        internal int RequestCodeInternal { get; set; } = -1;
        internal Activity CallerInternal { get; set; }
        internal Result ResultCodeInternal { get; private set; } = Result.Canceled;
        internal Intent ResultDataInternal { get; private set; }
        internal void AttachBaseContextInternal(Context c) => AttachBaseContext(c);
        /// <summary>Fragment managers of this activity (they follow its lifecycle, menu and back key).</summary>
        public readonly System.Collections.Generic.List<IFragmentHost> FragmentHosts = new System.Collections.Generic.List<IFragmentHost>();
        void Dispatch(string step) { foreach (var h in FragmentHosts.ToList()) h.OnActivityLifecycle(step); }
        internal void CreateInternal(Bundle b)
        {
            OnCreate(b);
            Dispatch("create");
            foreach (var cb in ActivityLifecycle.Callbacks.ToList()) cb.OnActivityCreated(this, b);
            // Android calls OnPostCreate after OnStart and OnRestoreInstanceState; here it runs
            // straight after OnCreate, before the activity has started.
            OnPostCreate(b);
        }
        internal void StartInternal() { if (started) return; started = true; OnStart(); Dispatch("start"); foreach (var cb in ActivityLifecycle.Callbacks.ToList()) cb.OnActivityStarted(this); }
        internal void RestartInternal() { if (started) return; OnRestart(); StartInternal(); }
        internal void ResumeInternal()
        {
            if (resumed) return; resumed = true; OnResume(); Dispatch("resume"); OnPostResume();
            foreach (var cb in ActivityLifecycle.Callbacks.ToList()) cb.OnActivityResumed(this);
            content?.ViewTreeObserver.RaiseGlobalLayout();
            content?.DrawFrame();
        }
        internal void PauseInternal() { if (!resumed) return; resumed = false; Dispatch("pause"); OnPause(); foreach (var cb in ActivityLifecycle.Callbacks.ToList()) cb.OnActivityPaused(this); }
        internal void StopInternal() { if (!started) return; started = false; Dispatch("stop"); OnStop(); foreach (var cb in ActivityLifecycle.Callbacks.ToList()) cb.OnActivityStopped(this); }
        internal void DestroyInternal() { IsDestroyedInternal = true; Dispatch("destroy"); OnDestroy(); foreach (var cb in ActivityLifecycle.Callbacks.ToList()) cb.OnActivityDestroyed(this); }
        internal void OnNewIntentInternal(Intent i) { PauseInternal(); OnNewIntent(i); ResumeInternal(); }
        internal void ActivityResultInternal(int requestCode, Result resultCode, Intent data) { OnActivityResult(requestCode, resultCode, data); foreach (var h in FragmentHosts.ToList()) h.ActivityResult(requestCode, resultCode, data); }

        /// <summary>Delivers a new intent as Android does for a running activity (e.g. an NFC tag tap).</summary>
        public void DeliverNewIntent(Intent intent) => OnNewIntentInternal(intent);
        public bool IsResumed => resumed;
        /// <summary>The content root (the view that SetContentView filled).</summary>
        public ViewGroup ContentRoot => content;

        /// <summary>The options menu as OnCreateOptionsMenu/OnPrepareOptionsMenu made it.</summary>
        public MenuImpl OptionsMenu
        {
            get
            {
                if (optionsMenu == null)
                {
                    optionsMenu = new MenuImpl(this);
                    // Android still asks the fragments for items when OnCreateOptionsMenu returns
                    // false; here false leaves the menu empty and the fragments are never asked.
                    if (!OnCreateOptionsMenu(optionsMenu)) { optionsMenu.Clear(); return optionsMenu; }
                    foreach (var h in FragmentHosts.ToList()) h.CreateOptionsMenu(optionsMenu, MenuInflater);
                }
                OnPrepareOptionsMenu(optionsMenu);
                return optionsMenu;
            }
        }

        /// <summary>Picks an options-menu item as a tap on it does.</summary>
        public bool SelectMenuItem(IMenuItem item)
        {
            if (item is MenuItemImpl mi && mi.ClickListener != null && mi.ClickListener.OnMenuItemClick(item)) return true;
            if (OnMenuItemSelected(0, item)) return true;
            return FragmentHosts.ToList().Any(h => h.OptionsItemSelected(item));
        }

        // ---- lifecycle ----
        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnPostCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnRestart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPostResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnNewIntent(Intent intent) { }
        public virtual Android.Views.View OnCreateView(string name, Context context, Android.Util.IAttributeSet attrs) => null;
        protected virtual void OnSaveInstanceState(Bundle outState) { }
        protected virtual void OnRestoreInstanceState(Bundle savedInstanceState) { }
        protected virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data) { }
        protected virtual void OnUserLeaveHint() { }
        public virtual void OnWindowFocusChanged(bool hasFocus) { }
        public virtual void OnConfigurationChanged(Android.Content.Res.Configuration newConfig) { }
        public virtual void OnBackPressed()
        {
            if (FragmentHosts.ToList().Any(h => h.PopBackStackImmediate())) return;
            Finish();
        }
        public virtual bool OnKeyDown([GeneratedEnum] Keycode keyCode, KeyEvent e)
        {
            // Android only starts tracking Back on key down and calls OnBackPressed on key up;
            // here it fires on key down.
            if (keyCode == Keycode.Back) { OnBackPressed(); return true; }
            return false;
        }
        public virtual bool OnKeyUp([GeneratedEnum] Keycode keyCode, KeyEvent e) => false;
        /// <summary>
        /// Android offers key events to the focused view first; here they reach only the activity's
        /// OnKeyDown and OnKeyUp, and any action other than Down counts as up.
        /// </summary>
        public virtual bool DispatchKeyEvent(KeyEvent e) => e.Action == KeyEventActions.Down ? OnKeyDown(e.KeyCode, e) : OnKeyUp(e.KeyCode, e);
        public virtual bool OnTouchEvent(MotionEvent e) => false;
        /// <summary>
        /// Views never see the touch here; Android calls OnTouchEvent only when no view has
        /// consumed it.
        /// </summary>
        public virtual bool DispatchTouchEvent(MotionEvent e) => OnTouchEvent(e);
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults) { }

        // ---- options menu ----
        public virtual bool OnCreateOptionsMenu(IMenu menu) => true;
        public virtual bool OnPrepareOptionsMenu(IMenu menu) => true;
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;
        public virtual bool OnMenuItemSelected(int featureId, IMenuItem item) => OnOptionsItemSelected(item);
        public virtual void InvalidateOptionsMenu() => optionsMenu = null;
        public virtual MenuInflater MenuInflater => new MenuInflater(this);

        // ---- content ----
        public virtual void SetContentView(int layoutResID)
        {
            EnsureContent();
            content.RemoveAllViews();
            LayoutInflater.Inflate(layoutResID, content, true);
            OnContentChanged();
        }
        public virtual void SetContentView(View view)
        {
            EnsureContent();
            content.RemoveAllViews();
            // Android throws when the view already has a parent; here the view is detached
            // silently.
            if (view.Parent is ViewGroup p) p.RemoveView(view);
            content.AddView(view);
            OnContentChanged();
        }
        public virtual void SetContentView(View view, ViewGroup.LayoutParams @params) { view.LayoutParameters = @params; SetContentView(view); }
        public virtual void OnContentChanged() { }
        void EnsureContent()
        {
            if (content != null) return;
            content = new FrameLayout(this) { Id = Android.Resource.Id.Content };
            Window.DecorView = content;
        }

        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);
        public virtual View FindViewById(int id) => content?.FindViewById(id);
        public virtual View CurrentFocus => FindFocus(content);
        static View FindFocus(View v)
        {
            if (v == null) return null;
            if (v.IsFocused) return v;
            if (v is ViewGroup g) foreach (var c in g.Children) { var f = FindFocus(c); if (f != null) return f; }
            return null;
        }

        Window window;
        public Window Window => window ??= new Window(this);
        public IWindowManager WindowManager => new WindowManagerImpl();
        public virtual LayoutInflater LayoutInflater => LayoutInflater.From(this);
        public Application Application => ActivityThread.Application;
        public Intent Intent { get; set; }
        public virtual bool IsFinishing => FinishingInternal;
        public bool IsDestroyed => IsDestroyedInternal;
        public Android.Content.PM.ScreenOrientation RequestedOrientation { get; set; }
        /// <summary>
        /// Never null here; Android returns null under a theme without an action bar.
        /// </summary>
        public virtual ActionBar ActionBar => actionBar ??= new ActionBar();
        ActionBar actionBar;
        public FragmentManager FragmentManager => fragmentManager ??= new FragmentManager(this);
        FragmentManager fragmentManager;
        public Activity Parent => null;

        public string Title
        {
            get => title ?? (GetType().GetCustomAttributes(typeof(ActivityAttribute), false).FirstOrDefault() as ActivityAttribute)?.Label;
            set => title = value;
        }
        public Java.Lang.ICharSequence TitleFormatted { get => new Java.Lang.String(Title); set => Title = value?.ToString(); }
        public void SetTitle(int titleId) => Title = GetString(titleId);
        /// <summary>
        /// Always true and has no effect, with no check that content is not yet set, which Android
        /// enforces by throwing.
        /// </summary>
        public bool RequestWindowFeature(WindowFeatures featureId) => true;
        public void OverridePendingTransition(int enterAnim, int exitAnim) { }

        // ---- navigation ----
        public virtual void StartActivityForResult(Intent intent, int requestCode)
        {
            if (intent.ComponentType != null && typeof(Activity).IsAssignableFrom(intent.ComponentType))
                ActivityThread.RunOnUi(() => ActivityThread.Launch(intent, this, requestCode));
            else { StartActivity(intent); DeviceApps.AnswerForResult(this, intent, requestCode); }
        }
        public void StartActivityForResult(Type activityType, int requestCode) => StartActivityForResult(new Intent(this, activityType), requestCode);
        public void SetResult(Result resultCode) { ResultCodeInternal = resultCode; }
        public void SetResult(Result resultCode, Intent data) { ResultCodeInternal = resultCode; ResultDataInternal = data; }

        public virtual void Finish()
        {
            if (FinishingInternal) return;
            FinishingInternal = true;
            ActivityThread.Post(() => ActivityThread.CompleteFinish(this));
        }
        public void FinishAffinity()
        {
            // Finishes every activity the host holds, whereas Android finishes only those below
            // this one in the same task with the same affinity.
            foreach (var a in ActivityThread.Activities.ToList()) a.Finish();
        }
        public bool MoveTaskToBack(bool nonRoot) => true;

        public void RunOnUiThread(Action action) => ActivityThread.RunOnUi(action);
        public void RunOnUiThread(Java.Lang.IRunnable action) => ActivityThread.RunOnUi(action.Run);

        public void RequestPermissions(string[] permissions, int requestCode)
        {
            // Every permission comes back Granted with no dialog, on a later turn of the UI queue.
            ActivityThread.Post(() => OnRequestPermissionsResult(requestCode, permissions, permissions.Select(p => Android.Content.PM.Permission.Granted).ToArray()));
        }
        public bool ShouldShowRequestPermissionRationale(string permission) => false;

        [Obsolete] public void ShowDialog(int id) { }
        public override string ToString() => GetType().FullName;

        sealed class WindowManagerImpl : Java.Lang.Object, IWindowManager
        {
            public Display DefaultDisplay => new Display();
            public void AddView(View view, ViewGroup.LayoutParams @params) { }
            public void RemoveView(View view) { }
            public void UpdateViewLayout(View view, ViewGroup.LayoutParams @params) { }
        }
    }
}
