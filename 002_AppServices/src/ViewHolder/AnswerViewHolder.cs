using Android.Views;
using Android.Widget;
using XamDroid.ExpandableRecyclerView;

namespace AppServices.ViewHolder
{
    /// <summary>
    /// FAQ row of an answer (layout parent_child).
    /// </summary>
    public class AnswerViewHolder : ChildViewHolder
    {
        public TextView lblAnswerTitle;

        public AnswerViewHolder(View itemView) : base(itemView)
        {
            lblAnswerTitle = itemView.FindViewById<TextView>(Resource.Id.lblAnswerTitle);
        }
    }
}
