// Stand-in for android.app.Application: the host creates the app's [Application] class once and calls OnCreate.
using System;
using Android.Content;
using Android.Runtime;

namespace Android.App
{
    public class Application : ContextWrapper
    {
        // the base context of the app (no separate ContextImpl here: the application context itself)
        public Application() { BaseContext = this; }
        protected Application(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { BaseContext = this; }

        /// <summary>
        /// With no application object, this falls back to the current activity, while Xamarin's
        /// Context gives the application context.
        /// </summary>
        public static Context Context => (Context)ActivityThread.Application ?? ActivityThread.Current;

        public virtual void OnCreate() { }
        public virtual void OnTerminate() { }
        public virtual void OnConfigurationChanged(Android.Content.Res.Configuration newConfig) { }

        /// <summary>Xamarin's name for the callbacks interface (nested in Application).</summary>
        public interface IActivityLifecycleCallbacks : Android.App.IActivityLifecycleCallbacks { }
        public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => ActivityLifecycle.Callbacks.Add(callback);
        public void UnregisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => ActivityLifecycle.Callbacks.Remove(callback);
    }

    public enum TrimMemory { Complete = 80, Moderate = 60, Background = 40, UiHidden = 20, RunningCritical = 15, RunningLow = 10, RunningModerate = 5 }

    public interface IActivityLifecycleCallbacks : IJavaObject
    {
        void OnActivityCreated(Activity activity, Android.OS.Bundle savedInstanceState);
        void OnActivityDestroyed(Activity activity);
        void OnActivityPaused(Activity activity);
        void OnActivityResumed(Activity activity);
        void OnActivitySaveInstanceState(Activity activity, Android.OS.Bundle outState);
        void OnActivityStarted(Activity activity);
        void OnActivityStopped(Activity activity);
    }

    public static class ActivityLifecycle
    {
        public static readonly System.Collections.Generic.List<IActivityLifecycleCallbacks> Callbacks = new System.Collections.Generic.List<IActivityLifecycleCallbacks>();
    }
}
