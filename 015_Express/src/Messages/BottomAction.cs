/*
 * Actions a bottom bar can report; swipe delete is separate from delete.
 */
namespace Express.Messages
{
    public enum BottomAction
    {
        Cancel,
        Share,
        Apply,
        Save,
        Delete,
        SwipeDelete,
        Direction
    }
}
