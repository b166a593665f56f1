using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using galratro.application;

namespace galratro.droid
{
	/// <summary>
	/// One page of a health analysis pager: holds the core's HealthAnalysisContentViewModel, hands
	/// the pager's properties on to it and draws it (the pie of counts, title, icon, mean,
	/// description and labels), as ChartViewBase does for its charts.
	/// </summary>
	[Register("galratro.droid.HealthAnalysisContentView")]
	public class HealthAnalysisContentView : View
	{
		protected HealthAnalysisContentViewModel model;

		public string Title { get { return model.Title; } set { model.Title = value; } }
		public List<string> TitleLabels { get { return model.TitleLabels; } set { model.TitleLabels = value; } }
		public List<string> ValueLabels { get { return model.ValueLabels; } set { model.ValueLabels = value; } }
		public List<float> Values { get { return model.Values; } set { model.Values = value; } }
		public List<string> Colors { get { return model.Colors; } set { model.Colors = value; } }
		public string EmptyColor { get { return model.EmptyColor; } set { model.EmptyColor = value; } }
		public string Mean { get { return model.Mean; } set { model.Mean = value; } }
		public string ColorOfMean { get { return model.ColorOfMean; } set { model.ColorOfMean = value; } }
		public string DescriptionOfTitle { get { return model.DescriptionOfTitle; } set { model.DescriptionOfTitle = value; } }
		public Bitmap Icon { get { return model.Icon as Bitmap; } set { model.Icon = value; } }

		public HealthAnalysisContentView (Context context) : base (context) { Initialize (); }
		public HealthAnalysisContentView (Context context, IAttributeSet attrs) : base (context, attrs) { Initialize (); }

		void Initialize ()
		{
			model = new HealthAnalysisContentViewModel (ApplicationCore.instance);
		}

		protected override void OnDraw (Canvas canvas)
		{
			base.OnDraw (canvas);
			model.draw (new AndroidCanvasHelper (canvas));
		}
	}
}
