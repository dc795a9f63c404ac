/*
 * Declares asynchronous login, returning a User for Login credentials, and a password change
 * reporting success.
 */
using Obvaria.Core.FrameWork.Models.Security;
using System.Threading.Tasks;

namespace Obvaria.Core.FrameWork.Services.Security
{
    public interface IAuthentication
    {
        Task<User> AuthenticateAsync(Login login);
        Task<bool> ChangePasswordAsync(int userId, string newPassword);
    }
}
