/*
 * A RelativeLayout that lets a shared view model draw a figure. On construction it takes the
 * subclass's Model, hands it the humanoid bitmap and turns drawing on. Setting Value passes the
 * reading to the model and invalidates the view. OnDraw then lets the model paint through an
 * AndroidCanvasHelper wrapped around the canvas.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Widget;
using galratro.application;
using galratro.domain;

namespace galratro.droid {
	/// <summary>
	/// Base for the figure filled with a gradient by a reading; subclasses supply the model (as
	/// HumanoidWaterLevelViewBase does for the water level).
	/// </summary>
	public abstract class HumanoidGradientViewBase : RelativeLayout {

		protected AppCore core;
		protected WeightHumanoidGradientViewModel model;

		/// <summary>
		/// Read once from the base constructor, so an override runs before the subclass's
		/// constructor body. It must not rely on anything that body sets.
		/// </summary>
		protected abstract WeightHumanoidGradientViewModel Model { get; }

		public MeasureValue Value {
			set {
				model.Value = value;
				Invalidate ();
			}
		}

		private IDictionary<string, object> ImageResource {
			get {
				// Every read builds a new dictionary and looks up the bitmap again; Initialize
				// reads it only once.
				return new Dictionary<string, object> {
					{ "HUMANOID", AndroidImageHelper.getBitmapFromResources (Resource.Drawable.humanoid) },
				};
			}
		}

		public HumanoidGradientViewBase (Context context) : base (context) {
			Initialize ();
		}

		public HumanoidGradientViewBase (Context context, IAttributeSet attrs) : base (context, attrs) {
			Initialize ();
		}

		private void Initialize () {
			core = ApplicationCore.instance;
			model = Model;
			model.Images = ImageResource;
			// ViewGroups skip OnDraw by default, and without this call the figure would never be
			// painted.
			this.SetWillNotDraw (false);
		}

		protected override void OnDraw (Canvas canvas) {
			base.OnDraw (canvas);
			model.draw (new AndroidCanvasHelper (canvas));
		}
	}
}
