/*
 * Declares client-user account operations: creation, update, email-based authentication scoped to
 * a pharmacy id, lookups by id, email or VRif, and listings. Password resets come in two
 * overloads, one also taking the current password.
 */
using Obvaria.Core.FrameWork.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Obvaria.Core.FrameWork.Services
{
    public interface IUserClient
    {
        Task<MessageResult> Create(UserClient User);
        Task<MessageResult> AddClient(UserClient User);
        Task<MessageResult> Update(UserClient User);
        Task<MessageResult> ResetPassword(long Id, string NewPassword, string CurrentPassword);
        Task<MessageResult> ResetPassword(long Id, string NewPassword);
        Task<MessageResult> AddResetPassword(long Id, string KeyWord, string UrlResponse);
        Task<bool> Auntenticate(int PharmId, string Email, string Password);
        Task<UserClient> GetByEmail(int PharmId, string eMail);
        Task<UserClient> GetById(long Id);
        Task<UserClient> GetClientById(string VRif);
        Task<List<UserClient>> GetAll();
        Task<List<UserClient>> GetAllByPharmacy(int PharmId);
        /// <summary>
        /// Looks up a UserResetPassword by a keyword string, the same kind of value
        /// AddResetPassword receives.
        /// </summary>
        Task<UserResetPassword> GetByKeyWord(string KeyWord);
    }
}
