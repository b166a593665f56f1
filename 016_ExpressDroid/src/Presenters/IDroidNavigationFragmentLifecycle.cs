/*
 * Lifecycle hooks for a fragment: asynchronous show and synchronous hide.
 */
using System.Threading.Tasks;

namespace Express.Droid.Presenters
{
    public interface IDroidNavigationFragmentLifecycle
    {
        Task OnShow();
        void OnHide();
    }
}
