/*
 * Writes log lines, either as a plain message or as a composite format with arguments.
 */
namespace Torlalor.Mobile.Model
{
    public interface ILogService
    {
        void WriteLine(string message);
        void WriteLine(string format, params object[] args);
    }
}
