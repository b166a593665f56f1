// Stand-in for MvvmCross v3 Cirrious.CrossCore.Platform.IMvxBootstrapAction: run by Setup for each bootstrap class found in the app.
namespace Cirrious.CrossCore.Plugins
{
    public interface IMvxBootstrapAction
    {
        void Run();
    }
}
