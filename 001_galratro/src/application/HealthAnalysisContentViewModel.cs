/*
 * Draws one health-analysis card on an abstract canvas: a ring chart whose segments are
 * proportional to Values, with a title, an icon with the mean and a description centred inside it,
 * and a legend of coloured bullets, titles and percentages to the right. Callers fill the public
 * properties and then call draw. Colors, Values, TitleLabels and ValueLabels are read by shared
 * index. Nested moveToDraw calls shift the origin, so the inner elements are positioned relative
 * to the circle centre and the legend relative to its top-left corner.
 */
using galratro.domain;
using System;
using System.Collections.Generic;
using System.Linq;

namespace galratro.application
{
    public class HealthAnalysisContentViewModel
    {
        /// <summary>
        /// Always false here, so drawBorder returns at once; if set, every text and icon box gets a
        /// thin black outline for checking layout.
        /// </summary>
        private bool AssistMode = false;

        protected AppCore core { get; set; }
        public object Icon { get; set; }
        /// <summary>
        /// Indexed in parallel with Values and TitleLabels, so it needs an entry for every index
        /// either of them reaches.
        /// </summary>
        public List<string> Colors { get; set; }
        public List<string> TitleLabels { get; set; }
        public List<string> ValueLabels { get; set; }
        public List<float> Values { get; set; }
        public string Mean { get; set; }
        public string ColorOfMean { get; set; }
        public string Title { get; set; }
        public string DescriptionOfTitle { get; set; }
        public string EmptyColor { get; set; }

        public HealthAnalysisContentViewModel(AppCore core)
        {
            this.core = core;
        }

        /// <summary>
        /// All drawing happens inside the canvas's drawing callback, in order: background, then the
        /// chart, then the legend on top.
        /// </summary>
        public void draw(ICanvas canvas)
        {
            // set background and draw shapes
            canvas.drawing(new Action(() => {
                canvas.setBackgroundColor("#f9f9f9");
                this.drawPieChart(canvas);
                this.drawLabels(canvas);
            }));
        }

        private void drawPieChart(ICanvas canvas)
        {
            float radius = 66;
            // With radius 66 the centre is (106, 86): a 40-unit left margin and a 20-unit top
            // margin, each plus the radius.
            Point center = new Point { x = 40 + radius, y = 20 + radius };

            // A full 360-degree ring in EmptyColor goes down first, so any part the segments do
            // not cover shows as the empty track.
            canvas.setStroke(this.EmptyColor, 4, null, "Butt");
            canvas.drawArc(center, radius, 0, 360);

            float start_angle = 0;
            for (int i = 0; i < this.Values.Count; i++)
            {
                // Despite its name this is each segment's share of 360 degrees, and start_angle
                // advances by it; for Values [1, 3] the shares are 90 and 270, and the second
                // segment starts at 90.
                float end_angle = this.Values[i] / this.Values.Sum() * 360F;

                canvas.setStroke(this.Colors[i], 4, null, "Butt");
                canvas.drawArc(center, radius, start_angle, end_angle);
                start_angle += end_angle;
            }
            this.drawPieChartInside(canvas, center, radius);
        }

        private void drawPieChartInside(ICanvas canvas, Point center, float radius)
        {
            // Moves the origin to the circle centre so the title, value and description below can
            // use offsets from the centre.
            canvas.moveToDraw(center.x, center.y, new Action(() => {
                this.drawTitle(canvas, radius);
                this.drawValueWithIcon(canvas);
                this.drawDescription(canvas, radius);
            }));
        }

        /// <summary>
        /// Centres the title horizontally, with its top 18.5 below the circle's top edge; with
        /// radius 66 that is y = -47.5.
        /// </summary>
        private void drawTitle(ICanvas canvas, float radius)
        {
            // get size
            float font_size = 18;
            Size title_size = canvas.getTextSize(this.Title, font_size);

            // draw title
            Point title_point = new Point
            {
                x = -title_size.width / 2f,
                y = -radius + 18.5f
            };
            canvas.drawText(this.Title, title_point, "#000000", font_size, false);
            this.drawBorder(canvas, title_point, title_size);
        }

        /// <summary>
        /// Centres the icon and the mean as one unit: their combined width is split around the
        /// centre line and each is centred vertically. With an icon 20 wide and text 60 wide, the
        /// icon starts at x = -40 and the text at x = -20.
        /// </summary>
        private void drawValueWithIcon(ICanvas canvas)
        {
            // get size
            float value_font_size = 48;
            Size icon_size = canvas.getImageSize(this.Icon, true);
            Size value_size = canvas.getTextSize(this.Mean, value_font_size);
            // draw icon
            Point icon_point = new Point
            {
                x = -(icon_size.width + value_size.width) / 2f,
                y = -(icon_size.height / 2f)
            };
            canvas.moveToDraw(icon_point.x, icon_point.y, new Action(() => {
                canvas.drawImage(new Point(), this.Icon, false);
            }));
            this.drawBorder(canvas, icon_point, icon_size);
            // draw text
            Point value_point = new Point
            {
                x = icon_point.x + icon_size.width,
                y = -value_size.height / 2f
            };
            canvas.drawText(this.Mean, value_point, this.ColorOfMean, value_font_size, false);
            this.drawBorder(canvas, value_point, value_size);
        }

        /// <summary>
        /// The description sits 95.5 below the circle's top edge, at y = 29.5 for radius 66, and is
        /// centred horizontally like the title.
        /// </summary>
        private void drawDescription(ICanvas canvas, float radius)
        {
            // get size
            float font_size = 14;
            Size description_size = canvas.getTextSize(this.DescriptionOfTitle, font_size);

            // draw description
            Point title_point = new Point
            {
                x = -description_size.width / 2f,
                y = -radius + 95.5f
            };
            canvas.drawText(this.DescriptionOfTitle, title_point, "#000000", font_size, false);
            this.drawBorder(canvas, title_point, description_size);
        }

        /// <summary>
        /// The legend column starts at x = 195 and is centred vertically on the canvas; four items
        /// take 140 units, so they start at height/2 - 70 (listHeight/2 is integer division).
        /// </summary>
        private void drawLabels(ICanvas canvas)
        {
            int itemHeight = 35;
            var itemCount = this.TitleLabels.Count;
            int listHeight = itemHeight * itemCount;
            Point start_p = new Point
            {
                x = 195,
                y = canvas.height / 2f - listHeight / 2
            };

            canvas.moveToDraw(start_p.x, start_p.y, new Action(() => {
                for (int i = 0; i < this.TitleLabels.Count; i++)
                {
                    // Rows are placed from the bottom up: index 0 is in the lowest row, and each
                    // row's centre is 35*(count-1-i) + 17, since 35/2 truncates to 17.
                    Point container = new Point
                    {
                        y = itemHeight * (this.TitleLabels.Count - 1 - i) + itemHeight / 2
                    };
                    // draw color bullet
                    container.x += 3;
                    canvas.setFill(this.Colors[i], 1);
                    canvas.fillCircle(container, 3);
                    container.x += 3;
                    // draw title text
                    container.x += 6;
                    string title_text = this.TitleLabels[i];
                    float titleFontSize = 14;
                    Size titleTextSize = canvas.getTextSize(title_text, titleFontSize);
                    Point title_point = new Point
                    {
                        x = container.x,
                        y = container.y - titleTextSize.height / 2f,
                    };
                    canvas.drawText(title_text, title_point, "#666666", titleFontSize, false);
                    this.drawBorder(canvas, title_point, titleTextSize);
                    container.x += titleTextSize.width;
                    // draw value text
                    container.x += 7;
                    // The value text is drawn with "%" appended, 7 units after the end of the
                    // measured title width.
                    string value_text = this.ValueLabels[i] + "%";
                    float valueFontSize = 16;
                    Size valueTextSize = canvas.getTextSize(value_text, valueFontSize);
                    Point value_point = new Point
                    {
                        x = container.x,
                        y = container.y - valueTextSize.height / 2f,
                    };
                    canvas.drawText(value_text, value_point, "#666666", valueFontSize, false);
                    this.drawBorder(canvas, value_point, valueTextSize);
                }
            }));
        }

        /// <summary>
        /// Only draws when AssistMode is on; it outlines the box from point to point plus size.
        /// </summary>
        private void drawBorder(ICanvas canvas, Point point, Size size)
        {
            if (!this.AssistMode) return;
            canvas.setStroke("#000000", 0.5f, null, "Butt");
            canvas.drawRect(point, new Point { x = point.x + size.width, y = point.y + size.height });
        }
    }
}
