/*
 * Terms of use screen whose agree button depends on the source passed to Init. "LAUNCH" makes the
 * button open the connection screen and then close this one, and "ABOUT" makes it just close. The
 * button label follows the same source.
 */
using System.Linq.Expressions;
using System.Windows.Input;
using Zenvafen.Ralvolor.Core.DataModel;
using Zenvafen.Ralvolor.Core.Helpers;
using Zenvafen.Ralvolor.Core.Localization;
using Zenvafen.Ralvolor.Core.Services;
using Cirrious.MvvmCross.Plugins.File;
using Cirrious.MvvmCross.ViewModels;

namespace Zenvafen.Ralvolor.Core.ViewModels
{
    public class TermOfUserViewModel : BaseViewModel
    {
        private string _scrBefore;
        private ICommand _agreeCommand = null;

        public TermOfUserViewModel() { }

        /// <summary>
        /// Any other value, including null, leaves AgreeCommand null and the source unset, so the
        /// label falls back to the close text.
        /// </summary>
        public void Init(string srcName)
        {
            if ("LAUNCH".Equals(srcName))
            {
                _scrBefore = "LAUNCH";
                _agreeCommand = new MvxCommand(OnTouchOnAgree);
            } 
            else if ("ABOUT".Equals(srcName))
            {
                _scrBefore = "ABOUT";
                _agreeCommand = new MvxCommand(OnClose);
            }
        }


        public ICommand AgreeCommand
        {
            get { return _agreeCommand; }
        }

        #region Getter texts

        public string TermOfUse
        {
            get { return Localizer.GetText("TitleTOU"); }
        }

        public string TextBTTOU
        {
            get
            {
                // Only the LAUNCH source gets the agree label; every other case, including an
                // unset source, gets the close label.
                if ("LAUNCH".Equals(_scrBefore))
                {
                    return Localizer.GetText("TextBtTOU");
                }
                else
                {
                    return Localizer.GetText("TextBtTOU_Close");
                }
            }
        }

        public string ContentTOU
        {
            get { return StringHelper.FormatWithNewLine(Localizer.GetText("ContentTOU")); }  
        }
        #endregion
        
        /// <summary>
        /// Opens the connection screen and clears the loading status before this screen closes.
        /// </summary>
        private void OnTouchOnAgree()
        {
            ShowViewModel<ConnectionViewModel>();
            Localizer.UpdateLoadingStatus(false);
            OnClose();
        }

        private void OnClose()
        {
            Close(this);
        }
    }
}
