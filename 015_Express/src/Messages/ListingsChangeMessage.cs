/*
 * A messenger message naming one listings step from ListingsAction, such as showing or hiding the
 * table or the bottom view, or deselecting a pin.
 */
using MvvmCross.Plugin.Messenger;

namespace Express.Messages
{
    public class ListingsChangeMessage : MvxMessage
    {
        public enum ListingsAction
        {
            HideTable, ShowTable, ShowBottomView, HideBottomView, DeselectPin
        }

       
        public ListingsAction NextAction;

        public ListingsChangeMessage(object sender, ListingsAction action) : base(sender)
        {
            NextAction = action;
        }
    }
}
