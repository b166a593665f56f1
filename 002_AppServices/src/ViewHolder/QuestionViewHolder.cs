using Android.Views;
using Android.Widget;
using XamDroid.ExpandableRecyclerView;

namespace AppServices.ViewHolder
{
    /// <summary>
    /// FAQ row of a question (layout parent_item).
    /// </summary>
    public class QuestionViewHolder : ParentViewHolder
    {
        public TextView lblQuestionTitle;

        public QuestionViewHolder(View itemView) : base(itemView)
        {
            lblQuestionTitle = itemView.FindViewById<TextView>(Resource.Id.lblQuestionTitle);
        }
    }
}
