/*
 * Declares async reading and updating of a UserInfo, plus a synchronous authentication check.
 */
using System.Threading.Tasks;
using Express.Models;

namespace Express.Interfaces
{
    public interface IAccountService
    {
        Task<UserInfo> GetCurrentAccount();

        bool IsCurrentUserAuthenticated();

        Task UpdateUserInfo(UserInfo userInfo);
    }
}
