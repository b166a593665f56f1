/*
 * Builds a report from an ISnapshot of captured vehicle data.
 */
namespace Torlalor.Mobile.Model
{
    public interface IReportService
    {
        void GenerateReport(ISnapshot snapshot);
    }
}
