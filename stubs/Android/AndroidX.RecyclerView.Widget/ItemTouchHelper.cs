// Stand-in for androidx.recyclerview.widget.ItemTouchHelper: swipe/drag support; a swipe (Swipe(position, direction),
// host/test hook) goes to the callback's OnSwiped when swiping is enabled for that direction.
namespace AndroidX.RecyclerView.Widget
{
    public class ItemTouchHelper : Java.Lang.Object
    {
        public const int Left = 4;
        public const int Right = 8;
        public const int Up = 1;
        public const int Down = 2;

        readonly Callback callback;
        RecyclerView recyclerView;

        public ItemTouchHelper(Callback callback) { this.callback = callback; }

        /// <summary>
        /// This only stores the list, unlike the library, which hooks its touch handling so that
        /// touches start drags and swipes.
        /// </summary>
        public void AttachToRecyclerView(RecyclerView recyclerView) => this.recyclerView = recyclerView;

        /// <summary>Host/test hook: the user swipes the row at <paramref name="position"/>.</summary>
        public bool Swipe(int position, int direction)
        {
            var holder = recyclerView?.FindViewHolderForAdapterPosition(position);
            if (holder == null || !callback.IsItemViewSwipeEnabled) return false;
            if ((callback.GetSwipeDirs(recyclerView, holder) & direction) == 0) return false;
            callback.OnSwiped(holder, direction);
            return true;
        }

        public abstract class Callback : Java.Lang.Object
        {
            public virtual bool IsItemViewSwipeEnabled => true;
            public virtual int GetSwipeDirs(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder) => 0;
            public abstract bool OnMove(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, RecyclerView.ViewHolder target);
            public abstract void OnSwiped(RecyclerView.ViewHolder viewHolder, int direction);
            public virtual void OnChildDraw(Android.Graphics.Canvas c, RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, float dX, float dY, int actionState, bool isCurrentlyActive) { }
        }

        public abstract class SimpleCallback : Callback
        {
            /// <summary>
            /// dragDirs is kept but nothing drags here, so OnMove is never called.
            /// </summary>
            readonly int dragDirs, swipeDirs;
            protected SimpleCallback(int dragDirs, int swipeDirs) { this.dragDirs = dragDirs; this.swipeDirs = swipeDirs; }
            public override int GetSwipeDirs(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder) => swipeDirs;
        }
    }
}
