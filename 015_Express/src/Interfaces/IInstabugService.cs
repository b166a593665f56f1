/*
 * Declares error reporting, network request logging and UI calls, with an IsInitialized flag that
 * has no setter, only a SetInitialized method.
 */
using System.Threading.Tasks;
using Express.Models;

namespace Express.Interfaces
{
    public interface IInstabugService
    {
        bool IsInitialized { get; }

        void SetInitialized();

        Task ReportError(InstabugErrorData data);

        void LogNetworkRequest(string url, string method, string requestBody, string responseBody, int responseCode);

        void Invoke();

        void ShowIntroductoryTutorial();
    }
}
