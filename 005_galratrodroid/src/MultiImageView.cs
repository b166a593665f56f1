/*
 * Shows one, two or three drawable resources by inflating a matching layout into this LinearLayout
 * and setting each of its ImageViews. The resource ids must be assigned through the write-only
 * Images property before LayoutByImages is called.
 */
using System;
using System.Collections.Generic;

using Android.Content;
using Android.Util;
using Android.Widget;

using Java.Lang;


namespace galratro.droid
{
    [System.ComponentModel.DesignTimeVisible(true)]
    public class MultiImageView
        : LinearLayout
    {
        /// <summary>
        /// Drawable resource ids to show, in display order.
        /// </summary>
        List<int> images;
        public List<int> Images
        {
            set
            {
                images = value;
            }
        }

        public MultiImageView(Context context) : base(context) { }
        public MultiImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public MultiImageView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }

        /// <summary>
        /// The layout is chosen by the number of images; any count other than 2 or 3 uses the
        /// single-image layout and reads only images[0], so an empty list throws there.
        /// </summary>
        public void LayoutByImages()
        {
            Android.Views.LayoutInflater layoutInflater = (Android.Views.LayoutInflater)Context.GetSystemService(Context.LayoutInflaterService);
            switch (images.Count)
            {
                case 1:
                default:
                {
                    var layout = layoutInflater.Inflate(Resource.Layout.MultiImage1, this);
                    setImage(layout, Resource.Id.image1, images[0]);
                    break;
                }
                case 2:
                {
                    var layout = layoutInflater.Inflate(Resource.Layout.MultiImage2, this);
                    setImage(layout, Resource.Id.image1, images[0]);
                    setImage(layout, Resource.Id.image2, images[1]);
                    break;
                }
                case 3:
                {
                    var layout = Android.Views.View.Inflate(Context, Resource.Layout.MultiImage3, this);
                    setImage(layout, Resource.Id.image1, images[0]);
                    setImage(layout, Resource.Id.image2, images[1]);
                    setImage(layout, Resource.Id.image3, images[2]);
                    break;
                }
            }
        }

        /// <summary>
        /// Looks up the ImageView by id inside the inflated layout and shows the given drawable
        /// resource in it.
        /// </summary>
        void setImage(Android.Views.View view, int imageViewId, int resourceId)
        {
            var image = view.FindViewById<ImageView>(imageViewId);
            image.SetImageResource(resourceId);
        }
    }
}
