using Android.Content;
using Android.Graphics;
using Android.Support.V4.Content;
using Color = Android.Graphics.Color;

namespace Zenvafen.Ralvolor.Droid.Helpers
{
    /// <summary>
    /// Color helper.
    /// </summary>
	public static class ColorHelper
	{
        /// <summary>
        /// Gets the white color of the font.
        /// </summary>
        /// <value>The color of the white font.</value>
		public static Color WhiteFontColor { get; private set; }

        /// <summary>
        /// Gets the light grey color of the font.
        /// </summary>
        /// <value>The color of the light grey font.</value>
		public static Color LightGreyFontColor { get; private set; }

        /// <summary>
        /// Gets the grey color of the font.
        /// </summary>
        /// <value>The color of the grey font.</value>
		public static Color GreyFontColor { get; private set; }

        /// <summary>
        /// Gets the color of the dark grey font.
        /// </summary>
        /// <value>The color of the dark grey font.</value>
		public static Color DarkGreyFontColor { get; private set; }

        /// <summary>
        /// Gets the color of the dark pink font.
        /// </summary>
        /// <value>The color of the dark pink font.</value>
		public static Color DarkPinkFontColor { get; private set; }

        /// <summary>
        /// Gets the color of the bright blue font.
        /// </summary>
        /// <value>The color of the bright blue font.</value>
		public static Color BrightBlueFontColor { get; private set; }

        /// <summary>
        /// Gets the color of the battery font.
        /// </summary>
        /// <value>The color of the battery font.</value>
		public static Color LowBatteryColor { get; private set; }

        /// <summary>
        /// Gets the color of the button grey background.
        /// </summary>
        /// <value>The color of the button grey background.</value>
		public static Color ButtonGreyBackgroundColor {get; private set; }

        /// <summary>
        /// Gets the color of the active.
        /// </summary>
        /// <value>The color of the active.</value>
		public static Color ActiveColor { get; private set; }

        /// <summary>
        /// Gets the color of the inactive.
        /// </summary>
        /// <value>The color of the inactive.</value>
		public static Color InactiveColor { get; private set; }

        /// <summary>
        /// Gets the color of the both active.
        /// </summary>
        /// <value>The color of the both active.</value>
		public static Color BothActiveColor { get; private set; }

        /// <summary>
        /// Gets the color of the disable.
        /// </summary>
        /// <value>The color of the disable.</value>
		public static Color DisableColor { get; private set; }

        /// <summary>
        /// Gets the color of the ts background line.
        /// </summary>
        /// <value>The color of the ts background line.</value>
		public static Color TsBackgroundLine { get; private set; }

        /// <summary>
        /// Gets the color of the ts old line.
        /// </summary>
        /// <value>The color of the ts old line.</value>
		public static Color TsOldLine { get; private set; }

        /// <summary>
        /// Gets the color of the ts main line.
        /// </summary>
        /// <value>The color of the ts main line.</value>
		public static Color TsMainLine { get; private set; }

        /// <summary>
        /// Gets the color of the hand left text.
        /// </summary>
        /// <value>The color of the hand left text.</value>
		public static Color HandLeftTextColor { get; private set; }

        /// <summary>
        /// Gets the color of the hand right text.
        /// </summary>
        /// <value>The color of the hand right text.</value>
		public static Color HandRightTextColor { get; private set; }

        /// <summary>
        /// Gets the color of the L1.
        /// </summary>
        /// <value>The color of the L1.</value>
        public static Color L1
        {
            get; private set;
        }

        /// <summary>
        /// Gets the color of the L2.
        /// </summary>
        /// <value>The color of the L2.</value>
        public static Color L2
        {
            get; private set;
        }

        /// <summary>
        /// Gets the color of the L3.
        /// </summary>
        /// <value>The color of the L3.</value>
        public static Color L3
        {
            get; private set;
        }

        /// <summary>
        /// Gets the color of the L avg.
        /// </summary>
        /// <value>The color of the L avg.</value>
        public static Color LAvg
        {
            get; private set;
        }

        /// <summary>
        /// Gets the color of the R1.
        /// </summary>
        /// <value>The color of the R1.</value>
        public static Color R1
        {
            get; private set;
        }

        /// <summary>
        /// Gets the color of the R2.
        /// </summary>
        /// <value>The color of the R2.</value>
        public static Color R2
        {
            get; private set;
        }

        /// <summary>
        /// Gets the color of the R3.
        /// </summary>
        /// <value>The color of the R3.</value>
        public static Color R3
        {
            get; private set;
        }

        /// <summary>
        /// Gets the color of the R avg.
        /// </summary>
        /// <value>The color of the R avg.</value>
        public static Color RAvg
        {
            get; private set;
        }

        /// <summary>
        /// Gets the not test1.
        /// </summary>
        /// <value>The not test1.</value>
        public static Color NotTest1
        {
            get; private set;
        }

        /// <summary>
        /// Gets the not test2.
        /// </summary>
        /// <value>The not test2.</value>
        public static Color NotTest2
        {
            get; private set;
        }

        /// <summary>
        /// Gets the not test3.
        /// </summary>
        /// <value>The not test3.</value>
        public static Color NotTest3
        {
            get; private set;
        }
		
		/// <summary>
		/// Gets the dark gray color of the font of graph value.
		/// </summary>
		/// <value>The color of dark gray font for graph.</value>
		public static Color DarkGreyFontColorForGraph
		{
			get; private set;
		}

		/// <summary>
		/// Gets the button blue background color.
		/// </summary>
		/// <value>The color of the button blue background.</value>
		public static Color ButtonBlueBackgroundColor {get; private set; }

		/// <summary>
		/// Gets the white background color.
		/// </summary>
		/// <value>The color of the white background.</value>
		public static Color WhiteBackgroundColor { get; private set; }

		/// <summary>
		/// Gets the color of the TP active.
		/// </summary>
		/// <value>The color of the TP active.</value>
		public static Color TPActiveColor { get; private set; }

		/// <summary>
		/// Gets the color of the TP inactive.
		/// </summary>
		/// <value>The color of the TP inactive.</value>
		public static Color TPInactiveColor { get; private set; }

		/// <summary>
		/// Inits the static variable.
		/// </summary>
		/// <param name="context">Context.</param>
		public static void InitStaticVariable(Context context)
		{
			// init color 
			WhiteBackgroundColor = GetGolor(context, Resource.Color.white_background_color);
			ButtonBlueBackgroundColor = GetGolor(context, Resource.Color.button_blue_background_color);
			WhiteFontColor = GetGolor(context, Resource.Color.white_font_color);
			LightGreyFontColor = GetGolor(context, Resource.Color.light_grey_font_color);
			GreyFontColor = GetGolor(context, Resource.Color.grey_font_color);
			DarkGreyFontColor = GetGolor(context, Resource.Color.dark_grey_font_color);
			DarkPinkFontColor = GetGolor(context, Resource.Color.dark_pink_font_color);
			BrightBlueFontColor = GetGolor(context, Resource.Color.bright_blue_font_color);
			ActiveColor = GetGolor(context, Resource.Color.active_color);
			LowBatteryColor = GetGolor(context, Resource.Color.low_battery_color);
			ButtonGreyBackgroundColor = GetGolor(context, Resource.Color.button_grey_background_color);
			InactiveColor = GetGolor(context, Resource.Color.inactive_color);
			DisableColor = GetGolor(context, Resource.Color.disable_color);
			BothActiveColor = GetGolor(context, Resource.Color.both_active_color);
			TsBackgroundLine = GetGolor(context, Resource.Color.ts_background_line);
			TsOldLine = GetGolor(context, Resource.Color.ts_old_line);
			TsMainLine = GetGolor(context, Resource.Color.ts_main_line);
			HandLeftTextColor = GetGolor(context, Resource.Color.firmness_left_color);
			// The hand text colours come from the firmness resources, not from resources named
			// after hands.
			HandRightTextColor = GetGolor(context, Resource.Color.firmness_right_color );
            L1 = GetGolor(context, Resource.Color.l1);
            L2 = GetGolor(context, Resource.Color.l2);
            L3 = GetGolor(context, Resource.Color.l3);
            LAvg = GetGolor(context, Resource.Color.l_avg);
            R1 = GetGolor(context, Resource.Color.r1);
			R2 = GetGolor(context, Resource.Color.r2);
            R3 = GetGolor(context, Resource.Color.r3);
            RAvg = GetGolor(context, Resource.Color.r_avg);
            NotTest1 = GetGolor(context, Resource.Color.not_test1);
            NotTest2 = GetGolor(context, Resource.Color.not_test2);
            NotTest3 = GetGolor(context, Resource.Color.not_test3);
			DarkGreyFontColorForGraph = GetGolor(context, Resource.Color.dark_grey_font_color_for_graph);
			TPActiveColor = GetGolor(context, Resource.Color.tp_active_color);
			TPInactiveColor = GetGolor(context, Resource.Color.tp_inactive_color);
		}

		/// <summary>
		/// Gets the golor.
		/// </summary>
		/// <returns>The golor.</returns>
		/// <param name="context">Context.</param>
		/// <param name="id">Identifier.</param>
		private static Color GetGolor(Context context, int id)
		{
			// ContextCompat reads the colour on every API level, including those where
			// Resources.GetColor needs a theme.
			return new Color(ContextCompat.GetColor(context, id));
		}
	}
}
