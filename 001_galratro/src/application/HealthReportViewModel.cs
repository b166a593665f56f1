/*
 * Renders one page of a health report onto an ICanvas, with a header (logo, title, avatar, owner
 * details, data date range), a content area (an optional overview box, queued measurement rows
 * grouped under dividers, an optional standard-range table) and a footer (source text, print date
 * and page number). Each page is drawn by calling draw once. The content part consumes rows from
 * the shared static Queue, drawing only as many as fit above YAxisLimit, so repeated draw calls
 * page through the data. The static flags ShowOverview and ShowStandardTable are cleared once
 * their block is drawn, and IsComplete turns true when the queue is empty and no standard table is
 * still pending. Images must hold "LOGO" before a view model is constructed, and Owner, Start,
 * End, Queue and TypeFaceName are read during drawing.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using galratro.domain;

namespace galratro.application
{
    /// <summary>
    /// Most report inputs are static and shared by every instance, while page numbering and the
    /// print date are set per instance through write-only properties that go straight to the
    /// footer.
    /// </summary>
    public class HealthReportViewModel:ViewModelBase
    {
        /// <summary>
        /// Keys into Owner.Profile. drawOwnerInfo reads the nickname for the current user and the
        /// name for anyone else, and reads the birthday in both cases.
        /// </summary>
        private const string PROFILE_NAME = "name";
        private const string PROFILE_NICKNAME = "nickname";
        private const string PROFILE_BIRTHDAY = "birthday";

        /// <summary>
        /// When true, the next ReportContent.draw draws the overview box and then sets this back to
        /// false, so the box appears on one page only.
        /// </summary>
        public static bool ShowOverview { get; set; }
        /// <summary>
        /// Honoured only once the queue is empty and the 142-unit table fits above YAxisLimit. It
        /// is cleared when the table is drawn, and if the table does not fit it stays set and is
        /// tried again on the next page.
        /// </summary>
        public static bool ShowStandardTable { get; set; }

        /// <summary>
        /// Each row is a string array. Element 0 is its group key, element 1 is the time text, and
        /// later elements are "text,color,bool" cells, or empty for a blank cell. ReportContent
        /// dequeues rows as it draws them.
        /// </summary>
        private static Queue<string[]> queue;
        /// <summary>
        /// There is no getter. Assigning a new queue resets IsComplete to false, so a caller that
        /// pages until IsComplete starts over with the new rows.
        /// </summary>
        public static Queue<string[]> Queue {
            set {
                HealthReportViewModel.queue = value;

                IsComplete = false;
            }
        }
        /// <summary>
        /// Passed as the typeface to every drawText call in the report.
        /// </summary>
        public static string TypeFaceName{get;set;}
        /// <summary>
        /// Set only by ReportContent.draw. It becomes true after the last queued row has been drawn
        /// and no standard table is pending, or right after the standard table is drawn.
        /// </summary>
        public static bool IsComplete { get; private set; }

        /// <summary>
        /// Owner supplies profile, gender, age and custom blood sugar baselines. Start and End are
        /// shown as the data date range under the header.
        /// </summary>
        public static User Owner { get; set; }
        public static DateTime Start { get; set; }
        public static DateTime End { get; set; }

        /// <summary>
        /// PageIndex is zero-based: the footer prints PageIndex+1 over PageTotal.
        /// </summary>
        public int PageIndex{ set{ this.reportFooter.PageIndex = value; } }
        public int PageTotal{ set{ this.reportFooter.PageTotal = value; } }
        public DateTime GenerateDate{ set{ this.reportFooter.GenerateDate = value; } }

        /// <summary>
        /// "LOGO" is required, because ReportHeader's field initializer indexes it directly and
        /// throws KeyNotFoundException when it is missing. "AVATAR" is optional and its avatar
        /// circle is skipped when absent.
        /// </summary>
        public static IDictionary<string, object> Images{ get; set; } = new Dictionary<string, object>();
        /// <summary>
        /// Row 0 holds two counts parsed with Convert.ToInt32: blood pressure records and blood
        /// sugar records. Rows 1 and 2 each hold seven entries, a count and a display value per
        /// category, where indices 0 to 3 belong to blood pressure and 4 to 6 to blood sugar.
        /// </summary>
        public static List<string[]> Overview{ get; set; } = new List<string[]>();
        public IList<MeasureValue> values { get; private set; }

        /// <summary>
        /// One part per page region. draw calls them top to bottom, and all three share the same
        /// AppCore for translations through lang.
        /// </summary>
        ReportHeader reportHeader;
        ReportContent reportContent;
        ReportFooter reportFooter;
        AppCore _core;

        /// <summary>
        /// Building ReportHeader reads Images["LOGO"] and translates the title immediately, so
        /// Images and the language must be ready before construction.
        /// </summary>
        public HealthReportViewModel(AppCore core) :base(core)
        {
            this.values = new List<MeasureValue> ();

            this.reportHeader = new ReportHeader(core);
            this.reportContent = new ReportContent(core);
            this.reportFooter = new ReportFooter (core);
            this._core = core;
        }

        /// <summary>
        /// The three parts draw inside one canvas.drawing callback in a fixed order. The content
        /// part changes static state, so every call after the first continues where the last page
        /// stopped.
        /// </summary>
        public void draw(ICanvas canvas)
        {
            canvas.drawing (() => {
                this.reportHeader.draw(canvas);
                this.reportContent.draw(canvas);
                this.reportFooter.draw(canvas);
            });
        }

        /// <summary>
        /// Base for the three report parts. It provides the content bottom limit, centred text and
        /// optional debug outlines.
        /// </summary>
        abstract class ReportBase
        {
            /// <summary>
            /// While false, drawSharpAssistLines returns without drawing, so the dashed outlines
            /// around laid-out elements appear only when this is true.
            /// </summary>
            bool Assist = false;
            protected AppCore core;

            abstract public void draw(ICanvas canvas);

            /// <summary>
            /// Content must end 12 units above the footer text, which starts at height - 40. For
            /// example, a canvas 842 high gives a limit of 842 - 40 - 12 = 790.
            /// </summary>
            protected float YAxisLimit(ICanvas canvas){ return canvas.height - 40.0f - /* content bottom */12.0f; }

            /// <summary>
            /// Centres the text by moving half its measured size back from the rectangle centre.
            /// For example, a rect at x 30 and 285 wide with text 100 wide puts the text at x = 30
            /// + 142.5 - 50 = 122.5.
            /// </summary>
            protected void drawTextInRectCenter(ICanvas canvas, Point rectPoint, Size rectSize, string text, string color, float fontSize)
            {
                Size textSize = canvas.getTextSize (text, fontSize);

                Point textPoint = new Point {
                    x = rectPoint.x + rectSize.width / 2 - textSize.width / 2,
                    y = rectPoint.y + rectSize.height / 2 - textSize.height / 2
                };
                canvas.drawText (text, textPoint, color, fontSize, HealthReportViewModel.TypeFaceName);
            }

            /// <summary>
            /// Outlines the given area with a thin black 2-on, 2-off dashed stroke when Assist is
            /// enabled.
            /// </summary>
            protected void drawSharpAssistLines(ICanvas canvas, Point point, Size size)
            {
                if (!Assist) {
                    return;
                }
                canvas.setStroke("#000000", 0.5f, new float[]{2,2});
                canvas.drawRect(point, new Point{x=point.x+size.width, y=point.y+size.height});
            }
        }

        /// <summary>
        /// Draws the fixed-position header block. The title and avatar line up at x 139, and the
        /// owner details start at x 173, which is just right of the 24-unit avatar circle.
        /// </summary>
        class ReportHeader:ReportBase
        {
            string Title;

            /// <summary>
            /// Field initializers run when the header is constructed. Logo throws if "LOGO" is
            /// absent, while Avatar falls back to null when "AVATAR" is missing.
            /// </summary>
            object Logo = HealthReportViewModel.Images["LOGO"];
            object Avatar = HealthReportViewModel.Images.ContainsKey("AVATAR") ? HealthReportViewModel.Images["AVATAR"] : null;

            protected float radius = 100;

            public ReportHeader(AppCore _core)
            {
                this.core = _core;
                this.Title = this.core.lang ("MY_PDF");
            }

            /// <summary>
            /// Every element is placed at absolute coordinates, so this order only decides which
            /// element is painted over another where they overlap.
            /// </summary>
            public override void draw (ICanvas canvas)
            {
                this.drawGalraTroLogo(canvas);
                this.drawReportTitle(canvas);
                this.drawAvatar(canvas);
                this.drawOwnerInfo(canvas);
                this.drawDataDate(canvas);
            }

            void drawGalraTroLogo(ICanvas canvas)
            {
                Point point = new Point{
                    x = 30.0f,
                    y = 24.0f
                };

                // The measured size feeds only the assist outline. The logo itself is drawn at its
                // own size.
                Size size = canvas.getImageSize(this.Logo, true);

                // The canvas origin is moved to the logo position, so the image is drawn at (0,0)
                // relative to it.
                canvas.moveToDraw(point.x, point.y, ()=> {
                    canvas.drawImage(new Point {
                        x = 0,
                        y = 0
                    }, this.Logo, false);
                });

                this.drawSharpAssistLines(canvas, point, size);
            }

            void drawReportTitle(ICanvas canvas)
            {
                string text = this.Title;
                string color = "#000000";
                float fontsize = 30.0f;

                Point point = new Point {
                    x = 139.0f,
                    y = 24.0f
                };

                Size size = canvas.getTextSize (text, fontsize);

                canvas.drawText (text, point, color, fontsize, HealthReportViewModel.TypeFaceName);

                this.drawSharpAssistLines(canvas, point, size);
            }

            void drawOwnerInfo(ICanvas canvas)
            {
                // An empty birthday falls back to a fixed default date. Any other value goes
                // through Convert.ToDateTime, which throws FormatException for text it cannot
                // parse.
                var birthDay = String.IsNullOrEmpty(Owner.Profile[PROFILE_BIRTHDAY]) ? new DateTime(1911, 1, 1) : Convert.ToDateTime(Owner.Profile[PROFILE_BIRTHDAY]);
                var dataDate = getCultureDate(birthDay);

                // "Text" items are drawn left to right at their measured width. "Line" items are
                // 40-unit gaps with a grey vertical divider in their middle, giving "name (gender)
                // | age | birthday".
                List<KeyValuePair<string, string>> items = new List<KeyValuePair<string, string>>();
                // The current user is shown by nickname and anyone else by full name, followed by
                // the translated gender enum name in parentheses.
                items.Add (new KeyValuePair<string, string>("Text", Owner.Profile[Owner == core.CurrentUser?PROFILE_NICKNAME:PROFILE_NAME] + " (" + this.core.lang(Owner.Gender.ToString()) + ")"));
                items.Add (new KeyValuePair<string, string>("Line", string.Empty));
                items.Add (new KeyValuePair<string, string>("Text", string.Format("{0}{1}", Owner.Age, this.core.lang("YEARSOLD"))));
                items.Add (new KeyValuePair<string, string>("Line", string.Empty));
                items.Add (new KeyValuePair<string, string>("Text", dataDate));

                string color = "#000000";
                float fontsize = 16.0f;
                Point point = new Point { x = 173.0f, y = 66.0f};

                // Collects every value seen so far. It is used only to measure the height that
                // each divider line spans.
                var text = new System.Text.StringBuilder ();
                foreach(KeyValuePair<string, string> item in items)
                {
                    text.Append (item.Value);

                    switch (item.Key) {
                    case "Text":
                    {
                        Size size = canvas.getTextSize (item.Value, fontsize);
                        canvas.drawText (item.Value, point, color, fontsize, HealthReportViewModel.TypeFaceName);

                        this.drawSharpAssistLines (canvas, point, size);
                        // Moves the pen right by the text's width so the next item starts directly
                        // after it.
                        point.x += size.width;
                    }
                        break;
                    case "Line":
                    {
                        // With the pen at x 250, for example, the divider is drawn at x 270 and
                        // the pen moves on to x 290.
                        Size size = new Size {
                            width = 40,
                            height = canvas.getTextSize (text.ToString(), fontsize).height
                        };

                        // A null dash pattern gives a solid grey line.
                        canvas.setStroke ("#C6C6C6", 1.0f, (float[])null);
                        canvas.drawLine (new Point {
                            x = point.x + size.width / 2,
                            y = point.y
                        }, new Point {
                            x = point.x + size.width / 2,
                            y = point.y + size.height
                        });

                        point.x += size.width;
                    }
                        break;
                    };
                }
            }

            void drawDataDate(ICanvas canvas)
            {
                // Shows the translated label followed by Start and End, both formatted by
                // getCultureDate and joined by " ~ ".
                string text = this.core.lang ("DATADATE") + this.getCultureDate (Start) + " ~ " + getCultureDate (End);
                string color = "#15A79E";
                float fontsize = 12.0f;

                Point point = new Point {
                    x = 30.0f,
                    y = 105.5f
                };

                Size size = canvas.getTextSize (text, fontsize);

                canvas.drawText (text, point, color, fontsize, HealthReportViewModel.TypeFaceName);

                this.drawSharpAssistLines(canvas, point, size);
            }

            /// <summary>
            /// Places a 12-radius circle whose bounding box starts at (139, 66), so its centre is
            /// at (151, 78). The avatar image is centred on that point by offsetting it by half its
            /// size after moving the origin to the centre, inside the clicpCircle callback for the
            /// same centre and radius.
            /// </summary>
            void drawAvatar(ICanvas canvas)
            {
                if (!HealthReportViewModel.Images.ContainsKey("AVATAR")) {
                    return;
                }

                float radius = 12.0f;

                canvas.setStroke ("#30bfb5", 2.0f, (float[])null);
                Point center = new Point {
                    x = 139.0f+radius,
                    y = 66.0f+radius
                };

                canvas.clicpCircle(center, radius, ()=>{

                    Size size = canvas.getImageSize (HealthReportViewModel.Images ["AVATAR"]);

                    canvas.moveToDraw (center.x, center.y, ()=>{

                        canvas.drawImage (new Point {
                            x = -size.width/2,
                            y = -size.height/2,
                        }, HealthReportViewModel.Images ["AVATAR"]);
                    });
                });
            }
                
            /// <summary>
            /// Under zh-TW the year minus 1911 is fed to a translated format string, so 2023-05-07
            /// gives 112, 5 and 7. In other cultures the "/" in "yyyy/MM/dd" is .NET's
            /// date-separator placeholder, so a culture using "." prints 2023.05.07.
            /// </summary>
            string getCultureDate(DateTime date)
            {
                if (System.Globalization.CultureInfo.CurrentCulture.Name == "zh-TW") {
                    return string.Format(this.core.lang ("DateFormat_y_M_d"), date.Year - 1911, date.Month, date.Day);
                }

                return date.ToString ("yyyy/MM/dd");
            }

        }

        /// <summary>
        /// Draws the page body downward from y 120. Blocks are stacked using the bottom point each
        /// drawing method returns.
        /// </summary>
        class ReportContent:ReportBase
        {
            /// <summary>
            /// Read fresh from the front row each time, so it changes as rows are dequeued. Peek
            /// throws InvalidOperationException on an empty queue, so callers check Count first.
            /// </summary>
            string GroupKey{ get { return HealthReportViewModel.queue.Peek () [0]; } }
            /// <summary>
            /// Keys whose divider has already been drawn. Rows keep flowing under the current
            /// divider while the front row's key is in this list, and a key not yet in it ends the
            /// group.
            /// </summary>
            List<string> Groups = new List<string> ();

            public ReportContent(AppCore _core)
            {
                this.core = _core;
            }

            /// <summary>
            /// Spacing of 12 separates each block. The overview adds 60 units, and the measurement
            /// table grows with however many rows fit on this page.
            /// </summary>
            public override void draw (ICanvas canvas)
            {
                Point point = new Point {
                    x = 30.0f,
                    y = 120.0f
                };

                if(HealthReportViewModel.ShowOverview) {

                    point.y += 12.0f;
                    point = this.drawOverview(canvas, point);

                    HealthReportViewModel.ShowOverview = false;
                }

                // Entered only while rows remain. drawTable consumes rows until the queue empties
                // or the page is full.
                if (HealthReportViewModel.queue.Count > 0) {
                    // table title.

                    point.y += 12.0f;
                    point = this.drawTable(canvas, point);

                }

                // Evaluated after drawTable, so the standard table can follow the last row on the
                // same page. For example, with a limit of 790 and the table ending at y 700, 700 +
                // 142 + 12 = 854 is too tall, and the method returns with IsComplete left as it
                // was.
                if(HealthReportViewModel.ShowStandardTable && HealthReportViewModel.queue.Count == 0) { // when overview and the last table group is finish.
                    float minWrapSpacing = 12.0f;
                    float tableHeight = 142.0f;

                    if((point.y + tableHeight + minWrapSpacing) > this.YAxisLimit(canvas)) {
                        return;
                    }

                    point.y += minWrapSpacing;
                    point = this.drawStandardTable(canvas, point);

                    HealthReportViewModel.ShowStandardTable = false;
                    HealthReportViewModel.IsComplete = true;
                }
                else{
                    // When no standard table is wanted, the report is complete as soon as the
                    // queue is empty.
                    HealthReportViewModel.IsComplete = HealthReportViewModel.queue.Count == 0;
                }
            }

            /// <summary>
            /// Draws a 570 by 60 box split into a blood pressure half and a blood sugar half. Each
            /// half has a 20-unit shaded title band above per-category columns. It returns the
            /// point just below the box.
            /// </summary>
            Point drawOverview(ICanvas canvas, Point point)
            {
                
                Size size = new Size {
                    width = 570.0f,
                    height = 60.0f
                };
                canvas.setFill ("#F9F9F9", 1.0f);
                canvas.fillRect (point, new Point {
                    x = point.x + size.width,
                    y = point.y + 20.0f
                }, 0);

                // The outer border is drawn in thin green. The middle divider and both side edges
                // are then stroked again in a lighter teal at width 1.
                canvas.setStroke ("#15A79E", 0.5f);

                //綠框
                canvas.drawLine (new Point {
                    x = point.x,
                    y = point.y
                }, new Point {
                    x = point.x + size.width,
                    y = point.y
                });
                canvas.drawLine (new Point {
                    x = point.x,
                    y = point.y + size.height
                }, new Point {
                    x = point.x + size.width,
                    y = point.y + size.height
                });

                canvas.drawRect (point, new Point {
                    x = point.x + size.width,
                    y = point.y + size.height
                });

                canvas.setStroke ("#26bdb3", 1.0f); 
                canvas.drawLine (new Point {
                    x = point.x + size.width / 2,
                    y = point.y
                }, new Point {
                    x = point.x + size.width / 2,
                    y = point.y + size.height
                });

                canvas.drawLine (new Point {
                    x = point.x,
                    y = point.y
                }, new Point {
                    x = point.x,
                    y = point.y + size.height
                });

                canvas.drawLine (new Point {
                    x = point.x + size.width,
                    y = point.y
                }, new Point {
                    x = point.x + size.width,
                    y = point.y + size.height
                });



                canvas.setStroke ("#c6c6c6", 1.0f);

                // Convert.ToInt32 parses the count text and throws FormatException on non-numeric
                // text. A zero count skips the column separators so the half can show a single "no
                // record" message.
                if (System.Convert.ToInt32 (Overview[0][0]) != 0) {
                    // Splits the 285-wide blood pressure half into four columns, with separators
                    // at 71.25, 142.5 and 213.75 from the left edge.
                    for (int i = 1; i < 4; i++) {
                        float width = (size.width / 2) / 4 * i;
                        canvas.drawLine (new Point {
                            x = point.x + width,
                            y = point.y + 20.0f
                        }, new Point {
                            x = point.x + width,
                            y = point.y + size.height
                        });
                    }
                }

                if (System.Convert.ToInt32 (Overview [0] [1]) != 0) {
                    for (int i = 1; i < 3; i++) {
                        // Splits the blood sugar half into three 95-wide columns, with separators
                        // at 380 and 475 from the left edge.
                        float width = (size.width / 2) + (size.width / 2) / 3 * i;
                        canvas.drawLine (new Point {
                            x = point.x + width,
                            y = point.y + 20.0f
                        }, new Point {
                            x = point.x + width,
                            y = point.y + size.height
                        });
                    }
                }

                canvas.setStroke ("#15A79E", 0.5f);
                drawTextInRectCenter (canvas, new Point {
                    x = point.x,
                    y = point.y
                }, new Size {
                    width = size.width / 2,
                    height = 20.0f
                }, core.lang ("BLOOD_PRESSURE") + " / " + Overview [0][0] + core.lang ("RECORD"), "#333333", 12);
                drawTextInRectCenter (canvas, new Point {
                    x = point.x + size.width / 2,
                    y = point.y
                }, new Size {
                    width = size.width / 2,
                    height = 20.0f
                }, core.lang ("BLOOD_SUGAR") + " / " + Overview [0][1] + core.lang ("RECORD"), "#333333", 12);

                // Indices 0 to 3 are the blood pressure grades and 4 to 6 the blood sugar grades.
                // They pair by index with Overview rows 1 and 2.
                List<string> colors = new List<string>{"#333333","#EDA500","#FE6622","#F01D85","#108FAA","#333333","#F01D85"};
                var names = new List<string> {
                    core.lang("BLOOD_PRESSURE_NORMAL"),
                    core.lang("BLOOD_PRESSURE_LIGHT"),
                    core.lang("BLOOD_PRESSURE_MIDDLE"),
                    core.lang("BLOOD_PRESSURE_HEAVY"),
                    core.lang("LOW"),
                    core.lang("NORMAL"),
                    core.lang("HIGH")
                };

                if (System.Convert.ToInt32 (Overview[0][0]) != 0) {
                    // For each grade, an 8-point "name / count" label sits just under the title
                    // band and a 12-point coloured value sits in the bottom 24 units. The label
                    // rectangle is 1.1 column widths wide, so centred text is shifted slightly
                    // right.
                    for(int i = 0; i < 4; i++) {
                        float width = (size.width / 2) / 4;

                        float x = width * i;
                        drawTextInRectCenter (canvas, new Point {
                            x = point.x + x,
                            y = point.y + 20.0f
                        }, new Size {
                            width = (float)(width*1.1),
                            height = 26.0f
                        }, names[i] + " / " + Overview [1][i] + core.lang ("TIMES"), "#333333", 8);
                        drawTextInRectCenter (canvas, new Point {
                            x = point.x + x,
                            y = point.y + size.height - 24.0f
                        }, new Size {
                            width = (float)(width*1.1),
                            height = 24.0f
                        }, Overview [2][i], colors[i], 12);
                    }
                } else {
                    // With no blood pressure records, a single message is centred in the 46 units
                    // below the title band. The ?? turns a null translation into an empty string.
                    float width = (size.width / 2);
                    drawTextInRectCenter (canvas, new Point {
                        x = point.x,
                        y = point.y + 20.0f
                    }, new Size {
                        width = width,
                        height = 46.0f
                    }, core.lang("NO_RECORD")??"", "#333333", 12);
                }


                // Uses the same layout as the blood pressure half, reading entries 4 to 6 and
                // offsetting every column by half the box width.
                if (System.Convert.ToInt32 (Overview [0] [1]) != 0) {
                    for(int i = 0; i < 3; i++) {
                        float width = (size.width / 2) / 3;
                        float x = (size.width / 2)+width*i;
                        drawTextInRectCenter (canvas, new Point {
                            x = point.x + x,
                            y = point.y + 20.0f
                        }, new Size {
                            width = width,
                            height = 26.0f
                        }, names [4 + i] + " / " + Overview [1] [4 + i] + core.lang ("TIMES"), "#333333", 8);
                        drawTextInRectCenter (canvas, new Point {
                            x = point.x + x,
                            y = point.y + size.height - 24.0f
                        }, new Size {
                            width = width,
                            height = 24.0f
                        }, Overview [2] [4 + i], colors [4 + i], 12);
                    }
                } else {
                    float width = (size.width / 2);
                    float x = (size.width / 2);
                    drawTextInRectCenter (canvas, new Point {
                        x = point.x + x,
                        y = point.y + 20.0f
                    }, new Size {
                        width = width,
                        height = 46.0f
                    }, core.lang("NO_RECORD")??"", "#333333", 12);
                }

                return new Point {
                    x = point.x,
                    y = point.y + size.height
                };
            }

            /// <summary>
            /// Walks a grid of 6 rows by 6 columns. Row heights are 0 (a lead-in), 20 (header), 2
            /// (colour bar) and three 40-unit content rows. Columns are a 70-wide label column
            /// followed by five 100-wide columns, so x advances 0, 70, 170, 270, 370, 470 and stops
            /// at 570.
            /// </summary>
            Point drawStandardTable(ICanvas canvas, Point point)
            {
                Size tableSize = new Size {
                    width = 570f,
                    height = 142f
                };

                // The leading 0 makes rowHeight[rowPtr + 1] the height of row rowPtr and lets the
                // pre-increment step to the next row. The heights sum to 142, which is where the
                // outer loop stops.
                List<float> rowHeight = new List<float>{0f,20f,2f,40f,40f,40f};
                List<string> colors = new List<string>{"#999999","#108FAA","#4DBC00","#F5B421","#FE6622","#F01D85"};

                int rowPtr = 0;
                var rowPointer_y = 0f;
                while(rowPointer_y < tableSize.height) {

                    int fieldPtr = 0;
                    var fieldPointer_x = 0f;
                    while(fieldPointer_x < tableSize.width) {

                        Point point1 = new Point{
                            x = point.x + fieldPointer_x,
                            y = point.y + rowPointer_y
                        };

                        float minFirstField = 70.0f;
                        Size fieldSize = new Size {
                            width = fieldPointer_x.Equals (0f) ? minFirstField : (570 - minFirstField) / 5,
                            height = rowHeight [rowPtr + 1],
                        };

                        // Only rows 2 to 4 produce a label here, because drawStandardTableRowDesc
                        // ignores other row numbers.
                        if ( fieldPtr == 0 ) { // drawing row description in odd point.
                            this.drawStandardTableRowDesc (canvas, point1, fieldSize, rowPtr);
                        }

                        if(rowPtr == 0/*color bar header*/) {
                            // The header row is passed the next height, which is 20, because
                            // rowHeight is offset by one.
                            this.drawStandardTableHeader (canvas, point1, rowHeight[rowPtr+1], colors, fieldPtr);
                        }

                        if ( rowPtr == 1 ) { // drawing color bar.
                            // The 2-unit colour strip runs under the header, filling each column
                            // with the colour used for that column's header text. The label column
                            // gets grey.
                            this.drawStandardTableColorBar (canvas, point1, fieldSize, colors, fieldPtr);
                        }

                        if ( rowPtr > 1  && fieldPtr > 0 ) { // drawing numeric range in even point.
                            this.drawStandardTableContent (canvas, point1, fieldSize, rowPtr, fieldPtr);
                        }

                        fieldPtr++;
                        fieldPointer_x += fieldSize.width;
                    }

                    // Called with the current row offset before advancing, so separators land at
                    // the tops of rows 3 and 4, which are offsets 62 and 102.
                    this.drawStandardTableLine(canvas, point, rowPointer_y, rowPtr, tableSize.width );

                    rowPointer_y += rowHeight[++rowPtr];
                }


                return new Point {
                    x = point.x,
                    y = point.y + tableSize.height
                };
            }

            void drawStandardTableContent(ICanvas canvas, Point point, Size fieldSize, int rowPtr, int fieldPtr)
            {
                // A NaN custom baseline falls back to 130 before meal or 180 after meal. These
                // values become the upper bound of the third band and the lower bound of the last.
                double suger_ac = double.IsNaN(Owner.CustomBloodSugarBaseline.ac_base_line)?130:Owner.CustomBloodSugarBaseline.ac_base_line;
                double suger_pc = double.IsNaN(Owner.CustomBloodSugarBaseline.pc_base_line)?180:Owner.CustomBloodSugarBaseline.pc_base_line;

                // The first index is the content row (0 blood sugar, 1 blood pressure, 2 pulse).
                // The second index is the grade column (low, normal, warning/light, middle,
                // heavy/high). A null cell draws nothing. With ac_base_line standards of 70 and
                // 100, blood sugar reads "< 70", "70 ~ 99", "100 ~ 130" and "> 130".
                var table = new List<string>[3,5]{
                    {
                        // blood sugar.
                        new List<string>{string.Format("< {0}", core.BloodSugarStandard[0].ac_base_line),string.Format("< {0}", core.BloodSugarStandard[0].pc_base_line)},
                        new List<string>{string.Format("{0} ~ {1}", core.BloodSugarStandard[0].ac_base_line, core.BloodSugarStandard[1].ac_base_line - 1),string.Format("{0} ~ {1}", core.BloodSugarStandard[0].pc_base_line, core.BloodSugarStandard[1].pc_base_line - 1)},
                        new List<string>{string.Format("{0} ~ {1}", core.BloodSugarStandard[1].ac_base_line, suger_ac),string.Format("{0} ~ {1}", core.BloodSugarStandard[1].pc_base_line, suger_pc)},
                        null,
                        new List<string>{string.Format("> {0}", suger_ac),string.Format("> {0}", suger_pc)}
                    },{
                        // blood pressure.
                        null, new List<string>{string.Format("< {0}", core.BloodPresureStandard[0].sys_base_line),string.Format("< {0}", core.BloodPresureStandard[0].dia_base_line)},                        new List<string>{
                            string.Format(
                                "{0} ~ {1}", core.BloodPresureStandard[0].sys_base_line,
                                core.BloodPresureStandard[1].sys_base_line - 1
                            ),
                            string.Format(
                                "{0} ~ {1}", core.BloodPresureStandard[0].dia_base_line,
                                core.BloodPresureStandard[1].dia_base_line - 1)
                        }, new List<string>{
                            string.Format(
                                "{0} ~ {1}", core.BloodPresureStandard[1].sys_base_line,
                                core.BloodPresureStandard[2].sys_base_line - 1
                            ),
                            string.Format(
                                "{0} ~ {1}", core.BloodPresureStandard[1].dia_base_line,
                                core.BloodPresureStandard[2].dia_base_line - 1)
                        }, new List<string>{
                            string.Format("> {0}", core.BloodPresureStandard[2].sys_base_line),
                            string.Format("> {0}", core.BloodPresureStandard[2].dia_base_line)
                        }
                    },{
                        // pulse.
                        new List<string>{"< 60"},
                        new List<string>{"60 ~ 100"},
                        null,
                        null,
                        new List<string>{"> 100"}
                    }
                };

                // rowPtr 2 to 4 and fieldPtr 1 to 5 map to indices 0 to 2 and 0 to 4. Other values
                // would fall outside the array, which is why drawStandardTable calls this only for
                // those rows and columns.
                var texts = table[rowPtr-2, fieldPtr-1];
                if(texts == null) {
                    return;
                }

                // Each line gets an equal slice of the cell height and is centred vertically in
                // it, but it stays left-aligned at the cell's x. Two lines in a 40-unit cell use
                // slices 0 to 20 and 20 to 40.
                for(int i = 0; i < texts.Count; i++) {

                    var sectionHeight = fieldSize.height / texts.Count;

                    float fieldFontsize = 10.0f;
                    Size textSize = canvas.getTextSize (texts[i], fieldFontsize);
                    Point textPoint = new Point {
                        x = point.x,
                        y = point.y + sectionHeight * i + (sectionHeight-textSize.height)/2
                    };

                    canvas.drawText (texts[i], textPoint, "#333333", fieldFontsize, HealthReportViewModel.TypeFaceName);
                }
                    
            }

            void drawStandardTableRowDesc(ICanvas canvas, Point point, Size fieldSize, int rowPtr)
            {
                // Keys are the translated row names, taken by position below. Row 2 maps to the
                // first key, which matches the first-index order of the table in
                // drawStandardTableContent. A null list means the row has only its name.
                var rowDescs = new Dictionary<string, List<string>> {
                    [core.lang("BLOOD_SUGAR")] =    new List<string>{ core.lang("BEFORE_MEAL"),core.lang("AFTER_MEAL")},
                    [core.lang("BLOOD_PRESSURE")] = new List<string>{core.lang("SYSTEXT"),core.lang("DIATEXT")},
                    [core.lang("PULSE")] =          null
                };
                    

                if ( new List<int>{2,3,4}.Contains(rowPtr) ) {
                    var currentRowKey = rowDescs.Keys.ToList()[rowPtr - 2];

                    // The row name fills the left half of the 70-unit label column. Its sub-labels
                    // (before/after meal or systolic/diastolic) stack in the right half, one equal
                    // slice each.
                    drawTextInRectCenter(canvas, point, new Size {
                        width = fieldSize.width/2,
                        height = fieldSize.height
                    }, currentRowKey, "#666666", 12);

                    if(rowDescs[currentRowKey] == null) {
                        return;
                    }

                    for(int i = 0; i < rowDescs[currentRowKey].Count; i++) {
                        drawTextInRectCenter(canvas, new Point {
                            x = point.x + fieldSize.width/2,
                            y = point.y + fieldSize.height / rowDescs[currentRowKey].Count * i
                        }, new Size {
                            width = fieldSize.width/2,
                            height = fieldSize.height / rowDescs[currentRowKey].Count
                        }, rowDescs[currentRowKey][i], "#666666", 10);
                    }
                }
            }

            void drawStandardTableColorBar(ICanvas canvas, Point point, Size fieldSize, List<string> colors, int fieldPtr)
            {
                // fieldPtr picks the colour, so column 0 gets grey and the five grade columns get
                // their grade colours.
                canvas.setFill (colors[fieldPtr], 1);
                canvas.fillRect (new Point{
                    x = point.x,
                    y = point.y
                }, new Point {
                    x = point.x + fieldSize.width,
                    y = point.y + fieldSize.height
                });
            }

            void drawStandardTableHeader(ICanvas canvas, Point point, float rowHeight, List<string> colors, int fieldPtr)
            {

                // Entry 0 is empty so the label column has no header. The other entries pair by
                // index with the colours list.
                var names = new List<string> {
                    String.Empty,
                    core.lang("LOW"),
                    core.lang("NORMAL"),
                    core.lang("BLOOD_PRESSURE_LIGHT") + "/" + core.lang("BLOOD_SUGAR_WARNHIGHER"),
                    core.lang("BLOOD_PRESSURE_MIDDLE"),
                    core.lang("BLOOD_PRESSURE_HEAVY") + "/" + core.lang("HIGH")
                };

                // Header text is left-aligned at the column's x and vertically centred in the
                // 20-unit header row, at a small 8.6-point size so it fits within the 100-unit
                // columns.
                if(!String.IsNullOrEmpty(names[fieldPtr])) {
                    float minSize = 8.6f;
                    Size textSize = canvas.getTextSize (names [fieldPtr], minSize);

                    Point textPoint = new Point {
                        x = point.x,
                        y = point.y + (rowHeight - textSize.height) / 2
                    };

                    canvas.drawText (names [fieldPtr], textPoint, colors [fieldPtr], minSize, HealthReportViewModel.TypeFaceName);
                }
                    
            }

            /// <summary>
            /// Draws a full-width grey rule only for rows 3 and 4, separating the three content
            /// rows. No rule is drawn above the header or the colour bar.
            /// </summary>
            void drawStandardTableLine(ICanvas canvas, Point point, float offset, int rowPtr, float lineLength)
            {
                if(new List<int>{3,4}.Contains(rowPtr)) {
                    canvas.setStroke ("#C6C6C6", 0.5f);
                    canvas.drawLine (new Point {
                        x = point.x,
                        y = point.y + offset
                    }, new Point {
                        x = point.x + lineLength,
                        y = point.y + offset
                    });
                }
            }




            /// <summary>
            /// Draws the 87-unit column header, then repeatedly draws a divider labelled with the
            /// front row's key followed by as many rows as the group and the page allow. It finally
            /// outlines everything drawn in teal and returns the point below it.
            /// </summary>
            Point drawTable(ICanvas canvas, Point point)
            {
                Size size = new Size {
                    width = 570
                };

                Point startPoint = drawTableHeader(canvas, point, size);

                var drawing = queue.Count > 0; //当绘制约束和队列条数都满足的时候继续下次绘制。逻辑复杂

                while(drawing) {

                    // List.Add keeps duplicates, so a group continued on a later page is added
                    // again and its divider repeated. That does not change the Contains check.
                    Groups.Add (GroupKey);
                    // 当绘制完成后遇到新的Key就不该继续绘制.
                    startPoint = drawTableGroup(canvas, startPoint, size, GroupKey, (Point point1)=>{
                        
                        Point rowPoint = point1;
                        for(int i = 0;;) {
                            // Stops the whole table when rows run out or the next 36-unit row
                            // would cross YAxisLimit. For example, with a limit of 790, a row
                            // starting at 760 ends at 796 and is left for the next page.
                            if(queue.Count == 0 || (rowPoint.y + 36) > this.YAxisLimit(canvas)) {
                                drawing = false;
                                break;
                            }

                            // A new key ends only this group. drawing stays true, so the outer
                            // loop adds the key and draws a fresh divider for it.
                            if(!Groups.Contains(GroupKey)) {
                                break;
                            }

                            // i counts rows within this group only, so each group's first row gets
                            // the white fill.
                            rowPoint = drawTableRow(canvas, rowPoint, queue.Dequeue(), size, i++);
                        }

                        return rowPoint;
                    });

                }

                // Height is measured from the header top to the last drawn row, so the outline
                // encloses the header, dividers and rows.
                size.height = startPoint.y - point.y;


                canvas.setStroke ("#26BDB3", 1.0f);
                canvas.drawRect (point, new Point {
                    x = startPoint.x + size.width,
                    y = point.y + size.height
                });

                return new Point {
                    x = point.x,
                    y = point.y + size.height
                };
            }

            /// <summary>
            /// Divides the 570-wide, 87-high header into 13 column units of about 43.85 and 3 row
            /// units of 29. Time takes units 0 to 2, blood pressure 2 to 4, pulse 4 to 5 and blood
            /// sugar 5 to 13. The lighter fill marks the sub-header areas of blood pressure and
            /// blood sugar.
            /// </summary>
            Point drawTableHeader (ICanvas canvas, Point point, Size tableSize)
            {
                Size size = new Size {
                    width = tableSize.width,
                    height = 87f
                };

                float wu = size.width / 13;
                float hu = size.height / 3;

                canvas.setFill ("#15A79E", 1);
                canvas.fillRect (point, new Point {
                    x = point.x + size.width,
                    y = point.y + size.height
                });

                canvas.setFill ("#26BDB3", 1);

                canvas.fillRect (new Point {
                    x = point.x + wu*2,
                    y = point.y + hu*1
                }, new Point {
                    x = point.x + wu*4,
                    y = point.y + hu*3
                });

                canvas.fillRect (new Point {
                    x = point.x + wu*5,
                    y = point.y + hu*1
                }, new Point {
                    x = point.x + wu*13,
                    y = point.y + hu*3
                });

                this.drawTableHeaderLine(canvas, point, size, wu,hu);
                this.drawTableHeaderText(canvas, point, size, wu,hu);

                return new Point {
                    x = point.x,
                    y = point.y + size.height
                };
            }

            /// <summary>
            /// Solid lines split the main groups and meals, and dashed lines split systolic from
            /// diastolic and before from after a meal. The horizontal line at two row units stops
            /// at unit 11 because the last two columns have no before/after split.
            /// </summary>
            void drawTableHeaderLine(ICanvas canvas, Point point, Size size, float widthUnit, float heightUnit)
            {
                canvas.setStroke ("#C6C6C6", 1.0f);

                //實線
                foreach(float i in new List<float>{2,4,5}) {
                    int num = Convert.ToInt32 (i);
                    canvas.drawLine (new Point{
                        x = point.x+widthUnit*num,
                        y = point.y
                    }, new Point {
                        x = point.x+widthUnit*num,
                        y = point.y + size.height
                    });
                }

                canvas.drawLine (new Point{
                    x = point.x+widthUnit*2,
                    y = point.y + heightUnit*1
                }, new Point {
                    x = point.x+widthUnit*4,
                    y = point.y + heightUnit*1
                });

                canvas.drawLine (new Point{
                    x = point.x+widthUnit*5,
                    y = point.y + heightUnit*1
                }, new Point {
                    x = point.x+widthUnit*13,
                    y = point.y + heightUnit*1
                });

                canvas.drawLine (new Point {
                    x = point.x+widthUnit*5,
                    y = point.y + heightUnit*2
                }, new Point {
                    x = point.x+widthUnit*11,
                    y = point.y + heightUnit*2
                });

                foreach(float i in new List<float>{7,9,11,12}) {
                    int num = Convert.ToInt32 (i);
                    canvas.drawLine (new Point{
                        x = point.x+widthUnit*num,
                        y = point.y + heightUnit*1
                    }, new Point {
                        x = point.x+widthUnit*num,
                        y = point.y + heightUnit*3
                    });
                }

                //虛線
                canvas.setStroke ("#C6C6C6", 1.0f, new float[]{5,4});
                canvas.drawLine (new Point{
                    x = point.x+widthUnit*3,
                    y = point.y + heightUnit*1
                },new Point{
                    x = point.x+widthUnit*3,
                    y = point.y + heightUnit*3
                });

                foreach(float i in new List<float>{6,8,10}) {
                    int num = Convert.ToInt32 (i);
                    canvas.drawLine (new Point{
                        x = point.x+widthUnit*num,
                        y = point.y + heightUnit*2
                    }, new Point {
                        x = point.x+widthUnit*num,
                        y = point.y + heightUnit*3
                    });
                }
            }

            /// <summary>
            /// Each label is centred in the rectangle covering its columns and header rows, in
            /// white at 12 points, reusing the unit grid from drawTableHeader.
            /// </summary>
            void drawTableHeaderText(ICanvas canvas, Point point, Size size, float widthUnit, float heightUnit)
            {
                drawTextInRectCenter (canvas, new Point{
                    x = point.x,
                    y = point.y
                }, new Size {
                    width = widthUnit*2,
                    height = heightUnit*3
                }, core.lang("Time"), "#FFFFFF", 12.0f);

                drawTextInRectCenter (canvas, new Point{
                    x = point.x+widthUnit*2,
                    y = point.y
                }, new Size {
                    width = widthUnit*2,
                    height = heightUnit*1
                }, core.lang("BLOOD_PRESSURE"), "#FFFFFF", 12.0f);

                drawTextInRectCenter (canvas, new Point{
                    x = point.x+widthUnit*2,
                    y = point.y + heightUnit*1
                }, new Size {
                    width = widthUnit*1,
                    height = heightUnit*2
                }, core.lang("SysText"), "#FFFFFF", 12.0f);

                drawTextInRectCenter (canvas, new Point{
                    x = point.x+widthUnit*3,
                    y = point.y + heightUnit*1
                }, new Size {
                    width = widthUnit*1,
                    height = heightUnit*2
                }, core.lang("DiaText"), "#FFFFFF", 12.0f);

                drawTextInRectCenter (canvas, new Point{
                    x = point.x+widthUnit*4,
                    y = point.y
                }, new Size {
                    width = widthUnit*1,
                    height = heightUnit*3
                }, core.lang("PULSE"),"#FFFFFF", 12.0f);

                drawTextInRectCenter (canvas, new Point{
                    x = point.x+widthUnit*5,
                    y = point.y
                }, new Size {
                    width = widthUnit*7,
                    height = heightUnit*1
                }, core.lang("BLOOD_SUGAR"), "#FFFFFF", 12.0f);

                drawTextInRectCenter (canvas, new Point{
                    x = point.x+widthUnit*5,
                    y = point.y + heightUnit*1
                }, new Size {
                    width = widthUnit*2,
                    height = heightUnit*1
                }, core.lang("BREAKFAST_MEAL"), "#FFFFFF", 12.0f);

                drawTextInRectCenter (canvas, new Point{
                    x = point.x+widthUnit*7,
                    y = point.y + heightUnit*1
                }, new Size {
                    width = widthUnit*2,
                    height = heightUnit*1
                }, core.lang("LAUNCH_MEAL"), "#FFFFFF", 12.0f);

                drawTextInRectCenter (canvas, new Point{
                    x = point.x+widthUnit*9,
                    y = point.y + heightUnit*1
                }, new Size {
                    width = widthUnit*2,
                    height = heightUnit*1
                }, core.lang("DINNER_MEAL"), "#FFFFFF", 12.0f);

                drawTextInRectCenter (canvas, new Point{
                    x = point.x+widthUnit*11,
                    y = point.y + heightUnit*1
                }, new Size {
                    width = widthUnit*1,
                    height = heightUnit*2
                }, core.lang("HS"), "#FFFFFF", 12.0f);

                drawTextInRectCenter (canvas, new Point{
                    x = point.x+widthUnit*12,
                    y = point.y + heightUnit*1
                }, new Size {
                    width = widthUnit*1,
                    height = heightUnit*2
                }, core.lang("OTHER_MEAL"), "#FFFFFF", 12.0f);

                // Puts "before" and "after" under breakfast (units 5 and 6), lunch (7 and 8) and
                // dinner (9 and 10).
                foreach(float i in new List<float>{5,7,9}) {
                    int num = Convert.ToInt32 (i);
                    drawTextInRectCenter (canvas, new Point{
                        x = point.x+widthUnit*num,
                        y = point.y + heightUnit*2
                    }, new Size {
                        width = widthUnit*1,
                        height = heightUnit*1
                    }, core.lang("BEFORE"), "#FFFFFF", 12);

                    drawTextInRectCenter (canvas, new Point{
                        x = point.x+widthUnit*(num+1),
                        y = point.y + heightUnit*2
                    }, new Size {
                        width = widthUnit*1,
                        height = heightUnit*1
                    }, core.lang("AFTER"), "#FFFFFF", 12);
                }
            }

            /// <summary>
            /// The handler draws the rows and returns the point below the last one. The column
            /// lines are drawn afterwards from the divider bottom to that point so they lie over
            /// the row fills. When no row fits, both ends share one y and the lines have zero
            /// length.
            /// </summary>
            Point drawTableGroup(ICanvas canvas, Point point, Size tableSize, string text, Func<Point, Point> tableRowHandler)
            {
                float mediumLineSpacing = tableSize.width / 13;

                Point startPoint = this.drawTableDivider (canvas, point, tableSize, text);

                Point endPoint = tableRowHandler (startPoint);

                //drawing medium lines each row.
                canvas.setStroke ("#C6C6C6", 1.0f);
                // Solid positions match the header's solid dividers: after time, after blood
                // pressure, after pulse, between meals and before the last two columns.
                foreach(float i in new List<float>{2,4,5,7,9,11,12}) {
                    int num = Convert.ToInt32 (i);
                    canvas.drawLine (new Point{
                        x = point.x + mediumLineSpacing * num,
                        y = startPoint.y
                    }, new Point {
                        x = point.x + mediumLineSpacing * num,
                        y = endPoint.y
                    });
                }

                // drawing medium lines each row.
                canvas.setStroke ("#C6C6C6", 1.0f, new float[]{5,4});
                // Dashed positions match the header's systolic/diastolic split and the
                // before/after splits of the three meals.
                foreach(float i in new List<float>{3,6,8,10}) {
                    int num = Convert.ToInt32 (i);
                    canvas.drawLine (new Point{
                        x = point.x + mediumLineSpacing * num,
                        y = startPoint.y
                    }, new Point {
                        x = point.x + mediumLineSpacing * num,
                        y = endPoint.y
                    });
                }

                return endPoint; // the return value for next table.
            }

            /* tableHanlder:(Point point)=>Point
             * 
             * 這個用來處理 divider 的下方的排版。
             */

            Point drawTableDivider (ICanvas canvas, Point point, Size tableSize, string text)
            {
                // A 20-unit grey bar across the table width shows the group key in 14-point white
                // text, inset 15 units from the left. It returns the point just below the bar.
                string color = "#FFFFFF";
                float fontsize = 14.0f;

                Size size = new Size {
                    width = tableSize.width,
                    height = 20.0f
                };

                canvas.setFill ("#C6C6C6", 1);
                canvas.fillRect (point, new Point {
                    x = point.x + size.width,
                    y = point.y + size.height
                });

                Point textPoint = new Point {
                    x = point.x + 15.0f,
                    y = point.y + 2.0f
                };

                canvas.drawText (text, textPoint, color, fontsize, HealthReportViewModel.TypeFaceName);

                return new Point {
                    x = point.x,
                    y = point.y + size.height
                };
            }

            /// <summary>
            /// Each row is 36 units high with alternating white and light grey fills. fields[0] is
            /// the group key and is not drawn, while fields[n] goes to column unit n through
            /// pointOfRowField and sizeOfRowField. Empty cells stay blank.
            /// </summary>
            Point drawTableRow(ICanvas canvas, Point point, string[] fields, Size tableSize, int index)
            {
                Size size = new Size {
                    width = tableSize.width,
                    height = 36.0f
                };

                string fill = index % 2 == 0 ? "#FFFFFF" : "#F9F9F9";

                canvas.setFill (fill, 1);
                canvas.fillRect (point, new Point {
                    x = point.x + size.width,
                    y = point.y + size.height
                });

                // drawing row fields, by not last.
                for(int i = 1; i < fields.Length; i++) {
                    if (!String.IsNullOrEmpty (fields [i])) {
                        Size fieldSize = this.sizeOfRowField (i, size);
                        drawTextInRectCenter (canvas, this.pointOfRowField (i, point, size), fieldSize,
                            this.textOfRowField (i, fields [i]), this.textColorOfRowField (i, fields [i]), 14);

                        // Cells whose third part parses as true get a small grey dot, centred
                        // horizontally 3.2 units above the cell bottom.
                        if (hasDiary (i, fields [i])) {
                            var textSize = canvas.getTextSize (textOfRowField (i, fields [i]), 14);

                            Point p = this.pointOfRowField (i, point, size);
                            p.x += fieldSize.width / 2; // center
                            p.y += fieldSize.height - 3.2f;

                            canvas.setFill ("#7e7e7e", 1);
                            canvas.fillCircle (p, 2.0f);
                        }
                    }
                }

                return new Point {
                    x = point.x,
                    y = point.y + size.height
                };
            }
                

            /// <summary>
            /// Index 1 is the two-unit time column at the row start. Any other index n starts n
            /// units in, so index 5 at a width of 570 starts about 219.2 units from the left.
            /// </summary>
            Point pointOfRowField(int index, Point point, Size rowSize)
            {
                var unitWidth = rowSize.width / 13;
                if(index == 1 ){
                    return point;
                }

                return new Point {
                    x = point.x + unitWidth * index,
                    y = point.y
                };
            }


            /// <summary>
            /// The time column spans two units and every other field one unit, with the full row
            /// height in both cases.
            /// </summary>
            Size sizeOfRowField(int index, Size rowSize)
            {
                var unitWidth = rowSize.width / 13;
                if(index == 1)
                {
                    return new Size{
                        width = unitWidth * 2,
                        height = rowSize.height
                    };
                }

                return new Size{
                    width = unitWidth * 1,
                    height = rowSize.height
                };
            }


            float fontSizeOfRowField(int index)
            {
                if(index == 1) {
                    return 16.0f;
                }

                return 14.0f;
            }

            /// <summary>
            /// For a cell such as "120,#F01D85,true", the colour is "#F01D85" and the text is
            /// "120". A cell with fewer comma-separated parts throws IndexOutOfRangeException here
            /// or in hasDiary.
            /// </summary>
            string textColorOfRowField(int index, string field)
            {
                if(index == 1) {
                    return "#666666";
                }

                return field.Split(new []{','})[1];
            }

            string textOfRowField(int index, string field)
            {
                if(index == 1) {
                    return field;
                }

                return field.Split(new []{','})[0];
            }

            /// <summary>
            /// Convert.ToBoolean accepts "true" or "false" in any letter case and throws
            /// FormatException for any other text.
            /// </summary>
            bool hasDiary(int index, string field)
            {
                if (index == 1) {
                    return false;
                }

                return Convert.ToBoolean(field.Split(new []{','})[2]);
            }
        }

        /// <summary>
        /// Draws the bottom line of the page at height - 40, which is the same baseline that
        /// YAxisLimit reserves space above.
        /// </summary>
        class ReportFooter:ReportBase
        {
            public int PageIndex{ get; set; }
            public int PageTotal{ get; set; }
            public DateTime GenerateDate{ get; set; }

            public ReportFooter(AppCore _core)
            {
                this.core = _core;
            }

            public override void draw(ICanvas canvas)
            {
                string color = "#666666";
                float fontsize = 12.0f;

                string text = this.core.lang ("SOURCE_TITLE");
                Point point = new Point {
                    x = 30.0f,
                    y = canvas.height - 40.0f
                };

                Size size = canvas.getTextSize (text, fontsize);
                canvas.drawText (text, point, color, fontsize, HealthReportViewModel.TypeFaceName);

                this.drawSharpAssistLines(canvas, point, size);

                // PageIndex is zero-based, so with PageIndex 0 and PageTotal 3 the footer reads
                // "... 1/3". The text is measured first so its right edge ends 30 units from the
                // page edge.
                var rightText = string.Format ("{0}{1} ｜ {2}{3}/{4}", getCultureDate (GenerateDate), core.lang ("PRINT"), core.lang ("PAGE"), PageIndex+1, PageTotal);
                Size rightTextSize = canvas.getTextSize (rightText, fontsize);

                var rightTextPoint = new Point {
                    x = canvas.width - rightTextSize.width - 30.0f,
                    y = canvas.height - 40.0f
                };

                canvas.drawText (rightText, rightTextPoint, color, fontsize, HealthReportViewModel.TypeFaceName);

                this.drawSharpAssistLines(canvas, rightTextPoint, rightTextSize);
            }

            /// <summary>
            /// Uses the same rules as the header's date formatting: under zh-TW the year minus 1911
            /// goes into a translated format, and otherwise "yyyy/MM/dd" uses the culture's date
            /// separator.
            /// </summary>
            string getCultureDate(DateTime date)
            {
                if (System.Globalization.CultureInfo.CurrentCulture.Name == "zh-TW") {
                    return string.Format(this.core.lang ("DateFormat_y_M_d"), date.Year - 1911, date.Month, date.Day);
                }

                return date.ToString ("yyyy/MM/dd");
            }
        }
    }
}
