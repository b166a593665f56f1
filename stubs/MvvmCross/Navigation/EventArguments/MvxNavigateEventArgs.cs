// Stand-in for MvvmCross.Navigation.EventArguments.MvxNavigateEventArgs (MvvmCross 6.x).
using System;
using MvvmCross.ViewModels;

namespace MvvmCross.Navigation.EventArguments
{
    public class MvxNavigateEventArgs : EventArgs, IMvxNavigateEventArgs
    {
        public MvxNavigateEventArgs(IMvxViewModel viewModel, NavigationMode mode)
        {
            ViewModel = viewModel;
            Mode = mode;
        }

        public IMvxViewModel ViewModel { get; set; }

        public NavigationMode Mode { get; set; }
    }
}
