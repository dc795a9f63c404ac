/*
 * Static holder that exposes the current HttpContext to code that cannot take IHttpContextAccessor
 * by injection. Configure must run first; until then Current returns null.
 */
using Microsoft.AspNetCore.Http;

namespace WebSiteObvaria.Helpers
{
    public static class AppContextAccesor
    {
        private static IHttpContextAccessor _httpContextAccessor;

        public static HttpContext Current => _httpContextAccessor?.HttpContext;

        public static void Configure(IHttpContextAccessor httpContextAccessor)
        {
            _httpContextAccessor = httpContextAccessor;
        }
    }
}
