/*
 * Shows a FAQ item with the answer layout when it is expanded and the question layout when it is
 * not. The chosen layout id is used as the view type and returned unchanged as the layout.
 */
using Express.Droid.Helpers;
using Express.ViewModels.Profile.Resources;
using MvvmCross.Droid.Support.V7.RecyclerView.ItemTemplates;

namespace Express.Droid.TemplateSelectors
{
    public class FaqItemTemplateSelector : MvxTemplateSelector<FaqItemViewModel>
    {
        #region MvxTemplateSelector implementation

        public override int GetItemLayoutId(int fromViewType)
        {
            return fromViewType;
        }

        protected override int SelectItemViewType(FaqItemViewModel faqListItem)
        {
            if (faqListItem.IsExpanded)
                return Resource.Layout.cell_faq_answer;

            return Resource.Layout.cell_faq_question;
        }

        #endregion
    }
}
