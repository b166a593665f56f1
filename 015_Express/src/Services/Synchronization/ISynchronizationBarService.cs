/*
 * Shows, retitles and hides a synchronization bar, using the given title.
 */
namespace Express.Services.Synchronization
{
    public interface ISynchronizationBarService
    {
        void ShowSynchronizationBar(string title);

        void UpdateSynchronizationBar(string title);

        void HideSynchronizationBar();
    }
}
