// Stand-in for MvvmCross.Platforms.Android.Core.MvxAndroidSetupSingleton (MvvmCross 6.x): one setup per application -
// created from the setup type the application registered, initialised once (EnsureInitialized).
using System;
using Android.Content;

namespace MvvmCross.Platforms.Android.Core
{
    public class MvxAndroidSetupSingleton
    {
        private static MvxAndroidSetupSingleton _instance;
        private static Type _setupType;
        private readonly MvxAndroidSetup _setup;
        private bool _initialized;

        private MvxAndroidSetupSingleton(MvxAndroidSetup setup)
        {
            _setup = setup;
        }

        public MvxAndroidSetup Setup => _setup;

        public static void RegisterSetupType(Type setupType)
        {
            _setupType = setupType;
        }

        public static MvxAndroidSetupSingleton EnsureSingletonAvailable(Context applicationContext)
        {
            // a new application (a new start of the app in this process) gets a new setup
            if (_instance != null && ReferenceEquals(_instance._setup.ApplicationContext, applicationContext))
                return _instance;
            if (_instance != null && applicationContext == null)
                return _instance;
            if (_setupType == null)
                throw new InvalidOperationException("No setup type registered: the application must derive from MvxAndroidApplication<TSetup, TApp>");
            var setup = (MvxAndroidSetup)Activator.CreateInstance(_setupType);
            setup.PlatformInitialize(applicationContext);
            _instance = new MvxAndroidSetupSingleton(setup);
            return _instance;
        }

        public virtual void EnsureInitialized()
        {
            if (_initialized)
                return;
            _initialized = true;
            _setup.InitializePrimary();
            _setup.InitializeSecondary();
        }
    }
}
