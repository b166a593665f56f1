/*
 * Instructions screen. Its constructor updates two Localizer flags, and ContentInstrList reads ten
 * localized instruction texts. Closing it opens the test screen first when
 * Localizer.IsStartTestCallInstruction() is true.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows.Input;
using Zenvafen.Ralvolor.Core.DataModel;
using Zenvafen.Ralvolor.Core.Localization;
using Zenvafen.Ralvolor.Core.Services;
using Cirrious.MvvmCross.ViewModels;

namespace Zenvafen.Ralvolor.Core.ViewModels
{
    public class InstructionViewModel : BaseViewModel
    {
        private List<string> instrCatalog = new List<string>();
        /// <summary>
        /// Each read creates a new command object.
        /// </summary>
        public ICommand CloseCommand { get { return new MvxCommand(OnCloseCommand); } }

        public InstructionViewModel()
        {
            Localizer.InstructionNerverShown(false);
            Localizer.UpdateInstrViewStatus(true);
        }

        #region Getter texts

        public string TitleInstr
        {
            get { return Localizer.GetText("TitleInstr"); }
        }

        public string TextBtInstrClose
        {
            get { return Localizer.GetText("TextBtInstrClose"); }
        }

        /// <summary>
        /// Takes the text key as given and returns its localized text.
        /// </summary>
        public string ContentInstr(string InstrIndex)
        {
            return Localizer.GetText(InstrIndex);
        }

        /// <summary>
        /// Each get appends ten more entries (ContentInstr1 to ContentInstr10, the keys the view reads) to the same list, so
        /// repeated reads return duplicates.
        /// </summary>
        public List<string> ContentInstrList
        {
            get
            {
                for (int i = 0; i < 10; i++)
                {
                    instrCatalog.Add(ContentInstr(string.Format("ContentInstr{0}", i + 1)));
                }
                return instrCatalog;
            }
        }

        #endregion

        private void OnCloseCommand()
        {
            // When this check is true, TestViewModel is shown before this screen closes; otherwise
            // the screen only closes.
            if(Localizer.IsStartTestCallInstruction())
            {
                ShowViewModel<TestViewModel>();
            }
            Close(this);
        }
    }
}
