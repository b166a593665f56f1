// Stand-in for OxyPlot.Reporting.TableRow (OxyPlot 1.x report table row): holds its cells.
using System.Collections.Generic;

namespace OxyPlot.Reporting
{
    public class TableRow
    {
        public List<TableCell> Cells { get; } = new List<TableCell>();
    }
}
