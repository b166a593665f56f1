/*
 * Internal handle for a pending navigation result: set it, give it a default result, cancel it, or
 * check whether it has one.
 */
namespace Express.Services.Support.Impl
{
    interface INavigationTaskCompletionSource
    {
        void SetResult();

        bool HasResult { get; set; }

        void Cancel();

        void SetDefaultResult();
    }
}
