/*
 * Gives saved skills the cell_vehicle layout and unsaved ones skill_item_template. The layout
 * resource id is used as the view type, so GetItemLayoutId returns it unchanged.
 */
using Express.ViewModels;
using MvvmCross.Droid.Support.V7.RecyclerView.ItemTemplates;

namespace Express.Droid.TemplateSelectors
{
    public class AddSkillItemTemplateSelector : MvxTemplateSelector<SkillViewModel>
    {
        #region MvxTemplateSelector implementation

        public override int GetItemLayoutId(int fromViewType)
        {
            return fromViewType;
        }

        protected override int SelectItemViewType(SkillViewModel forItemObject)
        {
            if(forItemObject.Saved)
                return Resource.Layout.cell_vehicle;

            return Resource.Layout.skill_item_template;
        }

        #endregion
    }
}
