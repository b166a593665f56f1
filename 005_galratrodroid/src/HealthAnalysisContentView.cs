using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace galratro.droid
{
	/// <summary>
	/// One page of a health analysis pager: a title, one bar per condition (label, count label,
	/// count, colour; grey when all counts are zero), and the mean with its icon, colour and
	/// description.
	/// </summary>
	[Register("galratro.droid.HealthAnalysisContentView")]
	public class HealthAnalysisContentView : View
	{
		public string Title { get; set; }
		public IList<string> TitleLabels { get; set; } = new List<string> ();
		public IList<string> ValueLabels { get; set; } = new List<string> ();
		public IList<float> Values { get; set; } = new List<float> ();
		public IList<string> Colors { get; set; } = new List<string> ();
		public string EmptyColor { get; set; }
		public string Mean { get; set; }
		public string ColorOfMean { get; set; }
		public string DescriptionOfTitle { get; set; }
		public Bitmap Icon { get; set; }

		public HealthAnalysisContentView (Context context) : base (context) { }
		public HealthAnalysisContentView (Context context, IAttributeSet attrs) : base (context, attrs) { }

		/// <summary>Share of each bar in the total count (all zero when there is no count).</summary>
		public IList<float> Shares {
			get {
				var total = Values.Sum ();
				return Values.Select (v => total > 0 ? v / total : 0f).ToList ();
			}
		}

		protected override void OnDraw (Canvas canvas)
		{
			base.OnDraw (canvas);
			var paint = new Paint { AntiAlias = true };
			var shares = Shares;
			float left = 0;
			float width = Width;
			for (int i = 0; i < shares.Count; i++) {
				var color = shares.All (s => s == 0) ? EmptyColor : (i < Colors.Count ? Colors [i] : EmptyColor);
				if (!string.IsNullOrEmpty (color))
					paint.Color = Color.ParseColor (color);
				var w = shares.All (s => s == 0) ? width / shares.Count : width * shares [i];
				canvas.DrawRect (left, 0, left + w, Height / 4f, paint);
				left += w;
			}
			if (!string.IsNullOrEmpty (ColorOfMean))
				paint.Color = Color.ParseColor (ColorOfMean);
			canvas.DrawText (Mean ?? string.Empty, 0, Height / 2f, paint);
			if (Icon != null)
				canvas.DrawBitmap (Icon, width - Icon.Width, Height / 2f, paint);
		}
	}
}
