/*
 * Chooses the job or office cell for search results by view-model type. Any other object also gets
 * the job layout. The layout id is used as the view type and returned unchanged by
 * GetItemLayoutId.
 */
using Express.ViewModels.Search;
using MvvmCross.Droid.Support.V7.RecyclerView.ItemTemplates;

namespace Express.Droid.TemplateSelectors
{
    public class JobOrOfficeResponseTemplateSelector : MvxTemplateSelector<object>
    {
        public const int JobCellHeight = 125;
        public const int OfficeCellHeight = 137;

        #region MvxTemplateSelector implementation

        public override int GetItemLayoutId(int fromViewType)
        {
            return fromViewType;
        }

        protected override int SelectItemViewType(object forItemObject)
        {
            if (forItemObject is JobResponseViewModel)
                return Resource.Layout.cell_jobs;
            else if (forItemObject is OfficeResponseViewModel)
                return Resource.Layout.cell_office;

            // Unknown item types reuse the job cell.
            return Resource.Layout.cell_jobs;
        }

        #endregion
    }
}
