// Stand-in for MvvmCross.Platforms.Android.Views.IMvxAndroidViewModelLoader (MvvmCross 6.x): the view model an activity
// is created for, from its intent.
using System;
using Android.Content;
using MvvmCross.ViewModels;

namespace MvvmCross.Platforms.Android.Views
{
    public interface IMvxAndroidViewModelLoader
    {
        IMvxViewModel Load(Intent intent, IMvxBundle savedState, Type viewModelTypeHint);
    }
}
