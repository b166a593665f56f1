using System.Windows.Input;
using Zenvafen.Ralvolor.Core.Localization;
using Cirrious.MvvmCross.ViewModels;

namespace Zenvafen.Ralvolor.Core.ViewModels
{
    /// <summary>
    /// About screen; the view fills in the version. The terms of use open from here in their
    /// "ABOUT" form, which only closes again.
    /// </summary>
    public class AboutViewModel : BaseViewModel
    {
        private MvxCommand _termOfUseCommand;

        public AboutViewModel()
        {
            _termOfUseCommand = new MvxCommand(OnTermOfUseCommand);
        }

        #region Getter texts

        public string Title
        {
            get { return Localizer.GetText("About"); }
        }

        public string TermOfUse
        {
            get { return Localizer.GetText("TitleTOU"); }
        }

        #endregion

        public ICommand TermOfUseCommand
        {
            get { return _termOfUseCommand; }
        }

        private void OnTermOfUseCommand()
        {
            ShowViewModel<TermOfUserViewModel>(new { srcName = "ABOUT" });
        }
    }
}
