/*
 * Draws a swipe-to-remove background and label image behind RecyclerView rows and forwards
 * completed swipes to an ISwipeableView. Init, called by the constructor, inflates the label
 * layout, measures it and renders it once into a bitmap. OnChildDraw paints the background across
 * the uncovered strip at the row's right edge and draws the bitmap centred vertically near that
 * edge, before the base class moves the row. Drawing and removal are both skipped while the host
 * reports swiping disabled, and dragging never reorders rows.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Droid.Support.V7.RecyclerView;

namespace Express.Droid.Callbacks
{
    public class SwipeCallback : ItemTouchHelper.SimpleCallback
    {
        private Drawable background;

        private Bitmap xMark;
        private int xMarkMargin;
        private bool initiated;
        private MvxRecyclerView recyclerView;
        private ISwipeableView ParentView;

        public SwipeCallback(int dragDirs, int swipeDirs, MvxRecyclerView recView, ISwipeableView pv) : base(dragDirs,
            swipeDirs)
        {
            recyclerView = recView;
            ParentView = pv;
            Init();
        }

        public override bool IsItemViewSwipeEnabled => ParentView.SwipeEnabled;


        /// <summary>
        /// Unspecified measure specs let the layout take its natural size; the drawing cache is
        /// copied into xMark so the bitmap remains after the cache is turned off and the view
        /// disposed.
        /// </summary>
        private void SetRemoveIcon()
        {
            View deleteLayout = ((LayoutInflater)Application.Context.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.recyclerview_swipe_item, null, false);
            deleteLayout.DrawingCacheEnabled = true;
            deleteLayout.FindViewById<TextView>(Resource.Id.recent_recyclerview_swipe_item_text).Text =
                ParentView.RemoveLabel;
            deleteLayout.Measure(View.MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified),
                View.MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified));
            deleteLayout.Layout(0, 0, deleteLayout.MeasuredWidth, deleteLayout.MeasuredHeight);
            deleteLayout.BuildDrawingCache();
            xMark = Bitmap.CreateBitmap(deleteLayout.DrawingCache);
            deleteLayout.DrawingCacheEnabled = false;
            deleteLayout.Dispose();
        }

        private void Init()
        {
            background = Application.Context.GetDrawable(Resource.Color.recyclerview_delete_background);

            SetRemoveIcon();
            xMarkMargin = 10;
            initiated = true;
        }

        public override bool OnMove(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder,
            RecyclerView.ViewHolder target)
        {
            return false;
        }

        public override void OnChildDraw(Canvas c, RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder,
            float dX, float dY, int actionState, bool isCurrentlyActive)
        {
            if (!ParentView.SwipeEnabled)
            {
                return;
            }

            var itemView = viewHolder.ItemView;

            // A row with no adapter position (-1) gets no background or label.
            if (viewHolder.AdapterPosition == -1)
            {
                return;
            }

            if (!initiated)
            {
                Init();
            }

            // dX is negative for a leftward swipe, so with Right 1080 and dX -200 the background
            // spans x 880 to 1080.
            background.SetBounds(itemView.Right + (int)dX, itemView.Top, itemView.Right, itemView.Bottom);
            background.Draw(c);
            var itemHeight = itemView.Bottom - itemView.Top;
            // The label slot is 60 dp converted to pixels; at density 3 that is 180, so with Right
            // 1080 the bitmap's left edge is 1080 - 10 - 180 = 890, and a 240-pixel row puts its
            // top 30 below the row's top.
            var intrinsicWidth = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 60, global::Android.App.Application.Context.Resources.DisplayMetrics);
            var xMarkLeft = itemView.Right - xMarkMargin - intrinsicWidth;
            var xMarkTop = itemView.Top + (itemHeight - intrinsicWidth) / 2;
            c.DrawBitmap(xMark, xMarkLeft, xMarkTop, new Paint());
            base.OnChildDraw(c, recyclerView, viewHolder, dX, dY, actionState, isCurrentlyActive);
        }
        
        public override void OnSwiped(RecyclerView.ViewHolder viewHolder, int direction)
        {
            if (!ParentView.SwipeEnabled)
            {
                return;
            }

            var position = viewHolder.AdapterPosition;
            ParentView.RemoveItem(position);
        }
    }
}
