/*
 * An ImageView with one-finger drag and two-finger pinch zoom, done by editing its image matrix.
 * It listens to its own touches: a first finger arms drag mode, a second finger more than 10 px
 * away arms zoom mode, and Move events go to Drag or Zoom. Both reset the matrix to the one saved
 * when the gesture began and apply the total change since then. Lifting a finger re-fits the
 * bitmap when the last cached scale is 1 or below, and Zoom decides whether dragging is allowed by
 * comparing the scaled bitmap with the view size.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Express.Droid.CustomControls
{
    public class ZoomImageView : ImageView, View.IOnTouchListener
    {
        /// <summary>
        /// Touch modes held in mode: no gesture, one-finger drag, two-finger zoom.
        /// </summary>
        private static int NONE = 0;
        private static int DRAG = 1;
        private static int ZOOM = 2;

        private int mode = NONE;

        private Matrix matrix = new Matrix();
        private Matrix savedMatrix = new Matrix();
        private PointF mStartPoint = new PointF();
        private PointF mMiddlePoint = new PointF();
        private Point mBitmapMiddlePoint = new Point();
        private float oldDist = 1f;
        /// <summary>
        /// Cache of the 3x3 matrix, refilled by CenterImage, Drag and Zoom; the Up handler reads
        /// whatever was stored last.
        /// </summary>
        private float[] matrixValues = new float[9];
        /// <summary>
        /// -1 until OnSizeChanged supplies the view's size.
        /// </summary>
        private int mViewWidth = -1;
        private int mViewHeight = -1;
        private float scale;
        private int mBitmapWidth = -1;
        private int mBitmapHeight = -1;
        private float oldmEventX;
        private float oldmEventY;
        private float oldStartPointX;
        private float oldStartPointY;

        /// <summary>
        /// Set only by Zoom; Drag moves nothing until a zoom leaves the scaled bitmap larger than
        /// the view on some axis.
        /// </summary>
        private bool mDraggable;

        public ZoomImageView(Context context) : base(context, null, 0)
        {
            SetOnTouchListener(this);
        }

        public ZoomImageView(Context context, IAttributeSet attrs) : base(context, attrs, 0)
        {
            SetOnTouchListener(this);
        }

        public ZoomImageView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            SetOnTouchListener(this);
        }

        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);
            mViewWidth = w;
            mViewHeight = h;
        }

        public override void SetImageBitmap(Bitmap bitmap)
        {
            // A null bitmap is ignored and the current image and sizes stay.
            if (bitmap != null)
            {
                base.SetImageBitmap(bitmap);
                mBitmapWidth = bitmap.Width;
                mBitmapHeight = bitmap.Height;

                CenterImage();
            }            
        }

        private void CenterImage()
        {
            RectF mDrawableRect = new RectF(0 ,0,mBitmapWidth,mBitmapHeight);
            RectF mViewRect = new RectF(0, 0,
                    Resources.DisplayMetrics.WidthPixels,
                    Resources.DisplayMetrics.HeightPixels);
            // Fits the bitmap into the display's full pixel size, not the view's, keeping aspect
            // ratio and aligning top-left; a 1000x500 bitmap on a 1080x1920 display gets scale
            // 1.08 and covers 1080x540.
            matrix.SetRectToRect(mDrawableRect, mViewRect,  Matrix.ScaleToFit.Start);
            matrix.GetValues(matrixValues);
            ImageMatrix = matrix;
        }

        public bool OnTouch(View v, MotionEvent mmEvent)
        {
            switch (mmEvent.Action & MotionEventActions.MaskAction)
            {
                case MotionEventActions.Down:
                    //first finger down only
                    savedMatrix.Set(matrix);
                    mStartPoint.Set(mmEvent.GetX(), mmEvent.GetY());
                    //changes the mode to the drag 
                    mode = DRAG;
                    break;

                case MotionEventActions.PointerDown:
                    oldDist = Spacing(mmEvent);

                    //more than one finger
                    if (oldDist > 10f)
                    {
                        savedMatrix.Set(matrix);
                        MidPoint(mMiddlePoint, mmEvent);
                        //changes the  mode to zoom
                        mode = ZOOM;
                    }
                    break;
                case MotionEventActions.Up:
                case MotionEventActions.PointerUp:
                    mode = NONE;

                    // Any lifted finger ends the gesture; when the cached X scale is at most 1 the
                    // image snaps back to the fitted position.
                    if (matrixValues[Matrix.MscaleX] <= 1)
                    {
                        CenterImage();
                    }
                    break;

                case MotionEventActions.Move:
                    if (mode == DRAG)
                    {
                        Drag(mmEvent);
                    }
                    else if (mode == ZOOM)
                    {
                        Zoom(mmEvent);
                    }
                    break;
            }

            // Consuming every event keeps the later Move and Up events of the gesture coming to
            // this listener.
            return true;
        }

        public void Drag(MotionEvent mEvent)
        {          
            matrix.GetValues(matrixValues);

            float left = matrixValues[Matrix.MtransX];
            float top = matrixValues[Matrix.MtransY];
            // bottom and right are how far the scaled bitmap reaches past the view's bottom and
            // right edges; both use the X scale, since zooming scales both axes equally.
            float bottom= (top +((matrixValues[Matrix.MscaleX]) * mBitmapHeight)) - mViewHeight;
            float right = (left +((matrixValues[Matrix.MscaleX]) * mBitmapWidth)) - mViewWidth;

            float mEventX = mEvent.GetX();
            float mEventY = mEvent.GetY();
            float mDistanceX = mEventX - mStartPoint.X;
            float mDistanceY = mEventY - mStartPoint.Y;

            // Edge checks for the pending offset; with left at -200 and a 250 px drag,
            // checkMinLeft is 50.
            float checkMinLeft = ((left < 0 ? mDistanceX : -mDistanceX) + left);
            float checkMaxRight = mDistanceX + right;
            float checkMinTop = ((top < 0 ? mDistanceY : -mDistanceY) + top);
            float checkMaxBottom = mDistanceY + bottom;

            bool x = true;
            bool y = true;

            // If only one edge on an axis is passed, the last accepted event position and start
            // point are restored, holding that axis still; if both are passed, the axis is not
            // moved.
            if (checkMaxRight < 0 || checkMinLeft > 0)
            {
                //left and right reach bitmap edge
                if (checkMaxRight < 0 && checkMinLeft > 0)
                {
                    x = false;
                }
                else
                {
                    mEventX = oldmEventX;
                    mStartPoint.X = oldStartPointX;
                }
            }

            if (checkMaxBottom < 0 || checkMinTop > 0)
            {
                //top and bottom reach bitmap edge
                if (checkMaxBottom < 0 && checkMinTop > 0)
                {
                    y = false;
                }
                else
                {
                    mEventY = oldmEventY;
                    mStartPoint.Y = oldStartPointY;
                }
            }

            if (mDraggable)
            {
                // The offset is the total distance from mStartPoint, applied to the matrix saved
                // at gesture start, not the last step.
                matrix.Set(savedMatrix);
                matrix.PostTranslate(x ? mEventX - mStartPoint.X  : 0, y? mEventY - mStartPoint.Y : 0);
                ImageMatrix = matrix;

                // Only axes that moved update the stored values used when an edge is reached.
                if (x)
                    oldmEventX = mEventX;

                if (y)
                    oldmEventY = mEventY;

                if (x)
                    oldStartPointX = mStartPoint.X;

                if (y)
                    oldStartPointY = mStartPoint.Y;
            }
        }



        public void Zoom(MotionEvent mEvent)
        {
           
            matrix.GetValues(matrixValues);

            float newDist = Spacing(mEvent);

            float bitmapWidth = matrixValues[Matrix.MscaleX] * mBitmapWidth;
            float bitmapHeight = matrixValues[Matrix.MscaleX] * mBitmapHeight;

            // Spreading fingers always zooms; pinching in is allowed only while the cached scale
            // is at least 1.
            if (newDist > oldDist || matrixValues[Matrix.MscaleX] >= 1)
            {
                // Uses the size from before this step's scale, so the flag reflects the previous
                // zoom level.
                if (bitmapWidth > mViewWidth || bitmapHeight > mViewHeight)
                    mDraggable = true;
                else
                    mDraggable = false;

                // Integer division: a view 1081 px wide gets center 540.
                float viewCenterX = mViewWidth/2;
                float viewCenterY = mViewHeight / 2;
                matrix.Set(savedMatrix);
                // Ratio to the spacing at PointerDown, so 200 px growing to 300 px gives 1.5,
                // applied to the saved matrix.
                scale = newDist / oldDist;

                // Pivots on the fingers' midpoint along an axis where the bitmap overflows the
                // view, otherwise on the view's center along that axis.
                matrix.PostScale(scale, scale, bitmapWidth > mViewWidth ? mMiddlePoint.X : viewCenterX, bitmapHeight > mViewHeight ? mMiddlePoint.Y : viewCenterY);

                ImageMatrix = matrix;
            }
        }

        private float Spacing(MotionEvent mEvent)
        {
            // Distance between the first two pointers; a second pointer must be down.
            float x = mEvent.GetX(0) - mEvent.GetX(1);
            float y = mEvent.GetY(0) - mEvent.GetY(1);
            return (float)Math.Sqrt(x * x + y * y);
        }

        private void MidPoint(PointF point, MotionEvent mEvent)
        {
            // Stores the midpoint of the first two pointers in point.
            float x = mEvent.GetX(0) + mEvent.GetX(1);
            float y = mEvent.GetY(0) + mEvent.GetY(1);
            point.Set(x / 2, y / 2);
        }
    }
}
