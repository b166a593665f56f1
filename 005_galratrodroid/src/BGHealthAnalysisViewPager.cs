/*
 * Builds and fills a three-page blood sugar analysis pager for Android, one
 * HealthAnalysisContentView per page. The Views property creates the pages lazily through
 * initViews, each showing placeholder dashes, zero values and the Unknown icon and color until
 * data arrives. setBGAnalysis then takes a HealthAnalysis and its owner and rewrites every page
 * from bg_ac, bg_pc and bg_other, in that order. Each page's condition comes from core.checkBG on
 * the page's average and picks both the icon and the color of the mean.
 */
using System.Collections.Generic;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using galratro.application;
using galratro.domain;

namespace galratro.droid
{
    /// <summary>
    /// The Register attribute gives the class a fixed Java name, so Android layout XML can refer to
    /// it by that name.
    /// </summary>
    [Register("galratro.droid.BGHealthAnalysisViewPager")]
    public class BGHealthAnalysisViewPager : HealthAnalysisViewPagerBase
    {
        /// <summary>
        /// Format string passed to AppCore.format for the three counts and the mean.
        /// </summary>
        protected const string valueFormat = "0";
        /// <summary>
        /// Mean text shown when a page has no analysis, either before setBGAnalysis or when its
        /// analysis is null.
        /// </summary>
        protected const string emptyMeanFormat = "--";
        /// <summary>
        /// Per-segment label shown when a page has no analysis.
        /// </summary>
        protected const string emptyValueFormat = "- -";
        /// <summary>
        /// Backing list for Views, null until initViews runs; index 0, 1 and 2 hold the before,
        /// after and other pages.
        /// </summary>
        protected IList<HealthAnalysisContentView> views;
        protected override IList<HealthAnalysisContentView> Views
        {
            get
            {
                // The first read of Views builds the pages, so later reads return the same three
                // view objects.
                if (this.views == null)
                {
                    this.initViews();
                }
                return this.views;
            }
        }
        public BGHealthAnalysisViewPager(Android.Content.Context context) : base(context) { }
        /// <summary>
        /// This constructor takes layout attributes, which Android needs when it inflates the pager
        /// from XML.
        /// </summary>
        public BGHealthAnalysisViewPager(Android.Content.Context context, IAttributeSet attrs) : base(context, attrs) { }
        /// <summary>
        /// Virtual so a subclass can build a different set of pages; setBGAnalysis still expects at
        /// least three.
        /// </summary>
        protected virtual void initViews()
        {
            this.views = new List<HealthAnalysisContentView>();
            // The three passes differ only in the description key set in the switch below; every
            // other placeholder value is the same on each page.
            for (int i = 0; i < 3; i++)
            {
                // The segment order Lower, Normal, Higher in TitleLabels and Colors matches the
                // low, normal, high order that setBGAnalysis writes into ValueLabels and Values.
                HealthAnalysisContentView view = new HealthAnalysisContentView(base.Context)
                {
                    Title = core.lang("BLOOD_SUGAR"),
                    TitleLabels = new List<string>
                    {
                        core.lang(BloodSugarCondition.Lower),
                        core.lang(BloodSugarCondition.Normal),
                        core.lang(BloodSugarCondition.Higher),
                    },
                    ValueLabels = new List<string>
                    {
                        emptyValueFormat,
                        emptyValueFormat,
                        emptyValueFormat,
                    },
                    Colors = new List<string>
                    {
                        core.colorForAnalysis(BloodSugarCondition.Lower),
                        core.colorForAnalysis(BloodSugarCondition.Normal),
                        core.colorForAnalysis(BloodSugarCondition.Higher),
                    },
                    EmptyColor = core.colorForAnalysis(BloodSugarCondition.Unknown),
                };
                // Each case shows a page with no data: all-zero values, the Unknown icon and mean
                // color, and the "--" mean.
                switch (i)
                {
                    case 0:
                        view.Values = new List<float>
                        {
                            0, 0, 0,
                        };
                        view.Icon = BitmapFactory.DecodeResource(this.Resources, this.icon(BloodSugarCondition.Unknown));
                        view.Mean = emptyMeanFormat;
                        view.ColorOfMean = core.colorForAnalysis(BloodSugarCondition.Unknown);
                        view.DescriptionOfTitle = core.lang("AVERAGE_OF_BEFORE_METAL");
                        break;
                    case 1:
                        view.Values = new List<float>
                        {
                            0, 0, 0,
                        };
                        view.Icon = BitmapFactory.DecodeResource(this.Resources, this.icon(BloodSugarCondition.Unknown));
                        view.Mean = emptyMeanFormat;
                        view.ColorOfMean = core.colorForAnalysis(BloodSugarCondition.Unknown);
                        view.DescriptionOfTitle = core.lang("AVERAGE_OF_AFTER_METAL");
                        break;
                    case 2:
                        view.Values = new List<float>
                        {
                            0, 0, 0,
                        };
                        view.Icon = BitmapFactory.DecodeResource(this.Resources, this.icon(BloodSugarCondition.Unknown));
                        view.Mean = emptyMeanFormat;
                        view.ColorOfMean = core.colorForAnalysis(BloodSugarCondition.Unknown);
                        view.DescriptionOfTitle = core.lang("AVERAGE_OF_OTHER_METAL");
                        break;
                }
                this.views.Add(view);
            }
        }
        /// <summary>
        /// Reads the views field directly rather than through Views, so the pages must already
        /// exist, as they do once the Views getter has run. Each of the three blocks follows the
        /// same steps. For example, if bg_pc is null, page 1 gets "- -" labels, values 0, 0, 0, the
        /// "--" mean and the Unknown condition. If bg_pc is present with low 2, normal 5 and high
        /// 1, the page gets values 2, 5, 1 and the formatted labels and mean.
        /// </summary>
        public void setBGAnalysis(HealthAnalysis analysis, User owner)
        {
            HealthAnalysisContentView view1 = this.views[0];
            var analysisBefore = analysis.bg_ac;
            // The condition is judged from the average alone, using the "BEFORE_METAL" key and the
            // owner; with no analysis it stays Unknown.
            var conditionBefore = analysisBefore != null ? core.checkBG(analysisBefore.avg, "BEFORE_METAL", owner) : BloodSugarCondition.Unknown;
            view1.ValueLabels = new List<string>
            {
                analysisBefore != null ? AppCore.format(analysisBefore.low, valueFormat) : emptyValueFormat,
                analysisBefore != null ? AppCore.format(analysisBefore.normal, valueFormat) : emptyValueFormat,
                analysisBefore != null ? AppCore.format(analysisBefore.high, valueFormat) : emptyValueFormat,
            };
            view1.Values = new List<float>
            {
                analysisBefore != null ? (float)analysisBefore.low : 0,
                analysisBefore != null ? (float)analysisBefore.normal : 0,
                analysisBefore != null ? (float)analysisBefore.high : 0,
            };
            view1.Mean = analysisBefore != null ? AppCore.format(analysisBefore.avg, valueFormat) : emptyMeanFormat;
            // A new bitmap is decoded on every call, so the icon follows the current condition.
            view1.Icon = BitmapFactory.DecodeResource(this.Resources, this.icon(conditionBefore));
            view1.ColorOfMean = core.colorForAnalysis(conditionBefore);
            // Asks for a redraw, since only properties have changed and the view does not repaint
            // by itself here.
            view1.Invalidate();

            HealthAnalysisContentView view2 = this.views[1];
            var analysisAfter = analysis.bg_pc;
            // Same steps as the first page, but the data comes from bg_pc and is checked with the
            // "AFTER_METAL" key.
            var conditionAfter = analysisAfter != null ? core.checkBG(analysisAfter.avg, "AFTER_METAL", owner) : BloodSugarCondition.Unknown;
            view2.ValueLabels = new List<string>
            {
                analysisAfter != null ? AppCore.format(analysisAfter.low, valueFormat) : emptyValueFormat,
                analysisAfter != null ? AppCore.format(analysisAfter.normal, valueFormat) : emptyValueFormat,
                analysisAfter != null ? AppCore.format(analysisAfter.high, valueFormat) : emptyValueFormat,
            };
            view2.Values = new List<float>
            {
                analysisAfter != null ? (float)analysisAfter.low : 0,
                analysisAfter != null ? (float)analysisAfter.normal : 0,
                analysisAfter != null ? (float)analysisAfter.high : 0,
            };
            view2.Mean = analysisAfter != null ? AppCore.format(analysisAfter.avg, valueFormat) : emptyMeanFormat;
            view2.Icon = BitmapFactory.DecodeResource(this.Resources, this.icon(conditionAfter));
            view2.ColorOfMean = core.colorForAnalysis(conditionAfter);
            view2.Invalidate();

            HealthAnalysisContentView view3 = this.views[2];
            var analysisOther = analysis.bg_other;
            // The third page reads bg_other and checks its average with the "PRN" key.
            var conditionOther = analysisOther != null ? core.checkBG(analysisOther.avg, "PRN", owner) : BloodSugarCondition.Unknown;
            view3.ValueLabels = new List<string>
            {
                analysisOther != null ? AppCore.format(analysisOther.low, valueFormat) : emptyValueFormat,
                analysisOther != null ? AppCore.format(analysisOther.normal, valueFormat) : emptyValueFormat,
                analysisOther != null ? AppCore.format(analysisOther.high, valueFormat) : emptyValueFormat,
            };
            view3.Values = new List<float>
            {
                analysisOther != null ? (float)analysisOther.low : 0,
                analysisOther != null ? (float)analysisOther.normal : 0,
                analysisOther != null ? (float)analysisOther.high : 0,
            };
            view3.Mean = analysisOther != null ? AppCore.format(analysisOther.avg, valueFormat) : emptyMeanFormat;
            view3.Icon = BitmapFactory.DecodeResource(this.Resources, this.icon(conditionOther));
            view3.ColorOfMean = core.colorForAnalysis(conditionOther);
            view3.Invalidate();
        }

        /// <summary>
        /// Maps a condition to its drawable resource id. WarnHigher has its own icon even though
        /// the pages have no WarnHigher segment. Unknown, and any condition not listed, falls back
        /// to the empty icon.
        /// </summary>
        private int icon(BloodSugarCondition condition)
        {
            switch (condition)
            {
                case BloodSugarCondition.Lower:
                    return Resource.Drawable.bg_analysis_low;
                case BloodSugarCondition.Normal:
                    return Resource.Drawable.bg_analysis_normal;
                case BloodSugarCondition.WarnHigher:
                    return Resource.Drawable.bg_analysis_near;
                case BloodSugarCondition.Higher:
                    return Resource.Drawable.bg_analysis_high;
                default:
                    return Resource.Drawable.bg_analysis_empty;
            }
        }
    }
}
