/*
 * An MVC authorization filter that runs before every action it is applied to. It checks the
 * endpoint for anonymous access and SessionHelper for a session user; if neither is present, it
 * replaces the action with a redirect to the login page that carries the request's path and query.
 */
using Helpers;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using System.Linq;

namespace WebSiteObvaria.AuthPolicy
{
    /// <summary>
    /// Lets [AllowAnonymous] actions and signed-in users through; sends anyone else to the login
    /// page.
    /// </summary>
    public class AuthPolicySite : IAuthorizationFilter
    {
        private readonly SessionHelper _sessionHelper;

        public AuthPolicySite(SessionHelper sessionHelper)
        {
            _sessionHelper = sessionHelper;
        }

        public void OnAuthorization(AuthorizationFilterContext context)
        {
            // EndpointMetadata holds the attributes from both the controller and the action, so
            // [AllowAnonymous] on either one skips the session lookup entirely.
            if (context.ActionDescriptor.EndpointMetadata.OfType<IAllowAnonymous>().Any() || _sessionHelper.ExistUserInSession())
            {
                return;
            }
            // Assigning context.Result short-circuits the pipeline, so the action never runs. The
            // query string is appended to the path so a filtered page such as
            // "/Shipping/Index?x=1" can be restored after login.
            context.Result = new RedirectToActionResult("Index", "Login", new { ReturnUrl = context.HttpContext.Request.Path + context.HttpContext.Request.QueryString });
        }
    }
}
