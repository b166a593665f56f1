/*
 * Picks the my-jobs list layout for summary, next-shift, unsubmitted-timesheet and interview
 * items. The layout id is used as the view type and returned unchanged by GetItemLayoutId.
 */
using MvvmCross.Droid.Support.V7.RecyclerView.ItemTemplates;
using Express.ViewModels;
using Express.ViewModels.MyJobs;

namespace Express.Droid.TemplateSelectors
{
    public class MyJobListItemTemplateSelector : MvxTemplateSelector<Express.ViewModels.ListItemViewModel>
    {
        #region MvxTemplateSelector implementation

        public override int GetItemLayoutId(int fromViewType)
        {
            return fromViewType;
        }

        protected override int SelectItemViewType(Express.ViewModels.ListItemViewModel forItemObject)
        {
            if (forItemObject is MyJobSummaryViewModel)
                return Resource.Layout.cell_job_summary;
            else if (forItemObject is MyJobNextShiftViewModel)
                return Resource.Layout.cell_my_shift;
            else if (forItemObject is MyJobUnsubmittedTimesheetViewModel)
                return Resource.Layout.cell_unsubmitted_timesheet;
            else if (forItemObject is MyJobInterviewViewModel)
                return Resource.Layout.cell_job_upcomming_interview;

            // Items matching none of the four types produce -1, which GetItemLayoutId passes
            // through as the layout id unchanged.
            return -1;
        }

        #endregion
    }
}
