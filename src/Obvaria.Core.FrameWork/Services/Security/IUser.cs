/*
 * Declares user account management: add with a url argument, update, delete, password change,
 * lookups by id, email or login, a full listing, and the menus for a user and action string.
 */
using Obvaria.Core.FrameWork.Models.Security;
using System.Collections.Generic;
using System.Threading.Tasks; 

namespace Obvaria.Core.FrameWork.Services.Security
{
    public interface IUser
    {
        Task<User> Add(User user, string url);
        Task<User> Update(User user);
        Task<bool> Delete(int userId);
        Task<bool> ChangePassword(int userId, string password); 
        Task<User> GetById(int userId);
        Task<User> GetByEmail(string email);
        Task<User> GetByLogin(string login);
        Task<List<User>> GetAll();
        Task<List<Menu>> GetMenu(int userId, string action);
    }
}
