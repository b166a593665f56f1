/*
 * Picks education list layouts by view-model type: the high-school section header, the add button,
 * or cell_education for any other item. The layout id is used as the view type and returned
 * unchanged as the layout.
 */
using Express.Droid.Helpers;
using Express.ViewModels.Profile.Education;
using MvvmCross.Droid.Support.V7.RecyclerView.ItemTemplates;

namespace Express.Droid.TemplateSelectors
{
    public class EducationTrainingListItemTemplateSelector : MvxTemplateSelector<Express.ViewModels.ListItemViewModel>
    {
        public override int GetItemLayoutId(int fromViewType)
        {
            return fromViewType;
        }

        protected override int SelectItemViewType(Express.ViewModels.ListItemViewModel forItemObject)
        {
            if (forItemObject is Express.ViewModels.Profile.Education.EducationHighSchoolSectionViewModel)
                return Resource.Layout.cell_education_section;

            if (forItemObject is AddEducationButtonViewModel)
                return Resource.Layout.cell_add_education_button;

            return Resource.Layout.cell_education;
        }
    }
}
