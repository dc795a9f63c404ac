/*
 * Declares asynchronous user registration from a request DTO plus a url, and user updates from an
 * update DTO, each returning a User.
 */
using Obvaria.Core.FrameWork.Models.Security;
using System.Threading.Tasks;

namespace Obvaria.Core.FrameWork.Services.Security
{
    public interface IUserRegistration
    {
        Task<User> RegisterUserAsync(UserRegistrationRequestDto request, string url);
        Task<User> UpdateUserAsync(UserUpdateRequestDto request);
    }
}
