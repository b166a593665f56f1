using MvvmCross.ViewModels;

namespace Express.Extensions
{
    public static class MvxExtensions
    {
        /// <summary>
        /// Creates and initializes a view model of the given type through the loader, with no
        /// parameters or saved state.
        /// </summary>
        public static T LoadViewModel<T>(this IMvxViewModelLoader loader) where T : IMvxViewModel
            => (T)loader.LoadViewModel(MvxViewModelRequest.GetDefaultRequest(typeof(T)), null, null);
    }
}
