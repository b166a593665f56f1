/*
 * One selectable option in a dialog, with a title, display flags and the handler to run when it is
 * chosen.
 */
using System;

namespace Express.Models
{
    public class DialogOption
    {
        public string DialogId { get; set; }
        public string Title { get; set; }
        public bool IsDestructive { get; set; }
        public bool IsHighlighted { get; set; }
        public EventHandler SelectionHandler { get; set; }

        /// <summary>
        /// Neither constructor sets IsDestructive, DialogId or SelectionHandler, so these stay
        /// false or null until assigned.
        /// </summary>
        public DialogOption(string title)
        {
            Title = title;
        }

        public DialogOption(string title, bool isHighlighted)
        {
            Title = title;
            IsHighlighted = isHighlighted;
        }
    }
}
