/*
 * Checks a login against the stored user record and keeps stored passwords as bcrypt hashes. A
 * plain-text stored password is replaced with a hash on its first successful login. Every new hash
 * uses a work factor of 12 and is saved through the repository's ChangePassword.
 */
using Obvaria.Core.FrameWork.Models.Security;
using System.Threading.Tasks;

namespace Obvaria.Core.FrameWork.Services.Security
{
    public class Authentication : IAuthentication
    {
        private readonly IUser _userRepository;

        public Authentication(IUser userRepository)
            => _userRepository = userRepository;
        
        public async Task<User> AuthenticateAsync(Login login)
        {
            var user = await _userRepository.GetByLogin(login.UserName).ConfigureAwait(false);

            // An unknown, inactive or password-less user yields null, the same result as a wrong
            // password.
            if (user == null || !user.Active || string.IsNullOrWhiteSpace(user.Password))
            {
                return null;
            }

            var isPasswordValid = false;

            // A stored value that starts with $2 and is exactly 60 characters long is treated as a
            // bcrypt hash. Anything else is compared as plain text.
            if (user.Password.StartsWith("$2")
                && user.Password.Length == 60)
            {
                isPasswordValid = BCrypt.Net.BCrypt.Verify(login.Password, user.Password);
            }
            else if (user.Password == login.Password)
            {
                isPasswordValid = true;
                var newHashedPassword = BCrypt.Net.BCrypt.HashPassword(login.Password, 12);
                // After a plain-text match the stored value is replaced with a hash, so later
                // logins take the bcrypt branch. The result of ChangePassword is ignored, and the
                // user is accepted either way.
                await _userRepository.ChangePassword(user.UserId, newHashedPassword).ConfigureAwait(false);
            }

            if (!isPasswordValid)
            {
                return null;
            }

            return user;
        }

        public async Task<bool> ChangePasswordAsync(int userId, string newPassword)
        {
            var hashedPassword = BCrypt.Net.BCrypt.HashPassword(newPassword, 12);
            return await _userRepository.ChangePassword(userId, hashedPassword).ConfigureAwait(false);
        }
    }
}
