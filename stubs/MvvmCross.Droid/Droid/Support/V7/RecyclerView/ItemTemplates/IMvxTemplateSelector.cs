// Stand-in for MvvmCross.Droid.Support.V7.RecyclerView.ItemTemplates.IMvxTemplateSelector (MvvmCross 6.x): picks a view
// type for an item and the layout for a view type.
namespace MvvmCross.Droid.Support.V7.RecyclerView.ItemTemplates
{
    public interface IMvxTemplateSelector
    {
        int ItemTemplateId { get; set; }

        int GetItemViewType(object forItemObject);

        int GetItemLayoutId(int fromViewType);
    }
}
