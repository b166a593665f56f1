/*
 * Decides asynchronously, using a data context, whether the welcome message should show;
 * SetWelcomeMessagePresented returns a bool.
 */
using Express.Core.Services.Data;
using System.Threading.Tasks;

namespace Express.Interfaces
{
    public interface IWelcomeMessageService
    {
        Task<bool> ShouldShowWelcomeMessage(IDataContext dataContext);

        bool SetWelcomeMessagePresented();
    }
}
