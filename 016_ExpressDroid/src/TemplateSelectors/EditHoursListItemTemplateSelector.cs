/*
 * Picks a row layout for the edit-hours list by view-model type, with cell_timesheet as the
 * fallback. The layout id is used as the view type and is passed through unchanged as the layout.
 */
using MvvmCross.Droid.Support.V7.RecyclerView.ItemTemplates;
using Express.ViewModels;
using Express.ViewModels.MyJobs;
using Express.ViewModels.Profile;

namespace Express.Droid.TemplateSelectors
{
    public class EditHoursListItemTemplateSelector : MvxTemplateSelector<Express.ViewModels.ListItemViewModel>
    {
    #region MvxTemplateSelector implementation

    public override int GetItemLayoutId(int fromViewType)
    {
        return fromViewType;
    }

    protected override int SelectItemViewType(Express.ViewModels.ListItemViewModel forItemObject)
    {
        // Checks run in order and the first type that matches wins, so a type deriving from two of
        // these would get the earlier layout.
        if (forItemObject is EditShiftClockInOutViewModel)
            return Resource.Layout.myjobs_schedule_edit_hours_clockinout_item_template;
	    else if (forItemObject is EditShiftBreakViewModel)
			return Resource.Layout.cell_timesheet_break;
        else if (forItemObject is ProfileSettingButtonViewModel)
            return Resource.Layout.cell_add_button;

        return Resource.Layout.cell_timesheet;
    }

    #endregion
}
}
