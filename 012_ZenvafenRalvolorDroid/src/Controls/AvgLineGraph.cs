/*
 * Draws a line chart on a custom Android view: a grid of numbered cells, with each list of samples
 * drawn as a polyline scaled to that grid. A cached bitmap and its canvas hold the grid and any
 * lines already committed to it. OnDraw builds that bitmap the first time it is needed, copies it
 * to the screen and, until IsFinished is set, draws the list at CurrentLine on top with a dot at
 * its last point. Setting CurrentLine, IsFinished, IsClearBackground or IsRunAvgStart redraws
 * parts of the cached layer. IsRunAvgStart replaces the layer with the grid plus the left and
 * right average lists. Sample indexes map to x and values to y through pixel factors derived from
 * the cell size.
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
    public class AvgLineGraph : CustomDrawnView
    {
        /// <summary>
        /// Layout sizes that Init converts to pixels through ResolutionHelper.ToPixel; the two text
        /// sizes are also passed to DrawText as label sizes.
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
        /// Per-list tags (L1 to L3, R1 to R3) that choose each line's color; read at the same index
        /// as ValueLists, so it needs at least as many entries.
        /// </summary>
        private string[] _valueListColor;

        /// <summary>
        /// Index into ValueLists of the line that OnDraw draws live; -1 means no line.
        /// </summary>
        int _currentLine = -1;
        bool _isFinished;
        public bool _isClearBackground = false;

        /// <summary>
        /// Sample lists drawn in the LAvg and RAvg colors by drawLeftAvgGraphs and
        /// drawRightAvgGraphs.
        /// </summary>
        List<float> _leftAverageData;
        List<float> _rightAverageData;
        /// <summary>
        /// Matches the tag exactly and case-sensitively; a null or unknown tag draws nothing.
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
        /// Paints every list onto the cached layer rather than the screen, then requests a redraw.
        /// ValueLists and the cached canvas from InitBasic must exist; without tags every line gets
        /// the background-line color.
        /// </summary>
        public void drawAllTestGraphs()
        {
            int sizeValueList = ValueLists.Length;
            for (int i = 0; i < sizeValueList; i++)
            {
                if (ValueListColor != null)
                {
                    OnDrawLineByColor(_canvas, ValueLists[i], ValueListColor[i]);
                }
                else
                {
                    DrawGraphLine(_canvas, ValueLists[i], ColorHelper.TsBackgroundLine);
                }
            }
            Invalidate();
        }

        /// <summary>
        /// Builds a fresh bitmap at the current view size that shows only the grid, so every
        /// committed line is lost.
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

        /// <summary>
        /// Draws onto the cached layer without invalidating; IsRunAvgStart invalidates once both
        /// averages are drawn.
        /// </summary>
        public void drawLeftAvgGraphs()
        {
            List<float> _values = _leftAverageData;
            DrawGraphLine(_canvas, _values, ColorHelper.LAvg);
        }

        public void drawRightAvgGraphs()
        {
            List<float> _values = _rightAverageData;
            DrawGraphLine(_canvas, _values, ColorHelper.RAvg);
        }

        public List<float> LeftAverageData
        {
            get { return _leftAverageData; }
            set { _leftAverageData = value; }
        }

        public List<float> RightAverageData
        {
            get { return _rightAverageData; }
            set { _rightAverageData = value; }
        }

        public bool IsLeftFirst { get; set; }

        /// <summary>
        /// Wipes the cached layer back to the grid and commits every list except the new current
        /// one, including the previous current line; OnDraw then draws the current one live. It
        /// does not call Invalidate. Example: with three lists and value 1, lists 0 and 2 go to the
        /// background.
        /// </summary>
        public int CurrentLine
        {
            get { return _currentLine; }
            set
            {
                _currentLine = value;
                // Before the first OnDraw there is no cached canvas, so the grid is not redrawn.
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
        /// True stops OnDraw from drawing the current line separately. With no cached canvas yet it
        /// only invalidates, and the first OnDraw then builds the layer and commits every line
        /// because _isFinished is already set. Otherwise the grid is wiped and all lines are
        /// committed immediately. False only stores the flag.
        /// </summary>
        public bool IsFinished
        {
            get { return this._isFinished; }
            set
            {
                _isFinished = value;
                if (value && _canvas == null)
                {
                    Invalidate();
                }
                else if (value)
                {
                    DrawAxises();
                    drawAllTestGraphs();
                    Invalidate();
                }
            }
        }

        List<float>[] _valuesList;

        /// <summary>
        /// Pixels per value unit on the y axis and per sample index on the x axis, set by the
        /// PowerPerCell and PointPerSecond setters.
        /// </summary>
        float _pixelPerPower;
        float _powerPerCell;
        float _cellPerSecond;
        float _pixelPerPoint;
        float _pointPerSecond;

        bool _isRunAvgStart = false;

        /// <summary>
        /// Setting the lists only schedules a redraw; they reach the cached layer through
        /// CurrentLine, IsFinished or a rebuild.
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
        /// <summary>
        /// Pixel measures set by Init and InitBasic; graphX and graphY are the cell counts across
        /// and up, and each line count is one more than its cell count.
        /// </summary>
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
        /// Divides the _cellSize that is current at assignment, so one cell spans PowerPerCell
        /// value units: with a 30-pixel cell and 5, a value of 10 stands 60 pixels high. InitBasic
        /// changes _cellSize without reassigning this, so the factor keeps the earlier cell size.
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
        /// Uses _cellSize and _cellPerSecond as they are now, which is why InitBasic sets it after
        /// both. Example: a 58-pixel cell, factor 1 and 49.8 give about 1.165 pixels per sample, so
        /// 49.8 samples fill one cell.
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
        /// True rebuilds the layer with only the grid and commits both averages. Width and Height
        /// must already be positive, because the bitmap is created at the view's size.
        /// </summary>
        public bool IsRunAvgStart
        {
            get
            {
                return _isRunAvgStart;
            }
            set
            {
                _isRunAvgStart = value;
                if (value)
                {
                    ClearBackgound();
                    drawLeftAvgGraphs();
                    drawRightAvgGraphs();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Number of cells across. InitBasic divides the graph width by it, so it must be positive
        /// before the first draw, and a change takes effect only at the next rebuild.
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
        /// InitBasic splits the height into graphY + 1 rows and labels every fifth horizontal line.
        /// </summary>
        public int GraphY
        {
            get { return graphY; }
            set { graphY = value; }
        }

        /// <summary>
        /// Offscreen layer holding the grid and the committed lines; InitBasic replaces both it and
        /// _canvas each time it runs.
        /// </summary>
        private Bitmap _background = null;
        private Canvas _canvas;

        public AvgLineGraph(Context c) : base(c)
        {
            Init();
        }
        public AvgLineGraph(Context c, IAttributeSet a) : base(c, a)
        {
            Init();
        }
        public AvgLineGraph(Context c, IAttributeSet a, int s) : base(c, a, s)
        {
            Init();
        }

        /// <summary>
        /// _cellSize gets a provisional value so that PowerPerCell has a nonzero divisor before
        /// layout; InitBasic replaces it later.
        /// </summary>
        void Init()
        {
            _xLabelTextOffset = ResolutionHelper.ToPixel(XLabelTextOffset);
            _xAxisOffset = ResolutionHelper.ToPixel(XAxisOffset);
            _yAxisOffset = ResolutionHelper.ToPixel(YAxisOffset);
            _axisExcess = ResolutionHelper.ToPixel(AxisExcess);
            _cellSize = ResolutionHelper.ToPixel(CellSize) + .1f;
            PowerPerCell = 5;
            Second = 8;
        }

        /// <summary>
        /// The bitmap is built here, on demand, because Width and Height are known only after
        /// layout.
        /// </summary>
        protected override void OnDraw(Canvas c)
        {
            if (_background == null)
            {
                InitBasic();
                // Lines are committed during this first build only if IsFinished was already set.
                if (_isFinished)
                {
                    drawAllTestGraphs();
                }
            }
            DrawBitmap(c, _background);

            // While the graph is unfinished, the current line is drawn each frame onto the screen
            // canvas with a head dot, so it can grow without changing the cached layer.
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
        /// Both divisions are integer divisions, so cells are whole pixels. Example: Width 720 with
        /// _xAxisOffset 52 gives 720 − 104 − 35 = 581, and graphX 10 gives a _cellSize of 58.
        /// </summary>
        void InitBasic()
        {
            _graphWidth = Width - 2 * _xAxisOffset - 35;
            _graphHeight = Height - 2 * _yAxisOffset;
            _cellSize = _graphWidth / graphX;
            _cellSizeY = _graphHeight / (graphY + 1);
            _horizontalLineCount = graphY + 1;
            _verticalLineCount = graphX + 1;

            // Fewer than 5 cells multiply the x scale by 1.0046; 5 to 14 cells keep it at 1; 15 or
            // more multiply it by 0.999.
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
            // Reassigned so that _pixelPerPoint is recomputed from the new cell size and factor.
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
                // With graphY 20 the lines run from y = 0 to 20 and labels appear at 5, 10, 15 and
                // 20; each label's baseline sits half a label size above its line.
                if (y != 0 && y != _horizontalLineCount && y % 5 == 0)
                {
                    DrawText(_canvas, y.ToString(), _xLabelTextOffset, ToY(y * _cellSizeY + (ResolutionHelper.ToPixel(XLabelTextSize) / 2)), ColorHelper.DarkGreyFontColorForGraph, false, XLabelTextSize);
                }
                // Horizontal lines begin _axisExcess to the left of the y axis.
                DrawLine(_canvas, ToX(-_axisExcess), ToY(y * _cellSizeY), ToX(_graphWidth), ToY(y * _cellSizeY), ColorHelper.TsBackgroundLine, 0.5f);
            }

            //Vertical Lines
            for (int x = 0; x < _verticalLineCount; x++)
            {
                if (x != _verticalLineCount)
                {
                    // With more than LineLabelTextSize (10) columns, only even x positions get a
                    // label; otherwise every vertical line is numbered.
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
                // the full height, which is where the top horizontal line lies.
                DrawLine(_canvas, ToX(x * _cellSize), ToY(-_axisExcess), ToX(x * _cellSize), ToY(_graphHeight - _cellSizeY), ColorHelper.TsBackgroundLine, 0.5f);
            }
        }

        /// <summary>
        /// Draws a legend entry: a colored square at the icon position and the name in grey at the
        /// label position.
        /// </summary>
        void DrawAnnotation(LineAnnotation lineAnnotation, Color color)
        {
            DrawSquare(_canvas, lineAnnotation.IconX, lineAnnotation.IconY, ColorIconSize, color);
            DrawText(_canvas, lineAnnotation.Name, lineAnnotation.LabelX, lineAnnotation.LabelY, ColorHelper.GreyFontColor, false, LineLabelTextSize);
        }

        /// <summary>
        /// Trailing negative values are dropped first: for [3, 5, -1] the last index is 1, and a
        /// list with no non-negative value draws nothing. The head dot marks the last kept point,
        /// and at least two kept points are needed before any segment is drawn.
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

                // Later points with a negative scaled y are skipped, and the next kept point joins
                // the last one drawn, so [1, -2, 4] gives one segment from index 0 to index 2.
                // Segments whose two ends are the same are not drawn.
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
                // Any exception while drawing this list is written to debug output and swallowed,
                // which can leave the line partly drawn.
                System.Diagnostics.Debug.WriteLine (e.ToString ());
            }
        }

        /// <summary>
        /// Takes graph coordinates, with the origin at the bottom left of the plot, and converts
        /// both ends to view pixels.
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
        /// Flips y so that larger values go up: with _graphHeight 328 and _yAxisOffset 36, graph y
        /// 0 becomes view y 364 and graph y 328 becomes view y 36.
        /// </summary>
        float ToY(float graphY)
        {
            return _graphHeight + _yAxisOffset - graphY;
        }
    }
}
