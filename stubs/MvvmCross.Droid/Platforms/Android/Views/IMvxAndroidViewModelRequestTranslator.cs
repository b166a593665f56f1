// Stand-in for MvvmCross.Platforms.Android.Views.IMvxAndroidViewModelRequestTranslator (MvvmCross 6.x): the intent that
// shows a view model request (throws KeyNotFoundException when no view is registered for the view model).
using Android.Content;
using MvvmCross.ViewModels;

namespace MvvmCross.Platforms.Android.Views
{
    public interface IMvxAndroidViewModelRequestTranslator
    {
        Intent GetIntentFor(MvxViewModelRequest request);

        (Intent intent, int key) GetIntentWithKeyFor(IMvxViewModel existingViewModelToUse, MvxViewModelRequest request);
    }
}
