/*
 * Host contract for swipe-to-remove: enable flag, label, row removal.
 */
namespace Express.Droid.Callbacks
{
    public interface ISwipeableView
    {
        void RemoveItem(int position);
        bool SwipeEnabled { get; }
        string RemoveLabel { get; }
    }
}
