// Stand-in for OxyPlot.Reporting.TableCell (OxyPlot 1.x report table cell): holds its content.
namespace OxyPlot.Reporting
{
    public class TableCell
    {
        public string Content { get; set; }
    }
}
