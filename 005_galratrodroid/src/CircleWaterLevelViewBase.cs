/*
 * A circular custom view that hands its drawing to a view model supplied by the subclass through
 * Model. Each constructor runs Initialize, which reads Model once, gives it the bitmaps and
 * enables OnDraw. OnDraw passes the wrapped canvas to model.draw. Setting Owner gives the model a
 * nickname and an avatar, taken from the image cache or downloaded. A touch counts as a click only
 * when it is released inside a 100 dp circle around the view's centre.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Environment = Android.OS.Environment;
using galratro.domain;
using galratro.application;


namespace galratro.droid {
	public abstract class CircleWaterLevelViewBase : RelativeLayout {

        protected AppCore core;
		protected CircleWaterLevelViewModel model;
        private AndroidImageHelper ImageHelper;

		/// <summary>
		/// Read once in Initialize, which runs from the base constructor before the subclass
		/// constructor body, so it must not depend on fields that constructor sets.
		/// </summary>
		protected abstract CircleWaterLevelViewModel Model { get;}

		public EventHandler Clicked;

        private float Density;

		public MeasureValue Value {
			set {
				model.Value = value;
			}
		}

		/// <summary>
		/// Every access decodes new bitmaps; the default avatar is fitted to 40 dp square.
		/// </summary>
		private IDictionary<string, object> ImageResource{
			get {
				Dictionary<string, object> res = new Dictionary<string, object> ();

				res.Add ("WATER_LEVEL", AndroidImageHelper.getBitmapFromResources (Resource.Drawable.circle_water_level_view_glass));
				res.Add ("SLASH", AndroidImageHelper.getBitmapFromResources (Resource.Drawable.circle_water_level_view_slash));
                res.Add("AVATAR", ImageHelper.resizeTouchFromInside(AndroidImageHelper.getBitmapFromResources(Resource.Drawable.default_circle_avatar), 40f * Density, 40f * Density));

				return res;
			}
		}

		public virtual User Owner {
			set {
                Bitmap avatarImage = (Bitmap)ApplicationCore.instance.ImagesCache.Get(value.AvatarURL);

                // The "nickname" profile entry is used when present, otherwise "name".
                model.Nickname = value.Profile.ContainsKey("nickname") ? value.Profile["nickname"] : value.Profile["name"];

                this.Invalidate();

                if (avatarImage == null){
                    core.loadBytes(value.AvatarURL, new AppResultHandler<byte[]>(){
                        Success = (byte[] res) => {
                            // The download can finish after Dispose has nulled these fields, in
                            // which case the result is dropped.
                            if (model == null || ImageHelper == null) {
                                return;
                            }
                            Bitmap avatarImageTemp = (Bitmap)ImageHelper.decode(res);
                            model.Images["AVATAR"] = ImageHelper.resizeTouchFromOutside(avatarImageTemp, 40f * Density, 40f * Density);
                            this.Invalidate();
                        }
                    });
                } else {
                    model.Images["AVATAR"] = ImageHelper.resizeTouchFromOutside(avatarImage, 40f * Density, 40f * Density);
                    this.Invalidate();
                }
			}
		}

		public CircleWaterLevelViewBase(Context context) : base(context){
			Initialize ();
		}

		public CircleWaterLevelViewBase(Context context, IAttributeSet attrs): base(context, attrs){
			Initialize ();
		}

		public CircleWaterLevelViewBase(Context context, IAttributeSet attrs, int defStyle): base(context, attrs, defStyle){
			Initialize ();
		}

		private void Initialize(){
            Density = Resources.DisplayMetrics.Density;
            ImageHelper = new AndroidImageHelper();

			core = ApplicationCore.instance;
			model = Model;
			model.Images = ImageResource;

			this.SetWillNotDraw (false);
		}

		public override bool OnTouchEvent (MotionEvent e){
			// Returning true for non-Up events keeps the gesture coming so that the Up event
			// arrives.
			if (e.Action != MotionEventActions.Up) {
				return true;
			}

			float density = this.Resources.DisplayMetrics.Density;
			// The distance is measured in dp from the view's centre. In a 300×300 dp view, a
			// release at (150, 250) dp gives 0 + 10000, which is not above 100², so it counts as a
			// click.
			double xSquare = Math.Pow (e.GetX()/density - this.Width/density/2, 2);
			double ySquare = Math.Pow (e.GetY()/density - this.Height/density/2, 2);
			double circleRadiusSquare = Math.Pow (100, 2);

			if (xSquare + ySquare <= circleRadiusSquare) {
				if (Clicked != null) {
					Clicked (this, null);
				}
				return base.OnTouchEvent (e);
			} else {
				return false;
			}
		}

		protected override void OnDraw (Android.Graphics.Canvas canvas){
			base.OnDraw (canvas);

			model.draw (new AndroidCanvasHelper (canvas));
		}

        protected override void Dispose(bool disposing){
            base.Dispose(disposing);

            foreach (KeyValuePair<string, object> image in this.ImageResource) {
                if (image.Value is Bitmap) {
                    ((Bitmap)image.Value).Recycle();
                }
            }
            this.ImageResource.Clear();

            ImageHelper = null;
            core = null;
            model = null;
        }
	}
}
