// Stand-in for OxyPlot.Reporting.Table (OxyPlot 1.x report table): holds its rows.
using System.Collections.Generic;

namespace OxyPlot.Reporting
{
    public class Table
    {
        public List<TableRow> Rows { get; } = new List<TableRow>();
    }
}
