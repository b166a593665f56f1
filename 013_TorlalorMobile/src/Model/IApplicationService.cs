/*
 * Exposes the application's version string and a way to close the application.
 */
namespace Torlalor.Mobile.Model
{
    public interface IApplicationService
    {
        string Version { get; }

        void Close();
    }
}
