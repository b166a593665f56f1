// Stand-in for MvvmCross.ViewModels.MvxViewModelInstanceRequest (MvvmCross 6.x): a request that carries the
// already-loaded view model.
using System;

namespace MvvmCross.ViewModels
{
    public class MvxViewModelInstanceRequest : MvxViewModelRequest
    {
        public MvxViewModelInstanceRequest(Type viewModelType)
            : base(viewModelType)
        {
        }

        public MvxViewModelInstanceRequest(IMvxViewModel viewModelInstance)
            : base(viewModelInstance.GetType())
        {
            ViewModelInstance = viewModelInstance;
        }

        public IMvxViewModel ViewModelInstance { get; set; }
    }
}
