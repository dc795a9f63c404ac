/*
 * Renders the navigation menu partial for the signed-in user, loading the menu from the user
 * repository by the session's user id.
 */
using Helpers;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Obvaria.Core.FrameWork.Models.Security;
using Obvaria.Core.FrameWork.Services.Security;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace WebSiteObvaria.ViewComponents
{
    public class MenuViewComponent : ViewComponent
    {
        private readonly ILogger _logger;
        private readonly IUser _userRepository;
        private readonly SessionHelper _sessionHelper;

        public MenuViewComponent(ILogger<MenuViewComponent> logger, IUser userRepository, SessionHelper sessionHelper)
        {
            _logger = logger;
            _userRepository = userRepository;
            _sessionHelper = sessionHelper;
        }
        public async Task<IViewComponentResult> InvokeAsync()
        {
            try
            {
                //Obtner menú
                var userId = _sessionHelper.GetUserId();
                // GetUserId yields 0 when no user is signed in, and that 0 is passed on to GetMenu
                // unchanged.
                List<Menu> menu = await _userRepository.GetMenu(userId, null).ConfigureAwait(false);
                return View("_Menu", menu);
            }
            catch (Exception ex)
            {
                // Any failure is logged as a warning and an empty menu is rendered, so the page
                // layout still renders without a menu.
                _logger.LogWarning("Method: {0}, Message: {1}", "InvokeAsync", ex.Message);
                return View("_Menu", new List<Menu>());
            }
        }
    }

}
