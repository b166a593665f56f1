/*
 * Chooses timeline row layouts: info items get the info cell, while events and any other timeline
 * item get the standard cell. The layout id is used as the view type and passed through unchanged.
 */
using MvvmCross.Droid.Support.V7.RecyclerView.ItemTemplates;
using Express.ViewModels.MyJobs;

namespace Express.Droid.TemplateSelectors
{
    internal class TimelineItemTemplateSelector : MvxTemplateSelector<Express.ViewModels.MyJobs.ITimelineItem>
    {
        #region MvxTemplateSelector implementation

        public override int GetItemLayoutId(int fromViewType)
        {
            return fromViewType;
        }

        protected override int SelectItemViewType(Express.ViewModels.MyJobs.ITimelineItem forItemObject)
        {
            if (forItemObject is TimelineEventViewModel)
                return Resource.Layout.cell_timeline_item;
            else if (forItemObject is TimelineInfoViewModel)
                return Resource.Layout.cell_timeline_item_info;

            // Unrecognised timeline items share the event layout.
            return Resource.Layout.cell_timeline_item;
        }

        #endregion
    }
}
