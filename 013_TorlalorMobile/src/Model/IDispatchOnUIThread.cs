/*
 * Runs an action on the user-interface thread for callers on other threads.
 */
namespace Torlalor.Mobile.Model
{
    public interface IDispatchOnUIThread
    {
        void Invoke(System.Action action);
    }
}
