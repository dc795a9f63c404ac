/*
 * Serves the menu admin page and JSON actions that pass straight through to IMenu. These actions
 * read all menus as a flat list or as a tree, read one menu, add, update, move a menu up or down a
 * level, and delete. Each action awaits the repository and returns its result with 200. Nothing is
 * caught here, so an exception from the repository leaves the action unhandled.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Obvaria.Core.FrameWork.Models.Security;
using Obvaria.Core.FrameWork.Services.Security;
using WebSiteObvaria.Base.Controllers;

namespace WebSiteObvaria.Controllers.Security;

public class MenuController : BaseController
{
    #region Propiedades
    private readonly IMenu _menuRepository;
    #endregion

    #region Constructor
    public MenuController(IMenu menuRepository)
    {
        _menuRepository = menuRepository;
    }
    #endregion

    #region Metodos
    /// <summary>
    /// Renders the view with no model.
    /// </summary>
    public IActionResult Index()
    {
        return View();
    }

    /// <summary>
    /// Without a verb attribute, this action, like the other read actions here, answers any HTTP
    /// method.
    /// </summary>
    [ProducesResponseType(200)]
    [ProducesResponseType(500)]
    public async Task<IActionResult> GetAll()
    {
        List<Menu> menus = await _menuRepository.GetAll().ConfigureAwait(false);
        return Ok(menus);
    }

    [ProducesResponseType(200)]
    [ProducesResponseType(500)]
    public async Task<IActionResult> GetAllTree()
    {
        List<MenuTree> menus = await _menuRepository.GetAllTree().ConfigureAwait(false);
        return Ok(menus);
    }

    [ProducesResponseType(200)]
    [ProducesResponseType(500)]
    public async Task<IActionResult> GetById(int menuId)
    {
        Menu menu = await _menuRepository.GetById(menuId).ConfigureAwait(false);
        return Ok(menu);
    }

    [HttpPost]
    [ProducesResponseType(200)]
    [ProducesResponseType(500)]
    public async Task<IActionResult> Add(Menu menu)
    {
        // Returns the menu the repository gives back after insertion, not the posted object.
        Menu menuInserted = await _menuRepository.Add(menu).ConfigureAwait(false);
        return Ok(menuInserted);
    }

    [HttpPost]
    [ProducesResponseType(200)]
    [ProducesResponseType(500)]
    public async Task<IActionResult> Update(Menu menu)
    {
        Menu menuUpdated = await _menuRepository.Update(menu).ConfigureAwait(false);
        return Ok(menuUpdated);
    }

    [HttpPost]
    [ProducesResponseType(200)]
    [ProducesResponseType(500)]
    public async Task<IActionResult> UpLevel(int menuId)
    {
        // Only a bool comes back from a level move, so the new order has to be read again through
        // GetAll or GetAllTree.
        bool result = await _menuRepository.UpLevel(menuId).ConfigureAwait(false);
        return Ok(result);
    }

    [HttpPost]
    [ProducesResponseType(200)]
    [ProducesResponseType(500)]
    public async Task<IActionResult> DownLevel(int menuId)
    {
        bool result = await _menuRepository.DownLevel(menuId).ConfigureAwait(false);
        return Ok(result);
    }

    [HttpPost]
    [ProducesResponseType(200)]
    [ProducesResponseType(500)]
    public async Task<IActionResult> Delete(int menuId)
    {
        bool result = await _menuRepository.Delete(menuId).ConfigureAwait(false);
        return Ok(result);
    }
    #endregion
}
