/*
 * Abstract MvvmCross view model base for the screens below; it adds no state or behaviour of its
 * own.
 */
using Zenvafen.Ralvolor.Core.DataModel;
using Zenvafen.Ralvolor.Core.Helpers;
using Zenvafen.Ralvolor.Core.Localization;
using Cirrious.MvvmCross.ViewModels;

namespace Zenvafen.Ralvolor.Core.ViewModels
{
    public abstract class BaseViewModel : MvxViewModel
    {
        #region Constructor

        protected BaseViewModel()
        {
        }

        #endregion
    }
}
