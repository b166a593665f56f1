/*
 * Draws a figure for the condition of a measured value. Each constructor runs Initialize, which
 * takes the model from the subclass's Model getter and gives it a bitmap per blood-pressure
 * condition plus the unmeasured figure. Setting Value passes the reading to the model and
 * invalidates the view, so OnDraw hands the wrapped canvas to the model to paint.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Widget;
using galratro.application;
using galratro.domain;

namespace galratro.droid {
	/// <summary>
	/// Base for the figure that shows a reading's condition; subclasses supply the model that picks
	/// the figure for the condition (as HumanoidWaterLevelViewBase does for the water level).
	/// </summary>
	public abstract class HumanoidConditionViewBase : RelativeLayout {

		protected AppCore core;
		protected HumanoidConditionViewModel model;

		/// <summary>
		/// Read only once, from Initialize during the base constructor, so a subclass must return
		/// its model before its own constructor body has run.
		/// </summary>
		protected abstract HumanoidConditionViewModel Model { get; }

		public MeasureValue Value {
			set {
				model.Value = value;
				Invalidate ();
			}
		}

		/// <summary>The figure per blood pressure condition, keyed as the model looks them up.</summary>
		private IDictionary<Enum, object> ImageResource {
			// Builds a new dictionary and calls the loader for all seven entries on every read;
			// Light, Middle and Heavy share one figure.
			get {
				return new Dictionary<Enum, object> {
					{ BloodPressureCondition.Normal, AndroidImageHelper.getBitmapFromResources (Resource.Drawable.bloodpressure_n) },
					{ BloodPressureCondition.Light, AndroidImageHelper.getBitmapFromResources (Resource.Drawable.bloodpressure_h) },
					{ BloodPressureCondition.Middle, AndroidImageHelper.getBitmapFromResources (Resource.Drawable.bloodpressure_h) },
					{ BloodPressureCondition.Heavy, AndroidImageHelper.getBitmapFromResources (Resource.Drawable.bloodpressure_h) },
					{ BloodPressureCondition.Low, AndroidImageHelper.getBitmapFromResources (Resource.Drawable.bloodpressure_l) },
					{ BloodPressureCondition.VeryLow, AndroidImageHelper.getBitmapFromResources (Resource.Drawable.bloodpressure_ll) },
					{ BloodPressureCondition.Unknown, AndroidImageHelper.getBitmapFromResources (Resource.Drawable.humanoid) },
				};
			}
		}

		public HumanoidConditionViewBase (Context context) : base (context) {
			Initialize ();
		}

		public HumanoidConditionViewBase (Context context, IAttributeSet attrs) : base (context, attrs) {
			Initialize ();
		}

		private void Initialize () {
			core = ApplicationCore.instance;
			model = Model;
			model.Images = ImageResource;
			model.UnmeasuredHumanoid = AndroidImageHelper.getBitmapFromResources (Resource.Drawable.humanoid);
			// A layout skips OnDraw by default, so without this the model's figure would never be
			// painted.
			this.SetWillNotDraw (false);
		}

		protected override void OnDraw (Canvas canvas) {
			base.OnDraw (canvas);
			model.draw (new AndroidCanvasHelper (canvas));
		}
	}
}
