/*
 * Maps each profile settings row view model to its cell layout: add button, switch, completion,
 * pay statement summary, availability summary, sweepstake or next shift. The layout id is used as
 * the view type, and GetItemLayoutId returns it unchanged.
 */
using MvvmCross.Droid.Support.V7.RecyclerView.ItemTemplates;
using Express.ViewModels;
using Express.ViewModels.Profile;

namespace Express.Droid.TemplateSelectors
{
    public class ProfileSettingsListItemTemplateSelector : MvxTemplateSelector<Express.ViewModels.ListItemViewModel>
    {
        #region MvxTemplateSelector implementation

        public override int GetItemLayoutId(int fromViewType)
        {
            return fromViewType;
        }

        protected override int SelectItemViewType(Express.ViewModels.ListItemViewModel forItemObject)
        {
            // Type checks run top to bottom and stop at the first match, so the order only matters
            // for a type that derives from more than one of these.
            if (forItemObject is ProfileSettingButtonViewModel)
                return Resource.Layout.cell_add_button;
            else if (forItemObject is ProfileSettingSwitchViewModel)
                return Resource.Layout.cell_switch;
            else if (forItemObject is ProfileCompletionViewModel)
                return Resource.Layout.cell_profile_completion;
            else if (forItemObject is PayStatementSummaryViewModel)
                return Resource.Layout.cell_pay_statement_summary;
            else if (forItemObject is AvailabilityStatusSummaryViewModel)
                return Resource.Layout.cell_availability_status_summary;
            else if (forItemObject is SweepstakeListItemViewModel)
                return Resource.Layout.cell_profile_sweepstake;
            else if (forItemObject is ProfileNextShiftViewModel)
                return Resource.Layout.cell_profile_next_shift;

            // Any list item not matched above gets the my-jobs cell layout.
            return Resource.Layout.cell_my_jobs;
        }

        #endregion
    }
}
