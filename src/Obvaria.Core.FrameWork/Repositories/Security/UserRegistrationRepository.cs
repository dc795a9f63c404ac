/*
 * Registers and updates users. It first checks that the email is not used by another user, then
 * loads the requested group and derives IdPharmacy from the group's name. New users get a BCrypt
 * hash of their password and are created active. Updates copy the requested Active flag and assign
 * no password. All storage is delegated to the IUser and IGroup implementations given to the
 * constructor.
 */
using Obvaria.Core.FrameWork.Models.Security;
using Obvaria.Core.FrameWork.Services.Security;
using System;
using System.Threading.Tasks;

namespace Obvaria.Core.FrameWork.Repositories.Security
{
    public class UserRegistrationRepository : IUserRegistration
    {
        private readonly IUser _userRepository;
        private readonly IGroup _groupRepository;

        public UserRegistrationRepository(
            IUser userRepository,
            IGroup groupRepository)
        {
            _userRepository = userRepository;
            _groupRepository = groupRepository;
        }

        /// <summary>
        /// Registra un nuevo usuario en el sistema.
        /// </summary>
        public async Task<User> RegisterUserAsync(UserRegistrationRequestDto request, string url)
        {
            // A duplicate email stops registration with an InvalidOperationException before the
            // group is loaded or anything is written.
            if (await _userRepository.GetByEmail(request.Email).ConfigureAwait(false) != null)
                throw new InvalidOperationException("Usuario email ya existe.");

            // The group must exist, because its Name is read on the next statement with no null
            // check.
            var group = await _groupRepository.GetById(request.GroupId).ConfigureAwait(false);

            int? idPharmacy = ResolvePharmacyId(group.Name, request.IdCadena, request.IdCorporacion);

            // A work factor of 12 means 2^12 BCrypt rounds. The salt is generated here and
            // embedded in the returned hash string.
            string hash = BCrypt.Net.BCrypt.HashPassword(request.Password, 12);
            var newUser = new User
            {
                Login = request.Login,
                Name = request.Name,
                Email = request.Email,
                Password = hash,
                Group = group,
                IdPharmacy = idPharmacy,
                Active = true
            };

            // The url is passed unchanged to the user repository's Add.
            return await _userRepository.Add(newUser, url).ConfigureAwait(false);
        }

        /// <summary>
        /// Actualiza los datos de un usuario existente.
        /// </summary>
        public async Task<User> UpdateUserAsync(UserUpdateRequestDto request)
        {
            var existingUser = await _userRepository.GetByEmail(request.Email).ConfigureAwait(false);
            // A user may keep their own email. For example, if user 5 submits an email held by
            // user 5 nothing is thrown, but if user 6 submits it the update is refused.
            if (existingUser != null && existingUser.UserId != request.UserId)
                throw new InvalidOperationException("Usuario email ya existe.");

            var group = await _groupRepository.GetById(request.GroupId).ConfigureAwait(false);

            int? idPharmacy = ResolvePharmacyId(group.Name, request.IdCadena, request.IdCorporacion);

            // Password is not assigned, so this object keeps the property's default value.
            var userModify = new User
            {
                UserId = request.UserId,
                Login = request.Login,
                Name = request.Name,
                Email = request.Email,
                Group = group,
                IdPharmacy = idPharmacy,
                Active = request.Active
            };

            return await _userRepository.Update(userModify).ConfigureAwait(false);
        }

        /// <summary>
        /// Determina el IdPharmacy a asignar según el grupo del usuario.
        /// 
        /// - Grupo CADENA       → IdCadena.
        /// - Grupo CORPORACION  → IdCorporacion.
        /// - Cualquier otro grupo → idPharmacy queda null.
        /// </summary>
        private int? ResolvePharmacyId(string groupName, int? idCadena, int? idCorporacion)
        {
            // Matching is exact and case-sensitive. For example, "CADENA" with IdCadena 7 and
            // IdCorporacion 3 gives 7, while "Cadena" gives null.
            return groupName switch
            {
                "CADENA" => idCadena,
                "CORPORACION" => idCorporacion,
                _ => (int?)null
            };
        }
    }
}
