/*
 * Holds question and answer text for an expandable list: TitleQuestion implements IParentObject
 * and exposes its children through ChildObjectList.
 */
using System.Collections.Generic;
using XamDroid.ExpandableRecyclerView;

namespace AppServices.Model
{
    public class TitleQuestion : IParentObject
    {
        public TitleQuestion(string question)
        {
            Question = question;
        }
        public string Question { get; set; }

        /// <summary>
        /// Stays null until ChildObjectList is set; the constructor does not create it.
        /// </summary>
        private List<object> _childrenList;

        public List<object> ChildObjectList
        {
            get { return _childrenList; }
            set { _childrenList = value; }
        }
    }

    public class TitleAnswer
    {
        public TitleAnswer(string answer)
        {
            AnswerTitle = answer;
        }
        public string AnswerTitle { get; set; }
    }
}
