/*
 * Base controller that makes every derived controller require a signed-in user and run the
 * AuthPolicySite filter, which must be registered in DI.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using WebSiteObvaria.AuthPolicy;

namespace WebSiteObvaria.Base.Controllers
{
    [ServiceFilter(typeof(AuthPolicySite))]
    [Authorize]
    public class BaseController : Controller
    {
    }
}
