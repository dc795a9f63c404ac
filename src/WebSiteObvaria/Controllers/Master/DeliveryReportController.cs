/*
 * Backs the delivery reports: four pages that show filters, four POST endpoints that return report
 * tables as partial views, and JSON lookups for the pharmacy and seller pickers. The user's
 * "group" claim drives everything: it picks which pharmacies ConsultarFarmacias offers, sets the
 * ReporteTipoUser each page receives, and is passed to every report query. Before a seller or
 * report query, FarmaciasDelUsuario narrows the posted pharmacy ids to those the user may see. The
 * ids are then packed into a small XML document of DETALLE elements under MAESTRO and handed, with
 * the date strings, to IDelivery.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Security;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Obvaria.Core.FrameWork.Models;
using Obvaria.Core.FrameWork.Services;
using WebSiteObvaria.Base.Controllers;

namespace WebSiteObvaria.Controllers.Master
{
    public class DeliveryReportController : BaseController
    {
        private readonly ILogger _logger;
        private readonly IReportes _reportesRepository;
        private readonly IHttpContextAccessor _httpContextAccessor;
        private readonly IPharmacy _pharmacyRepository;
        private readonly IDelivery _deliveryRepository;

        public DeliveryReportController(ILogger<DeliveryReportController> logger
            , IReportes reportesRepository
            , IPharmacy pharmacyRepository
            , IHttpContextAccessor httpContextAccessor
            , IDelivery deliveryRepository)
        {
            _logger = logger;
            _httpContextAccessor = httpContextAccessor;
            _reportesRepository = reportesRepository;
            _pharmacyRepository = pharmacyRepository;
            _deliveryRepository = deliveryRepository;
        }

        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public IActionResult ConsultarFarmacias()
        {
            // Only "CADENA" and "CORPORACION" are checked here. Any other value, including a
            // missing claim (null), falls to the default branch and lists every pharmacy.
            var grupo = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "group").FirstOrDefault()?.Value;

            List<Pharmacy> response;
            switch (grupo)
            {
                case "CADENA":
                    var _idCadena = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "ICADENA").FirstOrDefault()?.Value;
                    // Int64.Parse throws if the ICADENA claim is absent or not numeric, and
                    // .Result blocks the request until the repository task completes.
                    response = _pharmacyRepository.ObtenerFarmaciasXCadenaWithAll(Int64.Parse(_idCadena)).Result;
                    break;
                case "CORPORACION":
                    var _idCorporacion = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "ICORPORACION").FirstOrDefault()?.Value;
                    // Follows the same pattern using the ICORPORACION claim, which likewise must
                    // be present and numeric.
                    response = _pharmacyRepository.ObtenerFarmaciasPorCorporacion(Int64.Parse(_idCorporacion)).Result;
                    break;
                default:
                    response = _pharmacyRepository.ObtenerFarmacias().Result;
                    break;
            }
            return Ok(response);
        }
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public IActionResult ConsultarFarmaciasCadena()
        {
            // TryParse leaves idCadena at 0 when the claim is missing or not a number, so the
            // lookup then runs with 0 instead of failing. This action does not look at the group
            // claim.
            long.TryParse(_httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "ICADENA").FirstOrDefault()?.Value, out long idCadena);
            var response = _pharmacyRepository.ObtenerFarmaciasXCadenaWithAll(idCadena).Result;
            return Ok(response);
        }
        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public IActionResult ConsultarVendedores(string[] FarmaciasSeleccionadas)
        {
            // The list is narrowed before the XML is built, so a pharmacy user's posted list is
            // replaced by their own id.
            FarmaciasSeleccionadas = FarmaciasDelUsuario(FarmaciasSeleccionadas);
            List<DeliverySeller> response;
            // When nothing is posted, the filter stays an empty MAESTRO element.
            string ifarmacias = "<MAESTRO></MAESTRO>";
            if (FarmaciasSeleccionadas.Length > 0)
            {
                ifarmacias = "<MAESTRO>";
                for (int i = 0; i < FarmaciasSeleccionadas.Length; i++)
                {
                    // Entries equal to "0" are skipped. Posting {"0","12"} yields a MAESTRO
                    // element holding one DETALLE with IFARMACIA="12", while an array holding only
                    // "0" yields an empty MAESTRO.
                    if (FarmaciasSeleccionadas[i] != "0")
                    {
                        // SecurityElement.Escape turns quotes, ampersands and angle brackets into
                        // XML entities, so a posted id cannot close the attribute or add elements.
                        ifarmacias += "<DETALLE IFARMACIA=\"" + SecurityElement.Escape(FarmaciasSeleccionadas[i]) + "\"/>";
                    }
                }
                ifarmacias += "</MAESTRO>";
            }
            response = _deliveryRepository.GetVendedores(ifarmacias).Result;
            return Ok(response);
        }

        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> DataTableGestionXVendedor(string Desde, string Hasta, string[] FarmaciasSeleccionadas
            , string[] VendedoresSeleccionadas)
        {
            // Pharmacies and sellers are packed the same way as in ConsultarVendedores, except
            // that sellers go into IUSUARIO attributes.
            FarmaciasSeleccionadas = FarmaciasDelUsuario(FarmaciasSeleccionadas);
            string ifarmacias = "<MAESTRO></MAESTRO>";
            string ivendedores = "<MAESTRO></MAESTRO>";
            if (FarmaciasSeleccionadas.Length > 0)
            {
                ifarmacias = "<MAESTRO>";
                for (int i = 0; i < FarmaciasSeleccionadas.Length; i++)
                {
                    if (FarmaciasSeleccionadas[i] != "0")
                    {
                        ifarmacias += "<DETALLE IFARMACIA=\"" + SecurityElement.Escape(FarmaciasSeleccionadas[i]) + "\"/>";
                    }
                }
                ifarmacias += "</MAESTRO>";
            }
            // Sellers are not narrowed by group; only the pharmacy list is restricted to what the
            // user may see.
            if (VendedoresSeleccionadas.Length > 0)
            {
                ivendedores = "<MAESTRO>";
                for (int i = 0; i < VendedoresSeleccionadas.Length; i++)
                {
                    if (VendedoresSeleccionadas[i] != "0")
                    {
                        ivendedores += "<DETALLE IUSUARIO=\"" + SecurityElement.Escape(VendedoresSeleccionadas[i]) + "\"/>";
                    }
                }
                ivendedores += "</MAESTRO>";
            }
            // Desde and Hasta are passed through unparsed, together with the raw group claim,
            // which may be null.
            var response = await _deliveryRepository.GetGestionXVendedor(Desde, Hasta, ifarmacias, ivendedores, GetGrupoUsuario());
            return PartialView("_GestionXVendedorDataTable", response);
        }
        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> DataTableVentasXVendedor(string Desde, string Hasta, string[] FarmaciasSeleccionadas
            , string[] VendedoresSeleccionadas)
        {
            // Uses the same filter building as DataTableGestionXVendedor; only the repository
            // query and the partial view differ.
            FarmaciasSeleccionadas = FarmaciasDelUsuario(FarmaciasSeleccionadas);
            string ifarmacias = "<MAESTRO></MAESTRO>";
            string ivendedores = "<MAESTRO></MAESTRO>";
            if (FarmaciasSeleccionadas.Length > 0)
            {
                ifarmacias = "<MAESTRO>";
                for (int i = 0; i < FarmaciasSeleccionadas.Length; i++)
                {
                    if (FarmaciasSeleccionadas[i] != "0")
                    {
                        ifarmacias += "<DETALLE IFARMACIA=\"" + SecurityElement.Escape(FarmaciasSeleccionadas[i]) + "\"/>";
                    }
                }
                ifarmacias += "</MAESTRO>";
            }
            if (VendedoresSeleccionadas.Length > 0)
            {
                ivendedores = "<MAESTRO>";
                for (int i = 0; i < VendedoresSeleccionadas.Length; i++)
                {
                    if (VendedoresSeleccionadas[i] != "0")
                    {
                        ivendedores += "<DETALLE IUSUARIO=\"" + SecurityElement.Escape(VendedoresSeleccionadas[i]) + "\"/>";
                    }
                }
                ivendedores += "</MAESTRO>";
            }
            var response = await _deliveryRepository.GetVentasXVendedor(Desde, Hasta, ifarmacias, ivendedores, GetGrupoUsuario());
            return PartialView("_VentasXVendedorDataTable", response);
        }
        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> DataTableVentasXFarmacia(string Desde, string Hasta, string[] FarmaciasSeleccionadas
            , string[] VendedoresSeleccionadas)
        {
            // Uses the same filter building again, feeding the per-pharmacy sales query.
            FarmaciasSeleccionadas = FarmaciasDelUsuario(FarmaciasSeleccionadas);
            string ifarmacias = "<MAESTRO></MAESTRO>";
            string ivendedores = "<MAESTRO></MAESTRO>";
            if (FarmaciasSeleccionadas.Length > 0)
            {
                ifarmacias = "<MAESTRO>";
                for (int i = 0; i < FarmaciasSeleccionadas.Length; i++)
                {
                    if (FarmaciasSeleccionadas[i] != "0")
                    {
                        ifarmacias += "<DETALLE IFARMACIA=\"" + SecurityElement.Escape(FarmaciasSeleccionadas[i]) + "\"/>";
                    }
                }
                ifarmacias += "</MAESTRO>";
            }
            if (VendedoresSeleccionadas.Length > 0)
            {
                ivendedores = "<MAESTRO>";
                for (int i = 0; i < VendedoresSeleccionadas.Length; i++)
                {
                    if (VendedoresSeleccionadas[i] != "0")
                    {
                        ivendedores += "<DETALLE IUSUARIO=\"" + SecurityElement.Escape(VendedoresSeleccionadas[i]) + "\"/>";
                    }
                }
                ivendedores += "</MAESTRO>";
            }
            var response = await _deliveryRepository.GetVentasXFarmacia(Desde, Hasta, ifarmacias, ivendedores, GetGrupoUsuario());
            return PartialView("_VentasXFarmaciaDataTable", response);
        }
        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> DataTableVentasXHora(string Desde, string Hasta, string[] FarmaciasSeleccionadas
            , string[] VendedoresSeleccionadas)
        {
            // Uses the same filter building again, feeding the per-hour sales query.
            FarmaciasSeleccionadas = FarmaciasDelUsuario(FarmaciasSeleccionadas);
            string ifarmacias = "<MAESTRO></MAESTRO>";
            string ivendedores = "<MAESTRO></MAESTRO>";
            if (FarmaciasSeleccionadas.Length > 0)
            {
                ifarmacias = "<MAESTRO>";
                for (int i = 0; i < FarmaciasSeleccionadas.Length; i++)
                {
                    if (FarmaciasSeleccionadas[i] != "0")
                    {
                        ifarmacias += "<DETALLE IFARMACIA=\"" + SecurityElement.Escape(FarmaciasSeleccionadas[i]) + "\"/>";
                    }
                }
                ifarmacias += "</MAESTRO>";
            }
            if (VendedoresSeleccionadas.Length > 0)
            {
                ivendedores = "<MAESTRO>";
                for (int i = 0; i < VendedoresSeleccionadas.Length; i++)
                {
                    if (VendedoresSeleccionadas[i] != "0")
                    {
                        ivendedores += "<DETALLE IUSUARIO=\"" + SecurityElement.Escape(VendedoresSeleccionadas[i]) + "\"/>";
                    }
                }
                ivendedores += "</MAESTRO>";
            }
            var response = await _deliveryRepository.GetVentasXHora(Desde, Hasta, ifarmacias, ivendedores, GetGrupoUsuario());
            return PartialView("_VentasXHoraDataTable", response);
        }

        /// <summary>
        /// Maps the group claim to the tipoUser handed to the view. "FARMACIA", "CADENA" and
        /// "CORPORACION" carry over unchanged, while any other value or a missing claim becomes
        /// "ADMINISTRADOR".
        /// </summary>
        public IActionResult GestionXVendedor()
        {
            ReporteTipoUser reporteTipoUser = new ReporteTipoUser();
            var grupo = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "group").FirstOrDefault()?.Value;

            switch (grupo)
            {
                case "FARMACIA":
                    reporteTipoUser.tipoUser = "FARMACIA";
                    break;
                case "CADENA":
                    reporteTipoUser.tipoUser = "CADENA";
                    break;
                case "CORPORACION":
                    reporteTipoUser.tipoUser = "CORPORACION";
                    break;
                default:
                    reporteTipoUser.tipoUser = "ADMINISTRADOR";
                    break;
            }
            return View(reporteTipoUser);
        }
        /// <summary>
        /// Uses the same group-to-tipoUser mapping as GestionXVendedor.
        /// </summary>
        public IActionResult DeliveryXVendedor()
        {
            ReporteTipoUser reporteTipoUser = new ReporteTipoUser();
            var grupo = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "group").FirstOrDefault()?.Value;

            switch (grupo)
            {
                case "FARMACIA":
                    reporteTipoUser.tipoUser = "FARMACIA";
                    break;
                case "CADENA":
                    reporteTipoUser.tipoUser = "CADENA";
                    break;
                case "CORPORACION":
                    reporteTipoUser.tipoUser = "CORPORACION";
                    break;
                default:
                    reporteTipoUser.tipoUser = "ADMINISTRADOR";
                    break;
            }
            return View(reporteTipoUser);
        }
        /// <summary>
        /// Uses the same group-to-tipoUser mapping as GestionXVendedor.
        /// </summary>
        public IActionResult VentasXHora()
        {
            ReporteTipoUser reporteTipoUser = new ReporteTipoUser();
            var grupo = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "group").FirstOrDefault()?.Value;

            switch (grupo)
            {
                case "FARMACIA":
                    reporteTipoUser.tipoUser = "FARMACIA";
                    break;
                case "CADENA":
                    reporteTipoUser.tipoUser = "CADENA";
                    break;
                case "CORPORACION":
                    reporteTipoUser.tipoUser = "CORPORACION";
                    break;
                default:
                    reporteTipoUser.tipoUser = "ADMINISTRADOR";
                    break;
            }
            return View(reporteTipoUser);
        }
        /// <summary>
        /// Uses the same group-to-tipoUser mapping as GestionXVendedor.
        /// </summary>
        public IActionResult DeliveryXFarmacia()
        {
            ReporteTipoUser reporteTipoUser = new ReporteTipoUser();
            var grupo = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "group").FirstOrDefault()?.Value;

            switch (grupo)
            {
                case "FARMACIA":
                    reporteTipoUser.tipoUser = "FARMACIA";
                    break;
                case "CADENA":
                    reporteTipoUser.tipoUser = "CADENA";
                    break;
                case "CORPORACION":
                    reporteTipoUser.tipoUser = "CORPORACION";
                    break;
                default:
                    reporteTipoUser.tipoUser = "ADMINISTRADOR";
                    break;
            }
            return View(reporteTipoUser);
        }
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> ObtenerIdFarmacia(Int64 Id)
        {
            // With no IFARMACIA claim, FirstOrDefault() returns null and reading .Value throws,
            // because no null-conditional operator is used on this read.
            string idFarmacia = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "IFARMACIA").FirstOrDefault().Value;

            // The Id argument is overwritten by the claim, so the id the client sends never
            // chooses which pharmacy is returned.
            Id = Int64.Parse(idFarmacia);
            var response = await _pharmacyRepository.ObtenerPorId(Id).ConfigureAwait(false);

           return Json(response);

        }

        // A pharmacy's user sees its own pharmacy alone. A chain's or a corporation's user sees those
        // of the picked that its picker lists (ConsultarFarmacias), all of them when it picks none of
        // those, and with none a filter that no pharmacy matches.
        private string[] FarmaciasDelUsuario(string[] FarmaciasSeleccionadas)
        {
            // Pharmacy users get a one-element array holding their IFARMACIA claim, or "-1" when
            // that claim is missing.
            var grupo = GetGrupoUsuario();
            if (grupo == "FARMACIA")
            {
                return new[] { _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "IFARMACIA").FirstOrDefault()?.Value ?? "-1" };
            }
            // Any group other than CADENA or CORPORACION, including a missing claim, keeps exactly
            // what it posted, even an empty array.
            if (grupo != "CADENA" && grupo != "CORPORACION")
            {
                return FarmaciasSeleccionadas;
            }
            // Reuses ConsultarFarmacias and unwraps its OkObjectResult into the allowed pharmacy
            // ids as strings. The casts rely on that action always returning Ok with a
            // List<Pharmacy>.
            var farmacias = ((List<Pharmacy>)((OkObjectResult)ConsultarFarmacias()).Value).Select(x => x.Id.ToString()).ToArray();
            // Posted ids outside the allowed set are dropped, and "0" is dropped as well unless
            // some pharmacy has Id 0.
            var elegidas = FarmaciasSeleccionadas.Where(x => farmacias.Contains(x)).ToArray();
            // With allowed ids {"5","7"}, posting {"5","9"} gives {"5"}, and posting {"9"} or
            // nothing gives {"5","7"}. With no allowed pharmacies, the result is {"-1"}, which the
            // XML builders keep because they skip only "0".
            return elegidas.Length > 0 ? elegidas : farmacias.Length > 0 ? farmacias : new[] { "-1" };
        }

        private string GetGrupoUsuario()
        {
            // Returns null when there is no group claim. FarmaciasDelUsuario then passes the
            // posted list through, and the page actions treat it as "ADMINISTRADOR".
            var grupo = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "group").FirstOrDefault()?.Value;
            return grupo;
        }
    }
}
