/*
 * Shows inventory for a pharmacy over a date range, picking an admin or a pharmacy page from the
 * current user's IFARMACIA claim. Users without that claim, or with "0", get IndexAdmin and may
 * query any posted Id. Users with a pharmacy claim get Index and are always queried for their own
 * pharmacy. IInventory supplies the rows, rendered as the _InventoryDataTable partial.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Obvaria.Core.FrameWork.Services;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using WebSiteObvaria.Base.Controllers;

namespace WebSiteObvaria.Controllers.Master
{
    public class InventoryController : BaseController
    {
        private readonly ILogger _logger;
        private readonly IInventory _inventoryRepository;
        private readonly IHttpContextAccessor _httpContextAccessor;

        public InventoryController(ILogger<InventoryController> logger, IHttpContextAccessor httpContextAccessor,
            IInventory inventoryRepository)
        {
            _logger = logger;
            _httpContextAccessor = httpContextAccessor;
            _inventoryRepository = inventoryRepository;
        }

        public IActionResult Index()
        {
            var user = _httpContextAccessor.HttpContext.User;
            var authenticationIdPharmacy = user?.Claims.Where(x => x.Type == "IFARMACIA").Select(c => c.Value).FirstOrDefault();

            // A missing, empty or "0" claim selects the admin page.
            if (string.IsNullOrEmpty(authenticationIdPharmacy) || authenticationIdPharmacy == "0")
                return View("IndexAdmin");

            return View("Index");
        }

        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> DataTableInventory(long Id, string FechaDesde, string FechaHasta)
        {
            // Starts empty; each branch below replaces it with the repository's list.
            List<Obvaria.Core.FrameWork.Models.Inventory> result = new List<Obvaria.Core.FrameWork.Models.Inventory>();

            var user = _httpContextAccessor.HttpContext.User;
            var authenticationIdPharmacy = user?.Claims.Where(x => x.Type == "IFARMACIA").Select(c => c.Value).FirstOrDefault();

            if (string.IsNullOrEmpty(authenticationIdPharmacy) || authenticationIdPharmacy == "0")
            {
                // Admin branch: the posted Id and the date strings go to the repository unchanged.
                var results = await _inventoryRepository.ObtenerInventario(Id, FechaDesde, FechaHasta).ConfigureAwait(false);
                result = results;
            }
            else
            {
                // Pharmacy branch: a claim of "9" queries pharmacy 9 regardless of the posted Id.
                // long.Parse throws on non-numeric text, uncaught here.
                var _idPharmacy = long.Parse(authenticationIdPharmacy);
                var results = await _inventoryRepository.ObtenerInventario(_idPharmacy, FechaDesde, FechaHasta).ConfigureAwait(false);
                result = results;
            }

            return PartialView("_InventoryDataTable", result);
        }
    }
}
