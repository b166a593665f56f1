/*
 * Tracks and registers user activity, says whether reauthentication is needed after idling, holds
 * an async idle callback, and reports the minimal idle time in minutes.
 */
using System;
using System.Threading.Tasks;

namespace Express.Services.Support
{
    public interface IUserIdleService
    {
        Func<Task<bool>> OnUserIdleCallback { get; set; }

        bool UserRequireReauthenticationAfterBeingIdle();

        void TrackUserActivity();

        void RegisterUserActivity();

        void StopTrackingUserActivity();

        Task<int> GetMinimalIdleTimeInMinutes();
    }
}
