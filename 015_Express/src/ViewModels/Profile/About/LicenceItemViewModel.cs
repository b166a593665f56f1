/*
 * A selectable list row for one licence, titled by the licence's own title. Tapping the row runs
 * and awaits the asynchronous handler given to the constructor. The row starts unhighlighted and
 * shows a details indicator.
 */
namespace Express.ViewModels.Profile.About
{
    using Express.Models.Profile;
    using MvvmCross.Commands;
    using System;
    using System.Threading.Tasks;

    public class LicenceItemViewModel : ListItemViewModel
    {
        public override string Title => LicenceInfo.Title;

        public LicenceInfo LicenceInfo { get; }

        public LicenceItemViewModel(LicenceInfo item, Func<Task> tapHandler)
        {
            LicenceInfo = item;
            // The handler is captured here and only runs when the row is selected, not during
            // construction.
            SelectionCommand = new MvxAsyncCommand(() => OpenWebViewWithLicence(tapHandler));
            IsHighlighted = false;
            CanSelect = true;
            Indicator = ListItemIndicator.DetailsNoIdent;
            SelectionStyle = ListItemSelectionStyle.Default;
        }

        private async Task OpenWebViewWithLicence(Func<Task> openWebViewHandler)
        {
            await openWebViewHandler();
        }
    }
}
