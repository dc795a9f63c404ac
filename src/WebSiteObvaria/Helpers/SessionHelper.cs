/*
 * Reads the signed-in user's identity from the current request's cookie claims, and signs users in
 * and out with the cookie scheme. It also holds two string extension helpers. AddUserToSession
 * writes the claims "id", "name" and "group", which GetUserId, GetUserName and the IsUser* checks
 * later read back, so the claim type strings on both sides must stay in step. The readers catch
 * any exception and fall back to 0, an empty string or false, so they can be called even when no
 * request or user is present.
 */
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Http;
using Obvaria.Core.FrameWork.Models.Security;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
namespace Helpers
{
    /// <summary>
    /// Extension methods usable on any object; each one works on the object's ToString() text.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// Appends the salt to the value's text, takes its UTF-16 bytes and returns them as Base64;
        /// for value "7" and salt "x" it encodes the four bytes of "7x". DecriptValue reverses
        /// this.
        /// </summary>
        public static string EncriptValue(this object objeto, string salt)
        {
            byte[] textoByte = System.Text.Encoding.Unicode.GetBytes(objeto.ToString() + salt);
            return Convert.ToBase64String(textoByte);
        }

        public static string DecriptValue(this object objeto, string salt)
        {
            // Throws FormatException when the input is not valid Base64, and nothing here catches
            // it.
            byte[] textoByte = Convert.FromBase64String(objeto.ToString());
            // Replace strips every occurrence of the salt, not only the one EncriptValue appended,
            // so text that itself contains the salt comes back without it.
            string textoOriginal = System.Text.Encoding.Unicode.GetString(textoByte).Replace(salt, string.Empty);
            return textoOriginal;
        }
    }


    /// <summary>
    /// Request-scoped wrapper over the current HttpContext's user; Startup registers it as a scoped
    /// service.
    /// </summary>
    public class SessionHelper
    {
        private readonly IHttpContextAccessor _httpContextAccessor;

        public SessionHelper(IHttpContextAccessor httpContextAccessor)
        {
            _httpContextAccessor = httpContextAccessor;
        }

        public bool ExistUserInSession()
        {
            try
            {
                // Any exception, such as there being no current HttpContext outside a request, is
                // caught below and reported as not signed in.
                var isAuthenticated = _httpContextAccessor.HttpContext.User.Identity.IsAuthenticated;

                return isAuthenticated;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        public void DestroyUserSession()
        {
            // Removes the authentication cookie that AddUserToSession issued under the same
            // "Cookies" scheme.
            _httpContextAccessor.HttpContext.SignOutAsync(CookieAuthenticationDefaults.AuthenticationScheme);
        }

        #region Atributos

        public int GetUserId()
        {
            try
            {
                // Takes the first "id" claim written by AddUserToSession; a missing claim or user
                // gives null, and the method then returns 0.
                var idUsuario = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "id").FirstOrDefault()?.Value;

                if (string.IsNullOrEmpty(idUsuario))
                {
                    return 0;
                }

                // A non-numeric or out-of-range value throws here and is caught, so "42" gives 42
                // while "abc" gives 0; callers cannot tell a missing user from user id 0.
                return int.Parse(idUsuario);
            }
            catch (Exception ex)
            {
                return 0;
            }
        }

        public string GetUserName()
        {
            try
            {
                // Returns the first "name" claim, or an empty string when that claim is missing or
                // reading it fails.
                var nombreUsuario = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "name").FirstOrDefault()?.Value;

                if (string.IsNullOrEmpty(nombreUsuario))
                {
                    return string.Empty;
                }

                return nombreUsuario;
            }
            catch (Exception ex)
            {
                return string.Empty;
            }
        }

        public async Task<bool> AddUserToSession(User User)
        {
            // Clears any existing cookie first, so the new principal replaces the previous user's
            // claims.
            await _httpContextAccessor.HttpContext.SignOutAsync(CookieAuthenticationDefaults.AuthenticationScheme);
            var claims = new List<Claim>();
            // These claim types are the keys read back by this class and, for "IFARMACIA", by
            // DeliveryHeaderViewComponent. User.Group must not be null, because Group.Name is read
            // here and the exception is not caught.
            claims.Add(new Claim("id", User.UserId.ToString()));
            claims.Add(new Claim("user", User.Login));
            claims.Add(new Claim("name", User.Name));
            claims.Add(new Claim("group", User.Group.Name));
            claims.Add(new Claim("IFARMACIA", User.IdPharmacy.ToString()));
            claims.Add(new Claim("ICADENA", User.IdCadena.ToString()));
            claims.Add(new Claim("ICORPORACION", User.IdCorporacion.ToString()));
            claims.Add(new Claim("type", "User"));
            var userClaim = new ClaimsIdentity(claims, CookieAuthenticationDefaults.AuthenticationScheme);
            var userPrincipal = new ClaimsPrincipal(new[] { userClaim });
            // The ticket expires eight hours after sign-in, and IsPersistent keeps the cookie
            // across browser restarts until then. SignInAsync gets no scheme, so it uses the
            // default "Cookies" scheme set in Startup.
            var authenticationProperties = new AuthenticationProperties()
            {
                ExpiresUtc = DateTimeOffset.UtcNow.AddHours(8),
                IsPersistent = true
            }; await _httpContextAccessor.HttpContext.SignInAsync(userPrincipal, authenticationProperties);
            // Always returns true; any failure surfaces as an exception instead.
            return true;

        }

        /// <summary>
        /// Compares the first "group" claim with an exact, case-sensitive literal. The other
        /// IsUser* methods follow the same pattern, each with its own group name.
        /// </summary>
        public bool IsUserAdmin()
        {
            try
            {
                var group = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "group")?.FirstOrDefault()?.Value;

                if (string.IsNullOrEmpty(group))
                {
                    return false;
                }

                if (group == "ADMINISTRADOR")
                {
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        public bool IsUserCorporacion()
        {
            try
            {
                var group = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "group")?.FirstOrDefault()?.Value;

                if (string.IsNullOrEmpty(group))
                {
                    return false;
                }

                if (group == "CORPORACION")
                {
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        public bool IsUserCadena()
        {
            try
            {
                var group = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "group")?.FirstOrDefault()?.Value;

                if (string.IsNullOrEmpty(group))
                {
                    return false;
                }

                if (group == "CADENA")
                {
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// DeliveryHeaderViewComponent uses this to decide whether the pharmacy claim supplies the
        /// order id.
        /// </summary>
        public bool IsUserFarmacia()
        {
            try
            {
                var group = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "group")?.FirstOrDefault()?.Value;

                if (string.IsNullOrEmpty(group))
                {
                    return false;
                }

                if (group == "FARMACIA")
                {
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                return false;
            }
        }
        #endregion
    }
}
