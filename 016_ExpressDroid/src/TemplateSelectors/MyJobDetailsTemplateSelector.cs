/*
 * Lays out job detail rows: the shift section gets a header cell, the show-more section its own
 * cell, and every other view model the generic detail cell. The layout id is used as the view type
 * and passed through unchanged as the layout.
 */
using MvvmCross.Droid.Support.V7.RecyclerView.ItemTemplates;
using MvvmCross.ViewModels;

namespace Express.Droid.TemplateSelectors
{
    internal class MyJobDetailsTemplateSelector : MvxTemplateSelector<MvxViewModel>
    {
        #region MvxTemplateSelector implementation

        public override int GetItemLayoutId(int fromViewType)
        {
            return fromViewType;
        }

        protected override int SelectItemViewType(MvxViewModel forItemObject)
        {
            if (forItemObject is Express.ViewModels.MyJobs.JobDetailsSection.ShiftDetailsSectionViewModel)
                return Resource.Layout.cell_jobs_header;
            if (forItemObject is Express.ViewModels.MyJobs.JobDetailsSection.ShowMoreJobDetailSectionViewModel)
                return Resource.Layout.cell_jobs_show_more;
            return Resource.Layout.cell_jobs_detail;
        }

        #endregion
    }
}
