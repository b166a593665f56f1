// Stand-in for androidx.fragment.app Fragment: lifecycle driven by its FragmentManager; OnCreateView's view goes into the container.
using System;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace AndroidX.Fragment.App
{
    public class Fragment : Java.Lang.Object
    {
        FragmentManager childManager;
        public Fragment() { }
        protected Fragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public FragmentActivity Activity { get; internal set; }
        public Context Context => Activity;
        public View View { get; internal set; }
        public Bundle Arguments { get; set; }
        public string Tag { get; internal set; }
        public int Id { get; internal set; }
        public bool IsAdded { get; internal set; }
        public bool IsHidden { get; internal set; }
        public bool IsDetached { get; internal set; }
        public bool IsRemoving { get; internal set; }
        public bool IsResumed { get; internal set; }
        public bool IsVisible => IsAdded && !IsHidden && View != null && View.Visibility == ViewStates.Visible;
        public bool RetainInstance { get; set; }
        public bool HasOptionsMenu { get; private set; }
        public bool UserVisibleHint { get; set; } = true;
        public FragmentManager FragmentManager { get; internal set; }
        public FragmentManager ChildFragmentManager => childManager ??= new FragmentManager(Activity, this);
        public Fragment ParentFragment { get; internal set; }
        public Fragment TargetFragment { get; private set; }
        public int TargetRequestCode { get; private set; }
        public Android.Content.Res.Resources Resources => Activity.Resources;
        public LayoutInflater LayoutInflater => LayoutInflater.From(Activity);
        internal int StateInternal;

        public void SetHasOptionsMenu(bool hasMenu) => HasOptionsMenu = hasMenu;
        public void SetTargetFragment(Fragment fragment, int requestCode) { TargetFragment = fragment; TargetRequestCode = requestCode; }
        public FragmentActivity RequireActivity() => Activity ?? throw new Java.Lang.IllegalStateException("Fragment " + this + " not attached to an activity.");
        public Context RequireContext() => RequireActivity();
        public View RequireView() => View ?? throw new Java.Lang.IllegalStateException("Fragment " + this + " did not return a View from onCreateView().");
        public string GetString(int resId) => Resources.GetString(resId);
        public string GetString(int resId, params Java.Lang.Object[] formatArgs) => Resources.GetString(resId, formatArgs);
        public void StartActivity(Intent intent) => Activity.StartActivity(intent);
        public void StartActivityForResult(Intent intent, int requestCode) => Activity.StartActivityForResult(intent, requestCode);
        public void RequestPermissions(string[] permissions, int requestCode) =>
            ActivityThread.Post(() => OnRequestPermissionsResult(requestCode, permissions, Array.ConvertAll(permissions, p => Android.Content.PM.Permission.Granted)));

        public virtual void OnAttach(Context context) { }
        [Obsolete] public virtual void OnAttach(Android.App.Activity activity) { }
        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
        public virtual void OnViewCreated(View view, Bundle savedInstanceState) { }
        public virtual void OnActivityCreated(Bundle savedInstanceState) { }
        public virtual void OnStart() { }
        public virtual void OnResume() { }
        public virtual void OnPause() { }
        public virtual void OnStop() { }
        public virtual void OnDestroyView() { }
        public virtual void OnDestroy() { }
        public virtual void OnDetach() { }
        public virtual void OnHiddenChanged(bool hidden) { }
        public virtual void OnSaveInstanceState(Bundle outState) { }
        public virtual void OnActivityResult(int requestCode, [GeneratedEnum] Android.App.Result resultCode, Intent data) { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults) { }
        public virtual void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater) { }
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;
        public virtual void OnPrepareOptionsMenu(IMenu menu) { }
        public virtual void SetMenuVisibility(bool menuVisible) { }

        internal FragmentManager ChildManagerIfAny => childManager;
        internal ViewGroup ContainerInternal;
        internal virtual void BeforeCreateViewInternal() { }
        internal virtual void AfterViewCreatedInternal() { }
        internal virtual void BeforeViewDestroyedInternal() { }
        public override string ToString() => GetType().Name + (Tag != null ? " (" + Tag + ")" : "");
    }
}
