/*
 * Binds FAQ data to an expandable RecyclerView in which parent rows show a TitleQuestion and child
 * rows show its TitleAnswer, each inflated from its own layout. The base ExpandableRecyclerAdapter
 * decides when each create and bind override runs. The casts in the bind methods need the item
 * list to hold TitleQuestion parents whose children are TitleAnswer objects; any other type throws
 * InvalidCastException.
 */
using System.Collections.Generic;

using Android.Views;
using XamDroid.ExpandableRecyclerView;
using AppServices.ViewHolder;
using AppServices.Model;

namespace AppServices.Adapter
{
    public class ListFaqAdapter : ExpandableRecyclerAdapter<QuestionViewHolder, AnswerViewHolder>
    {
        private LayoutInflater _inflater;

        public ListFaqAdapter(Android.Content.Context context, List<IParentObject> itemList) : base(context, itemList)
        {
            // One inflater from the construction context serves both the parent and the child
            // layouts.
            _inflater = LayoutInflater.From(context);
        }

        public override void OnBindChildViewHolder(AnswerViewHolder childViewHolder, int position, object childObject)
        {
            TitleAnswer answer = (TitleAnswer)childObject;
            childViewHolder.lblAnswerTitle.Text = answer.AnswerTitle;
        }

        public override void OnBindParentViewHolder(QuestionViewHolder parentViewHolder, int position, object parentObject)
        {
            TitleQuestion question = (TitleQuestion)parentObject;
            parentViewHolder.lblQuestionTitle.Text = question.Question;
        }

        public override AnswerViewHolder OnCreateChildViewHolder(ViewGroup childViewGroup)
        {
            // attachToRoot is false because the RecyclerView adds the returned view to its parent
            // itself.
            var view = _inflater.Inflate(Resource.Layout.parent_child, childViewGroup, false);
            return new AnswerViewHolder(view);
        }

        public override QuestionViewHolder OnCreateParentViewHolder(ViewGroup parentViewGroup)
        {
            var view = _inflater.Inflate(Resource.Layout.parent_item, parentViewGroup, false);
            return new QuestionViewHolder(view);
        }
    }
}
