// Stand-in machinery: what an activity asks of its fragment managers (all three fragment families implement it).
namespace Android.Runtime
{
    public interface IFragmentHost
    {
        /// <summary>"create", "start", "resume", "pause", "stop", "destroy".</summary>
        void OnActivityLifecycle(string step);
        void CreateOptionsMenu(Android.Views.IMenu menu, Android.Views.MenuInflater inflater);
        bool OptionsItemSelected(Android.Views.IMenuItem item);
        bool PopBackStackImmediate();
        void ActivityResult(int requestCode, Android.App.Result resultCode, Android.Content.Intent data);
    }
}
