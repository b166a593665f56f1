/*
 * Draws a line chart on a custom Android view, plotting each list of samples as a polyline colored
 * by its tag over a numbered grid. A cached bitmap holds the grid and any committed lines. OnDraw
 * builds that bitmap on first use, copies it to the screen and, until IsFinished is set, draws the
 * list at CurrentLine live with a dot at its head. Setting CurrentLine commits the other lists to
 * the cache, and IsFinished or IsRunTestStart commits all of them. Sample indexes map to x and
 * values to y through pixel factors derived from the cell size.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Zenvafen.Ralvolor.Droid.Controls.Chart;
using Zenvafen.Ralvolor.Droid.Helpers;

namespace Zenvafen.Ralvolor.Droid.Controls
{
    public class TestLineGraph : CustomDrawnView
    {
        /// <summary>
        /// Sizes that Init converts to pixels through ResolutionHelper; the two text sizes also go
        /// to DrawText as label sizes.
        /// </summary>
        protected const int XLabelTextSize = 8;
        protected const int LineLabelTextSize = 10;
        protected const int XLabelTextOffset = 12;
        protected const int XAxisOffset = 26;
        protected const int YAxisOffset = 18;
        protected const int AxisExcess = 6;
        protected const int CellSize = 22;
        protected const int ValueLineBold = 2;
        protected const int HeadPointRadius = 2;
        protected const int ColorIconSize = 8;
        protected const int ColorLabelSize = 12;

        /// <summary>
        /// Tags L1 to L3 and R1 to R3 that name each list's color, read at the same index as
        /// ValueLists.
        /// </summary>
        private string[] _valueListColor;

        /// <summary>
        /// -1 means no list is drawn live.
        /// </summary>
        int _currentLine = -1;
        bool _isFinished;
        public bool _isClearBackground = false;

        /// <summary>
        /// Exact, case-sensitive tag match; any other tag, including null, draws nothing.
        /// </summary>
        private void OnDrawLineByColor(Canvas c, List<float> _values, string currentTest, bool isHeadShown = false)
        {
            if ("L1".Equals(currentTest))
                DrawGraphLine(c, _values, ColorHelper.L1, isHeadShown);
            else if ("L2".Equals(currentTest))
                DrawGraphLine(c, _values, ColorHelper.L2, isHeadShown);
            else if ("L3".Equals(currentTest))
                DrawGraphLine(c, _values, ColorHelper.L3, isHeadShown);
            else if ("R1".Equals(currentTest))
                DrawGraphLine(c, _values, ColorHelper.R1, isHeadShown);
            else if ("R2".Equals(currentTest))
                DrawGraphLine(c, _values, ColorHelper.R2, isHeadShown);
            else if ("R3".Equals(currentTest))
                DrawGraphLine(c, _values, ColorHelper.R3, isHeadShown);
        }

        /// <summary>
        /// Commits every list to the cached layer and requests a redraw. ValueLists, ValueListColor
        /// and the cached canvas must all exist, and the tag array needs an entry for each list.
        /// </summary>
        public void drawAllTestGraphs()
        {
            int sizeValueList = ValueLists.Length;
            for (int i = 0; i < sizeValueList; i++)
            {
                OnDrawLineByColor(_canvas, ValueLists[i], ValueListColor[i]);
            }
            Invalidate();
        }

        /// <summary>
        /// Builds a new grid-only bitmap at the current view size, discarding every committed line.
        /// </summary>
        public void ClearBackgound()
        {
            _background = null;
            InitBasic();
            Invalidate();
        }

        /// <summary>
        /// Only true triggers a rebuild; false just stores the flag.
        /// </summary>
        public bool IsClearBackground
        {
            get { return this._isClearBackground; }
            set
            {
                this._isClearBackground = value;
                if (value)
                {
                    ClearBackgound();
                }
            }
        }

        public bool IsLeftFirst { get; set; }

        /// <summary>
        /// Wipes the cached layer back to the grid and commits every list except the new current
        /// one, so the previous current list ends up in the background. It does not invalidate; the
        /// next OnDraw draws the current list live.
        /// </summary>
        public int CurrentLine
        {
            get { return _currentLine; }
            set
            {
                _currentLine = value;
                if (_canvas != null)
                {
                    DrawAxises();
                }
                if (ValueLists != null)
                {
                    for (int i = 0; i < ValueLists.Length; i++)
                    {
                        if (i != _currentLine)
                        {
                            // Without tags, all committed lists share the background-line color.
                            if (_valueListColor != null)
                            {
                                OnDrawLineByColor(_canvas, ValueLists[i], ValueListColor[i]);

                            }
                            else
                            {
                                DrawGraphLine(_canvas, ValueLists[i], ColorHelper.TsBackgroundLine);
                            }
                        }
                    }
                }

            }
        }

        public string[] ValueListColor
        {
            get { return _valueListColor; }
            set { _valueListColor = value; }
        }

        /// <summary>
        /// True wipes the grid and commits every list, and OnDraw stops drawing the current list
        /// separately. It calls DrawAxises directly, so a first OnDraw must already have created
        /// the cached canvas. False only stores the flag.
        /// </summary>
        public bool IsFinished
        {
            get { return this._isFinished; }
            set
            {
                _isFinished = value;
                if (value)
                {
                    DrawAxises();
                    drawAllTestGraphs();
                    Invalidate();
                }
            }
        }

        List<float>[] _valuesList;

        /// <summary>
        /// Scale factors: pixels per value unit on y, and pixels per sample index on x.
        /// </summary>
        float _pixelPerPower;
        float _powerPerCell;
        float _cellPerSecond;
        float _pixelPerPoint;
        float _pointPerSecond;

        bool _isRunTestStart = false;

        /// <summary>
        /// Setting the lists only schedules a redraw; they reach the cached layer through
        /// CurrentLine, IsFinished or IsRunTestStart.
        /// </summary>
        public List<float>[] ValueLists
        {
            get { return _valuesList; }
            set
            {
                _valuesList = value;
                Invalidate();
            }
        }
        int _xAxisOffset;
        int _yAxisOffset;
        int _axisExcess;
        int _xLabelTextOffset;
        float _cellSize = 0;
        float _cellSizeY = 0;
        int graphX;
        int graphY = 20;
        int _graphWidth;
        int _graphHeight;
        int _horizontalLineCount;
        int _verticalLineCount;

        /// <summary>
        /// Divides the _cellSize that is current at assignment. Init sets 5, so with a 30-pixel
        /// cell a value of 10 stands 60 pixels tall. InitBasic does not reassign this after it
        /// changes _cellSize.
        /// </summary>
        public float PowerPerCell
        {
            get { return _powerPerCell; }
            set
            {
                _powerPerCell = value;
                _pixelPerPower = _cellSize / value;
            }
        }

        public float Second { get; set; }

        /// <summary>
        /// Example: a 58-pixel cell with _cellPerSecond 1 and a value of 49.8 gives about 1.165
        /// pixels per sample.
        /// </summary>
        public float PointPerSecond
        {
            get { return _pointPerSecond; }
            set
            {
                _pointPerSecond = value;
                _pixelPerPoint = _cellSize * _cellPerSecond / _pointPerSecond;
            }
        }
        /// <summary>
        /// True rebuilds the layer at the current size and commits all lists. Width and Height must
        /// be positive, and the tag array must be set.
        /// </summary>
        public bool IsRunTestStart
        {
            get
            {
                return _isRunTestStart;
            }
            set
            {
                _isRunTestStart = value;
                if (value)
                {
                    ClearBackgound();
                    drawAllTestGraphs();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Number of cells across. It must be positive before the first draw because InitBasic
        /// divides by it, and it is read only when the layer is rebuilt.
        /// </summary>
        public int GraphX
        {
            get
            {
                return graphX;
            }
            set
            {
                graphX = value;
            }
        }

        /// <summary>
        /// Defaults to 20, which gives 21 rows with every fifth horizontal line labeled.
        /// </summary>
        public int GraphY
        {
            get { return graphY; }
            set { graphY = value; }
        }

        /// <summary>
        /// Offscreen layer of grid and committed lines; InitBasic replaces both it and _canvas.
        /// </summary>
        private Bitmap _background = null;
        private Canvas _canvas;

        public TestLineGraph(Context c) : base(c)
        {
            Init();
        }
        public TestLineGraph(Context c, IAttributeSet a) : base(c, a)
        {
            Init();
        }
        public TestLineGraph(Context c, IAttributeSet a, int s) : base(c, a, s)
        {
            Init();
        }

        /// <summary>
        /// _cellSize gets a provisional value so that PowerPerCell has a nonzero divisor before
        /// layout.
        /// </summary>
        void Init()
        {
            _xLabelTextOffset = ResolutionHelper.ToPixel(XLabelTextOffset);
            _xAxisOffset = ResolutionHelper.ToPixel(XAxisOffset);
            _yAxisOffset = ResolutionHelper.ToPixel(YAxisOffset);
            _axisExcess = ResolutionHelper.ToPixel(AxisExcess);
            _cellSize = ResolutionHelper.ToPixelFloat(CellSize) + .1f;
            PowerPerCell = 5;
            Second = 8;
        }

        /// <summary>
        /// The layer is created on the first draw because the view size is known only after layout;
        /// unlike a rebuild through IsRunTestStart, this first build commits no lists.
        /// </summary>
        protected override void OnDraw(Canvas c)
        {
            if (_background == null)
            {
                InitBasic();
            }
            DrawBitmap(c, _background);

            // While unfinished, the current list is drawn every frame straight onto the screen
            // with its head dot.
            if (!_isFinished)
            {
                if (ValueLists != null)
                {
                    if (_currentLine >= 0)
                    {
                        if (ValueListColor != null)
                        {
                            OnDrawLineByColor(c, ValueLists[_currentLine], ValueListColor[_currentLine], true);
                        }
                        else
                        {
                            DrawGraphLine(c, ValueLists[_currentLine], ColorHelper.TsMainLine, true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Integer divisions give whole-pixel cells. Width 720 with _xAxisOffset 52 leaves 581
        /// pixels, so GraphX 10 gives 58-pixel cells; GraphY 20 over a 328-pixel height gives
        /// 15-pixel rows.
        /// </summary>
        void InitBasic()
        {
            _graphWidth = Width - 2 * _xAxisOffset - 35;
            _graphHeight = Height - 2 * _yAxisOffset;
            _cellSize = _graphWidth / graphX;
            _cellSizeY = _graphHeight / (graphY + 1);
            _horizontalLineCount = graphY + 1;
            _verticalLineCount = graphX + 1;

            // Below 5 cells the x scale is multiplied by 1.0046, from 5 to 14 cells by 1, and from
            // 15 up by 0.999.
            if (graphX < 5)
            {
                _cellPerSecond = 1.0046f;
            }
            else if (graphX < 15)
            {
                _cellPerSecond = 1.0000f;
            }
            else
            {
                _cellPerSecond = 0.999f;
            }
            // Set again so that _pixelPerPoint picks up the new cell size and factor.
            PointPerSecond = 49.8f;

            _background = Bitmap.CreateBitmap(Width, Height, Bitmap.Config.Argb8888);
            _canvas = new Canvas(_background);

            DrawAxises();
        }

        /// <summary>
        /// Clears the whole bitmap, committed lines included, before drawing the grid.
        /// </summary>
        void DrawAxises()
        {
            _canvas.DrawColor(Color.Transparent, PorterDuff.Mode.Clear);

            //Horizental Lines
            for (int y = 0; y < _horizontalLineCount; y++)
            {
                // Row labels appear at multiples of 5, with each baseline half a label size above
                // its line.
                if (y != 0 && y != _horizontalLineCount && y % 5 == 0)
                {
                    DrawText(_canvas, y.ToString(), _xLabelTextOffset, ToY(y * _cellSizeY + (ResolutionHelper.ToPixel(XLabelTextSize) / 2)), ColorHelper.DarkGreyFontColorForGraph, false, XLabelTextSize);
                }
                DrawLine(_canvas, ToX(-_axisExcess), ToY(y * _cellSizeY), ToX(_graphWidth), ToY(y * _cellSizeY), ColorHelper.TsBackgroundLine, 0.5f);
            }

            //Vertical Lines
            for (int x = 0; x < _verticalLineCount; x++)
            {
                if (x != _verticalLineCount)
                {
                    // With more than 10 columns only even x positions are labeled.
                    if (graphX > LineLabelTextSize)
                    {
                        if (x % 2 == 0)
                            DrawText(_canvas, x.ToString(), ToX(x * _cellSize) + (ResolutionHelper.ToPixel(XLabelTextSize) / 4), ToY(-_yAxisOffset / 2 + ResolutionHelper.ToPixel(XLabelTextSize) / 2) + 13, ColorHelper.DarkGreyFontColorForGraph, false, XLabelTextSize);
                    }
                    else
                    {
                        DrawText(_canvas, x.ToString(), ToX(x * _cellSize) + (ResolutionHelper.ToPixel(XLabelTextSize) / 4), ToY(-_yAxisOffset / 2 + ResolutionHelper.ToPixel(XLabelTextSize) / 2) + 13, ColorHelper.DarkGreyFontColorForGraph, false, XLabelTextSize);
                    }

                }
                // Vertical lines run from _axisExcess below the baseline up to one row short of
                // the full height, the level of the top horizontal line.
                DrawLine(_canvas, ToX(x * _cellSize), ToY(-_axisExcess), ToX(x * _cellSize), ToY(_graphHeight - _cellSizeY), ColorHelper.TsBackgroundLine, 0.5f);
            }
        }

        /// <summary>
        /// Legend entry: a colored square and the name in grey, placed at the positions stored in
        /// the annotation.
        /// </summary>
        void DrawAnnotation(LineAnnotation lineAnnotation, Color color)
        {
            DrawSquare(_canvas, lineAnnotation.IconX, lineAnnotation.IconY, ColorIconSize, color);
            DrawText(_canvas, lineAnnotation.Name, lineAnnotation.LabelX, lineAnnotation.LabelY, ColorHelper.GreyFontColor, false, LineLabelTextSize);
        }

        /// <summary>
        /// The line ends at the last non-negative value, so [2, 4, -1, -1] uses indexes 0 and 1.
        /// With no kept point nothing is drawn; with one kept point only the head dot is drawn, if
        /// requested.
        /// </summary>
        void DrawGraphLine(Canvas c, List<float> values, Color color, bool isHeadShown = false)
        {
            try {
                if (values == null || values.Count <= 0 )
                {
                    return;
                }

                int lastPointIndex = values.Count - 1;
                while (lastPointIndex >= 0)
                {
                    if (values[lastPointIndex] >= 0)
                    {
                        break;
                    }
                    lastPointIndex--;
                }

                if (isHeadShown && lastPointIndex >= 0)
                {
                    DrawCircle(c, ToX(PointToGraphX(lastPointIndex)), ToY(PowerToGraphY(values[lastPointIndex])), HeadPointRadius, color);
                }

                if (lastPointIndex < 1)
                {
                    return;
                }

                float preMeasuredX = PointToGraphX(0);
                float preMeasuredY = PowerToGraphY(values[0]);

                // Negative points are skipped and bridged, so [1, -3, 2] draws one segment from
                // index 0 to index 2; zero-length segments are not drawn.
                for (int i = 1; i <= lastPointIndex; i++)
                {
                    var measuredY = PowerToGraphY(values[i]);
                    if (measuredY >= 0)
                    {
                        var measuredX = PointToGraphX(i);
                        if (preMeasuredX != measuredX || preMeasuredY != measuredY)
                        {
                            DrawGraphLine(c, preMeasuredX, preMeasuredY, measuredX, measuredY, color);
                            preMeasuredX = measuredX;
                            preMeasuredY = measuredY;
                        }
                    }
                }
            } catch(Exception e) {
                // Any exception while drawing this list is written to debug output and swallowed.
                System.Diagnostics.Debug.WriteLine (e.ToString ());
            }
        }

        /// <summary>
        /// Converts both ends from graph coordinates, with the origin at the plot's bottom left, to
        /// view pixels.
        /// </summary>
        void DrawGraphLine(Canvas c, float fromGraphX, float fromGraphY, float toGraphX, float toGraphY, Color colour, float width = ValueLineBold)
        {
            DrawLine(c, ToX(fromGraphX), ToY(fromGraphY), ToX(toGraphX), ToY(toGraphY), colour, width);
        }

        /// <summary>
        /// Index 100 at 1.165 pixels per sample lies about 116 pixels to the right of the y axis.
        /// </summary>
        float PointToGraphX(int point)
        {
            return point * _pixelPerPoint;
        }

        float PowerToGraphY(float power)
        {
            return power * _pixelPerPower;
        }

        float ToX(float graphX)
        {
            return _xAxisOffset + graphX;
        }

        /// <summary>
        /// Flips y upward: _graphHeight 328 and _yAxisOffset 36 put graph y 0 at view y 364.
        /// </summary>
        float ToY(float graphY)
        {
            return _graphHeight + _yAxisOffset - graphY;
        }
    }
}
