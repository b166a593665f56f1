/*
 * A custom view that draws a humanoid figure through a view model supplied by the subclass. Each
 * constructor runs Initialize, which reads Model once, hands it five bitmaps, and enables OnDraw
 * so the model can draw on a wrapped canvas.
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
	public abstract class HumanoidWaterLevelViewBase : RelativeLayout {

        protected AppCore core;
        protected HumanoidWaterLevelViewModel model;

		/// <summary>
		/// Read during base construction, before the subclass constructor body runs.
		/// </summary>
		protected abstract HumanoidWaterLevelViewModel Model { get;}

		public MeasureValue Value {
			set {
				model.Value = value;
			}
		}

        /// <summary>
        /// Each access decodes a new set of five bitmaps.
        /// </summary>
        private IDictionary<string, object> ImageResource {
            get {
                Dictionary<string, object> res = new Dictionary<string, object>();

                res.Add("HUMANOID", AndroidImageHelper.getBitmapFromResources(Resource.Drawable.humanoid));
                res.Add("WATER_LEVEL", AndroidImageHelper.getBitmapFromResources(Resource.Drawable.water_level));
                res.Add("WATER_LEVEL_BORDER", AndroidImageHelper.getBitmapFromResources(Resource.Drawable.line));
                res.Add("WATER_LEVEL_EFFECT", AndroidImageHelper.getBitmapFromResources(Resource.Drawable.arrow));
                res.Add("HEART", AndroidImageHelper.getBitmapFromResources(Resource.Drawable.heart));

                return res;
            }
        }

		public HumanoidWaterLevelViewBase(Context context) : base(context){
			Initialize ();
		}

		public HumanoidWaterLevelViewBase(Context context, IAttributeSet attrs): base(context, attrs){
			Initialize ();
		}

		public HumanoidWaterLevelViewBase(Context context, IAttributeSet attrs, int defStyle): base(context, attrs, defStyle){
			Initialize ();
		}

		private void Initialize(){
            core = ApplicationCore.instance;
			model = Model;
            model.Images = ImageResource;

			// Layouts skip OnDraw by default; without this the model would never draw.
			this.SetWillNotDraw (false);
		}

		protected override void OnDraw (Android.Graphics.Canvas canvas){
            base.OnDraw(canvas);

            model.draw(new AndroidCanvasHelper(canvas));
		}

		/// <summary>
		/// After this, model is null, so setting Value throws NullReferenceException.
		/// </summary>
		protected override void Dispose (bool disposing){
			base.Dispose (disposing);

            foreach (KeyValuePair<string, object> image in this.ImageResource) {
                if (image.Value is Bitmap) {
                    ((Bitmap)image.Value).Recycle();
                }
            }
            this.ImageResource.Clear();

            core = null;
			model = null;
		}
	}
}
