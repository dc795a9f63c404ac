/*
 * Lists purchases for a pharmacy over a date range, choosing between an admin page and a pharmacy
 * page from the current user's IFARMACIA claim. Users without that claim, or with "0", act as
 * admins: they get IndexAdmin, and DataTableCompras queries the Id they post. Users bound to a
 * pharmacy get Index, and their claim's id replaces any posted Id. Results from ICompra are always
 * rendered as the _ComprasDataTable partial.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Obvaria.Core.FrameWork.Services;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using WebSiteObvaria.Base.Controllers;

namespace WebSiteObvaria.Controllers.Master
{
    public class ComprasController : BaseController
    {
        private readonly ILogger _logger;
        private readonly ICompra _compraRepository;
        private readonly IHttpContextAccessor _httpContextAccessor;

        public ComprasController(ILogger<ComprasController> logger, IPharmacy pharmacyRepository,
            IHttpContextAccessor httpContextAccessor, ICompra compraRepository)
        {
            _logger = logger;
            _httpContextAccessor = httpContextAccessor;
            _compraRepository = compraRepository;
        }

        public IActionResult Index()
        {
            var user = _httpContextAccessor.HttpContext.User;
            var authenticationIdPharmacy = user?.Claims.Where(x => x.Type == "IFARMACIA").Select(c => c.Value).FirstOrDefault();

            // A missing, empty or "0" claim selects the admin page.
            if (string.IsNullOrEmpty(authenticationIdPharmacy) || authenticationIdPharmacy == "0")
                return View("IndexAdmin");

            // long.Parse throws on a non-numeric claim, and this action has no catch.
            var _idPharmacy = long.Parse(authenticationIdPharmacy);
            return View("Index");
        }

        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> DataTableCompras(long Id, string FechaDesde, string FechaHasta)
        {
            // Starts as an empty list; both branches below replace it with the repository's
            // result.
            List<Obvaria.Core.FrameWork.Models.Compras> result = new List<Obvaria.Core.FrameWork.Models.Compras>();

            var user = _httpContextAccessor.HttpContext.User;
            var authenticationIdPharmacy = user?.Claims.Where(x => x.Type == "IFARMACIA").Select(c => c.Value).FirstOrDefault();

            if (string.IsNullOrEmpty(authenticationIdPharmacy) || authenticationIdPharmacy == "0")
            {
                // Admin branch: the posted Id is used as is, and both dates are passed on as the
                // strings received.
                var results = await _compraRepository.ObtenerCompras(Id, FechaDesde, FechaHasta).ConfigureAwait(false);
                result = results;
            }
            else
            {
                // Pharmacy branch: a claim of "15" queries pharmacy 15 whatever Id was posted.
                var _idPharmacy = long.Parse(authenticationIdPharmacy);
                var results = await _compraRepository.ObtenerCompras(_idPharmacy, FechaDesde, FechaHasta).ConfigureAwait(false);
                result = results;
            }

            return PartialView("_ComprasDataTable", result);
        }
    }
}
