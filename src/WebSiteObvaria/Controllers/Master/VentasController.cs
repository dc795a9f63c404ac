/*
 * Shows sales to two kinds of user, told apart by the IFARMACIA claim. A user without one, or with
 * 0, gets the administrator view and may ask for any pharmacy's sales by Id, while a pharmacy user
 * always gets their own. DataTableVentas fetches the list from IVenta and renders it as a partial
 * table.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Logging;
using Obvaria.Core.FrameWork.Models;
using Obvaria.Core.FrameWork.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using WebSiteObvaria.Base.Controllers;

namespace WebSiteObvaria.Controllers.Master
{
    public class VentasController : BaseController
    {
        private readonly ILogger _logger;
        private readonly IVenta _ventaRepository;
        private readonly IHttpContextAccessor _httpContextAccessor;

        public VentasController(ILogger<VentasController> logger, IPharmacy pharmacyRepository, IHttpContextAccessor httpContextAccessor, IVenta ventaRepository)
        {
            _logger = logger;
            _httpContextAccessor = httpContextAccessor;
            _ventaRepository = ventaRepository;

        }

        public IActionResult Index()
        {
            var idpharmacy = _httpContextAccessor.HttpContext.User?.Claims.Where(x =>
            {
                return x.Type == "IFARMACIA";
            })?.FirstOrDefault()?.Value;
            // An empty or 0 IFARMACIA claim marks the administrator, who gets IndexAdmin.
            if (string.IsNullOrEmpty(idpharmacy) || idpharmacy == "0")
            {
                return View("IndexAdmin");
            }
            return View();
            
        }

        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> DataTableVentas(long Id, string FechaDesde, string FechaHasta)
        {
            var listaVentas = new List<Ventas>();

            var idpharmacy = _httpContextAccessor.HttpContext.User?.Claims.Where(x =>
            {
                return x.Type == "IFARMACIA";
            })?.FirstOrDefault()?.Value;
            if (string.IsNullOrEmpty(idpharmacy) || idpharmacy == "0")
            {
                // Administrator: the posted Id chooses the pharmacy, and the date strings go to
                // ObtenerVentas exactly as received.
                listaVentas = await _ventaRepository.ObtenerVentas(Id, FechaDesde, FechaHasta).ConfigureAwait(false);
                
            }
            else
            {
                // A pharmacy user's posted Id is ignored in favour of the claim; a non-numeric
                // claim makes long.Parse throw.
                long id = long.Parse(idpharmacy);
                listaVentas = await _ventaRepository.ObtenerVentas(id, FechaDesde, FechaHasta).ConfigureAwait(false);
            }
            return PartialView("_VentasDataTable", listaVentas);
        }

        public IActionResult VentasAcumuladasClientes()
        {
            return View();
        }
    }
}
