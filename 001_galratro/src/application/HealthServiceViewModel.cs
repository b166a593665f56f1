/*
 * Passes a health-service request to the application core, which reports the outcome through the
 * given handler.
 */
using galratro.domain;

namespace galratro.application
{
    public class HealthServiceViewModel : ViewModelBase
    {
        public HealthServiceViewModel(AppCore core) : base(core)
        {
        }

        public void getHealthService(AppResultHandler handler)
        {
            ApplicationCore.getHealthService(handler);
        }
    }
}
