/*
 * Serves report pages and their data tables, and scopes every query by the caller's role taken
 * from the "group" claim: FARMACIA, CADENA, CORPORACION, or anything else treated as
 * administrator. Each report has a GET action that passes only the role to its view, and a POST
 * action that does the data work. The POST action narrows the requested pharmacies through
 * FarmaciasDelUsuario, writes them into two small XML fragments (pharmacies and chain), hands
 * those to the IReportes repository and returns a partial view of the rows. FarmaciasDelUsuario
 * calls ConsultarFarmacias to learn which pharmacies a chain or corporation user may see. The
 * drill-down actions for supplier purchases, invoices and invoice detail take one pharmacy id and
 * answer 403 unless FarmaciasDelUsuario keeps that id.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Obvaria.Core.FrameWork.Models;
using Obvaria.Core.FrameWork.Services;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Security;
using System.Threading.Tasks;
using WebSiteObvaria.Base.Controllers;

namespace WebSiteObvaria.Controllers.Master
{
    /// <summary>
    /// Controller for the report pages; its POST actions receive form fields bound to their
    /// parameters by name, including the repeated FarmaciasSeleccionadas field as a string array.
    /// </summary>
    public class ReportesController : BaseController
    {
        private readonly ILogger _logger;
        /// <summary>
        /// Runs the report queries; every list it returns is handed unchanged to a partial view.
        /// </summary>
        private readonly IReportes _reportesRepository;
        /// <summary>
        /// Gives access to the current request's user; each action reads the claims it needs afresh
        /// instead of caching them.
        /// </summary>
        private readonly IHttpContextAccessor _httpContextAccessor;
        /// <summary>
        /// Supplies pharmacy lists both for the pickers and, through ConsultarFarmacias, for the
        /// scope that chain and corporation users may query.
        /// </summary>
        private readonly IPharmacy _pharmacyRepository;

        /// <summary>
        /// All four dependencies come from the dependency-injection container and are stored
        /// without null checks.
        /// </summary>
        public ReportesController(ILogger<ReportesController> logger, IReportes reportesRepository,IPharmacy pharmacyRepository, IHttpContextAccessor httpContextAccessor)
        {
            _logger = logger;
            _httpContextAccessor = httpContextAccessor;
            _reportesRepository = reportesRepository;
            this._pharmacyRepository = pharmacyRepository;
        }

        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public IActionResult ConsultarFarmacias()
        {
            // A missing claim yields null, which the switch below sends to the default branch.
            string group = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "group")?.FirstOrDefault()?.Value;
            
            List<Pharmacy> result;
            // The list returned here feeds the picker and is also the allow-list that
            // FarmaciasDelUsuario checks chain and corporation picks against, so changing a branch
            // changes both.
            switch(group){
                case "CADENA":
                    string iCadena = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "ICADENA")?.FirstOrDefault()?.Value;
                    // Expects a numeric ICADENA claim; long.Parse throws when the claim is absent
                    // or not a number.
                    result = _pharmacyRepository.ObtenerFarmaciasXCadenaWithAll(long.Parse(iCadena)).Result;
                    break;
                case "CORPORACION":
                    string iCorporacion = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "ICORPORACION")?.FirstOrDefault()?.Value;
                    // Same expectation for the ICORPORACION claim.
                    result = _pharmacyRepository.ObtenerFarmaciasPorCorporacion(long.Parse(iCorporacion)).Result;
                    break;
                default:
                    // Administrators and any unrecognised group receive the full pharmacy list.
                    result = _pharmacyRepository.ObtenerFarmacias().Result;
                    break;
            }

            // FarmaciasDelUsuario casts this result to OkObjectResult and its Value to
            // List<Pharmacy>, so this action has to keep returning Ok with that list type.
            return Ok(result);
        }
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public IActionResult ConsultarFarmaciasCadena()
        {
            // Returns the chain's pharmacies whatever the caller's role, and needs a numeric
            // ICADENA claim.
            string iCadena = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "ICADENA")?.FirstOrDefault()?.Value;
            var result = _pharmacyRepository.ObtenerFarmaciasXCadenaWithAll(long.Parse(iCadena)).Result;
            return Ok(result);
        }
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> ObtenerIdFarmacia(long Id)
        {
            // Requires an IFARMACIA claim: the code calls FirstOrDefault() and reads .Value
            // without null checks, so a missing claim throws.
            string idFarmacia = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "IFARMACIA").FirstOrDefault().Value;
            // The Id argument is overwritten with the claim, so the result is always the caller's
            // own pharmacy, whatever Id the request sent.
            Id = long.Parse(idFarmacia);
            var result = await _pharmacyRepository.ObtenerPorId(Id).ConfigureAwait(false);
            return Json(result);
        }
       
        /// <summary>
        /// The three known roles pass through to tipoUser unchanged; any other group, or no claim
        /// at all, becomes "ADMINISTRADOR".
        /// </summary>
        public IActionResult VentasAcumuladasClientes()
        {
            var rptTipoUser = new ReporteTipoUser();
            var group = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "group")?.FirstOrDefault()?.Value;
            switch (group)
            {
                case "FARMACIA":
                    rptTipoUser.tipoUser = "FARMACIA";
                    break;
                case "CADENA":
                    rptTipoUser.tipoUser = "CADENA";
                    break;
                case "CORPORACION":
                    rptTipoUser.tipoUser = "CORPORACION";
                    break;
                default:
                    rptTipoUser.tipoUser = "ADMINISTRADOR";
                    break;
            }

            // The view receives only the role, and no report data is loaded here.
            return View(rptTipoUser);
        }

        /// <summary>
        /// Accumulated sales per client. It narrows the picks, builds the pharmacy and chain XML,
        /// runs the query and renders the rows.
        /// </summary>
        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> DataTableVentas(string TipoConsulta, string Desde, string Hasta, string[] FarmaciasSeleccionadas, string TipoMoneda)
        {
            var _return = new List<ReporteVentasClientes>();
            // This must run before the switch. It drops picks outside the caller's scope, so the
            // XML below names only allowed ids, or escaped values for administrators.
            FarmaciasSeleccionadas = FarmaciasDelUsuario(FarmaciasSeleccionadas);
            // These defaults go to the repository whenever no branch replaces them: an empty
            // pharmacy list and an empty chain list.
            string iFarmaciasSeleccionadas = "<FARMACIASSELECCIONADAS></FARMACIASSELECCIONADAS>";
            string iCadenaSeleccionada = "<CADENAS></CADENAS>";

            var group = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "group")?.FirstOrDefault()?.Value;
            switch (group)
            {
                case "FARMACIA":
                    // Pharmacy users ignore the picked list and query only their own IFARMACIA
                    // claim, whose .Value is read without a null check.
                    var iFARMACIA = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "IFARMACIA")?.FirstOrDefault().Value;

                    iFarmaciasSeleccionadas = "";
                    // With claim "8" the result is <FARMACIASSELECCIONADAS><FARMACIA
                    // IFARMACIA="8"/></FARMACIASSELECCIONADAS>.
                    iFarmaciasSeleccionadas = "<FARMACIASSELECCIONADAS>";
                    iFarmaciasSeleccionadas = iFarmaciasSeleccionadas + "<FARMACIA IFARMACIA=\"" + iFARMACIA + "\"/>";
                    iFarmaciasSeleccionadas = iFarmaciasSeleccionadas + "</FARMACIASSELECCIONADAS>";
                    break;
                case "CADENA":
                    // An empty array after filtering means nothing was sent or nothing belonged to
                    // the chain; the query is then scoped by chain alone.
                    if (FarmaciasSeleccionadas.Length == 0)
                    {
                       
                        var iCadena = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "ICADENA")?.FirstOrDefault()?.Value;
                        iCadenaSeleccionada = "";
                        iCadenaSeleccionada = "<CADENAS><CADENA ICADENA=\"" + iCadena + "\"/></CADENAS>";
                    }
                    else if(FarmaciasSeleccionadas[0] == "0" && FarmaciasSeleccionadas.Length ==1 )
                    {
                        // A lone "0" means the whole chain: the chain element is filled, and the
                        // loop below emits no pharmacy because it skips "0".
                        var iCadena = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "ICADENA")?.FirstOrDefault()?.Value;
                        iCadenaSeleccionada = "";
                        iCadenaSeleccionada = "<CADENAS><CADENA ICADENA=\"" + iCadena + "\"/></CADENAS>";
                    }

                    // Any non-empty list rebuilds the pharmacy element. ["0"] gives an empty one.
                    // ["5","0","7"] gives entries for 5 and 7, and the chain element stays empty
                    // because the "0" was not alone.
                    if (FarmaciasSeleccionadas.Length >= 1)
                    {
                        iFarmaciasSeleccionadas = "";
                        iFarmaciasSeleccionadas = "<FARMACIASSELECCIONADAS>";

                        for (int i = 0; i < FarmaciasSeleccionadas.Length; i++)
                        {
                            // "0" is the whole-chain marker and is never written as a pharmacy id.
                            if (FarmaciasSeleccionadas[i] != "0")
                            {
                                iFarmaciasSeleccionadas = iFarmaciasSeleccionadas + "<FARMACIA IFARMACIA=\"" + FarmaciasSeleccionadas[i] + "\"/>";
                            }
                        }

                        iFarmaciasSeleccionadas = iFarmaciasSeleccionadas + "</FARMACIASSELECCIONADAS>";
                    }
                    break;
                case "CORPORACION":
                default:
                    // FarmaciasDelUsuario never returns an empty array for corporation users, so
                    // only administrators who picked nothing reach this branch, and they get every
                    // pharmacy listed explicitly.
                    if (FarmaciasSeleccionadas.Length == 0)
                    {
                        // Each pharmacy's Id becomes one FARMACIA element; for example, ids 1 and
                        // 2 give two entries.
                        List<Pharmacy> _farmacias = _pharmacyRepository.ObtenerFarmacias().Result;
                        
                        iFarmaciasSeleccionadas = "";
                        iFarmaciasSeleccionadas = "<FARMACIASSELECCIONADAS>";
                        foreach (Pharmacy p in _farmacias)
                        {
                            iFarmaciasSeleccionadas = iFarmaciasSeleccionadas + "<FARMACIA IFARMACIA=\"" + p.Id.ToString() + "\"/>";
                        }
                        iFarmaciasSeleccionadas = iFarmaciasSeleccionadas + "</FARMACIASSELECCIONADAS>";
                    }
                    else if (FarmaciasSeleccionadas[0] == "0" && FarmaciasSeleccionadas.Length == 1 )
                    {
                        // For ["0"] the chain comes from the caller's own ICADENA claim. A
                        // corporation's lone "0" was already replaced by its own pharmacies unless
                        // one of them has id "0", so in practice administrators reach this.
                        var iCadena = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "ICADENA")?.FirstOrDefault()?.Value;
                        iCadenaSeleccionada = "";
                        iCadenaSeleccionada = "<CADENAS><CADENA ICADENA=\"" + iCadena + "\"/></CADENAS>";
                    }

                    // Same rebuild as in the chain branch, skipping every "0".
                    if (FarmaciasSeleccionadas.Length >= 1)
                    {
                        iFarmaciasSeleccionadas = "";
                        iFarmaciasSeleccionadas = "<FARMACIASSELECCIONADAS>";

                        for (int i = 0; i < FarmaciasSeleccionadas.Length; i++)
                        {
                            if (FarmaciasSeleccionadas[i] != "0")
                            {
                                iFarmaciasSeleccionadas = iFarmaciasSeleccionadas + "<FARMACIA IFARMACIA=\"" + FarmaciasSeleccionadas[i] + "\"/>";
                            }
                        }

                        iFarmaciasSeleccionadas = iFarmaciasSeleccionadas + "</FARMACIASSELECCIONADAS>";
                    }
                    break;
            }

            // Both XML fragments are passed as plain strings; TipoConsulta, Desde, Hasta and
            // TipoMoneda go through exactly as posted.
            List<ReporteVentasClientes> _ventasClientes = await _reportesRepository.GetVentasAcumuladasClientes(TipoConsulta, Desde, Hasta, iFarmaciasSeleccionadas, iCadenaSeleccionada, TipoMoneda).ConfigureAwait(false);
            _return = _ventasClientes;

            // The partial receives the repository list as is.
            return PartialView("_VentasDataTable", _return);
        }

        public IActionResult VentasAcumuladasXDias()
        {
            var rptTipoUser = new ReporteTipoUser();
            var group = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "group")?.FirstOrDefault()?.Value;
            switch (group)
            {
                case "FARMACIA":
                    rptTipoUser.tipoUser = "FARMACIA";
                    break;
                case "CADENA":
                    rptTipoUser.tipoUser = "CADENA";
                    break;
                case "CORPORACION":
                    rptTipoUser.tipoUser = "CORPORACION";
                    break;
                default:
                    rptTipoUser.tipoUser = "ADMINISTRADOR";
                    break;
            }

            return View(rptTipoUser);
        }

        /// <summary>
        /// Daily accumulated sales, filtered exactly like DataTableVentas; only the repository call
        /// and the partial differ, so a change to the scope rules has to be repeated in every
        /// data-table action.
        /// </summary>
        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> DataTableVentasXDias(string TipoConsulta, string Desde, string Hasta, string[] FarmaciasSeleccionadas, string TipoMoneda)
        {
            var _return = new List<ReporteVentasDiariasXClientes>();
            // Narrowing to the caller's scope comes first, as in every data-table action.
            FarmaciasSeleccionadas = FarmaciasDelUsuario(FarmaciasSeleccionadas);
            string iFarmaciasSeleccionadas = "<FARMACIASSELECCIONADAS></FARMACIASSELECCIONADAS>";
            string iCadenaSeleccionada = "<CADENAS></CADENAS>";


            var group = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "group")?.FirstOrDefault()?.Value;
            switch (group)
            {
                case "FARMACIA":
                    // Pharmacy users are limited to their IFARMACIA claim and their picks are
                    // ignored.
                    var iFARMACIA = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "IFARMACIA")?.FirstOrDefault().Value;

                    iFarmaciasSeleccionadas = "";
                    iFarmaciasSeleccionadas = "<FARMACIASSELECCIONADAS>";
                    iFarmaciasSeleccionadas = iFarmaciasSeleccionadas + "<FARMACIA IFARMACIA=\"" + iFARMACIA + "\"/>";
                    iFarmaciasSeleccionadas = iFarmaciasSeleccionadas + "</FARMACIASSELECCIONADAS>";
                    break;
                case "CADENA":
                    if (FarmaciasSeleccionadas.Length == 0)
                    {
                        // Nothing valid picked by a chain user falls back to the chain filter
                        // alone.
                        var iCadena = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "ICADENA")?.FirstOrDefault()?.Value;
                        iCadenaSeleccionada = "";
                        iCadenaSeleccionada = "<CADENAS><CADENA ICADENA=\"" + iCadena + "\"/></CADENAS>";
                    }
                    else if (FarmaciasSeleccionadas[0] == "0" && FarmaciasSeleccionadas.Length == 1)
                    {
                        // A lone "0" selects the whole chain through the chain element.
                        var iCadena = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "ICADENA")?.FirstOrDefault()?.Value;
                        iCadenaSeleccionada = "";
                        iCadenaSeleccionada = "<CADENAS><CADENA ICADENA=\"" + iCadena + "\"/></CADENAS>";
                    }

                    if (FarmaciasSeleccionadas.Length >= 1)
                    {
                        iFarmaciasSeleccionadas = "";
                        iFarmaciasSeleccionadas = "<FARMACIASSELECCIONADAS>";

                        for (int i = 0; i < FarmaciasSeleccionadas.Length; i++)
                        {
                            // Skipping "0" keeps the whole-chain marker out of the pharmacy list.
                            if (FarmaciasSeleccionadas[i] != "0")
                            {
                                iFarmaciasSeleccionadas = iFarmaciasSeleccionadas + "<FARMACIA IFARMACIA=\"" + FarmaciasSeleccionadas[i] + "\"/>";
                            }
                        }

                        iFarmaciasSeleccionadas = iFarmaciasSeleccionadas + "</FARMACIASSELECCIONADAS>";
                    }
                    break;
                case "CORPORACION":
                default:
                    if (FarmaciasSeleccionadas.Length == 0)
                    {
                        // Reached only by administrators with no picks, who get every pharmacy
                        // written out.
                        List<Pharmacy> _farmacias = _pharmacyRepository.ObtenerFarmacias().Result;
                        
                        iFarmaciasSeleccionadas = "";
                        iFarmaciasSeleccionadas = "<FARMACIASSELECCIONADAS>";
                        foreach (Pharmacy p in _farmacias)
                        {
                            iFarmaciasSeleccionadas = iFarmaciasSeleccionadas + "<FARMACIA IFARMACIA=\"" + p.Id.ToString() + "\"/>";
                        }
                        iFarmaciasSeleccionadas = iFarmaciasSeleccionadas + "</FARMACIASSELECCIONADAS>";
                    }
                    else if (FarmaciasSeleccionadas[0] == "0" && FarmaciasSeleccionadas.Length == 1)
                    {
                        // A lone "0" here reads ICADENA from the caller's claims.
                        var iCadena = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "ICADENA")?.FirstOrDefault()?.Value;
                        iCadenaSeleccionada = "";
                        iCadenaSeleccionada = "<CADENAS><CADENA ICADENA=\"" + iCadena + "\"/></CADENAS>";
                    }

                    if (FarmaciasSeleccionadas.Length >= 1)
                    {
                        iFarmaciasSeleccionadas = "";
                        iFarmaciasSeleccionadas = "<FARMACIASSELECCIONADAS>";

                        for (int i = 0; i < FarmaciasSeleccionadas.Length; i++)
                        {
                            if (FarmaciasSeleccionadas[i] != "0")
                            {
                                iFarmaciasSeleccionadas = iFarmaciasSeleccionadas + "<FARMACIA IFARMACIA=\"" + FarmaciasSeleccionadas[i] + "\"/>";
                            }
                        }

                        iFarmaciasSeleccionadas = iFarmaciasSeleccionadas + "</FARMACIASSELECCIONADAS>";
                    }
                    break;
            }

            // The repository receives the same XML pair as in DataTableVentas.
            List<ReporteVentasDiariasXClientes> _ventasClientes = await _reportesRepository.GetVentasAcumuladasXDias(TipoConsulta, Desde, Hasta, iFarmaciasSeleccionadas, iCadenaSeleccionada, TipoMoneda).ConfigureAwait(false);
            _return = _ventasClientes;

            // Renders the day-by-day table partial.
            return PartialView("_VentasDataTableXDias", _return);
        }

        public IActionResult ProductoSinVentas()
        {
            var rptTipoUser = new ReporteTipoUser();
            var group = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "group")?.FirstOrDefault()?.Value;
            switch (group)
            {
                case "FARMACIA":
                    rptTipoUser.tipoUser = "FARMACIA";
                    break;
                case "CADENA":
                    rptTipoUser.tipoUser = "CADENA";
                    break;
                case "CORPORACION":
                    rptTipoUser.tipoUser = "CORPORACION";
                    break;
                default:
                    rptTipoUser.tipoUser = "ADMINISTRADOR";
                    break;
            }

            return View(rptTipoUser);
        }

        /// <summary>
        /// Products without sales, using the shared scope and XML rules.
        /// </summary>
        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> DataTableProductoSinVentas(string TipoConsulta, string Desde, string Hasta, string[] FarmaciasSeleccionadas, string TipoMoneda)
        {
            var _return = new List<ReporteProductoSinVentas>();
            // The picks must be narrowed before the switch reads their length or contents.
            FarmaciasSeleccionadas = FarmaciasDelUsuario(FarmaciasSeleccionadas);
            string iFarmaciasSeleccionadas = "<FARMACIASSELECCIONADAS></FARMACIASSELECCIONADAS>";
            string iCadenaSeleccionada = "<CADENAS></CADENAS>";


            var group = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "group")?.FirstOrDefault()?.Value;
            switch (group)
            {
                case "FARMACIA":
                    // Pharmacy users always query only their own pharmacy.
                    var iFARMACIA = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "IFARMACIA")?.FirstOrDefault().Value;

                    iFarmaciasSeleccionadas = "";
                    iFarmaciasSeleccionadas = "<FARMACIASSELECCIONADAS>";
                    iFarmaciasSeleccionadas = iFarmaciasSeleccionadas + "<FARMACIA IFARMACIA=\"" + iFARMACIA + "\"/>";
                    iFarmaciasSeleccionadas = iFarmaciasSeleccionadas + "</FARMACIASSELECCIONADAS>";
                    break;
                case "CADENA":
                    if (FarmaciasSeleccionadas.Length == 0)
                    {
                        var iCadena = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "ICADENA")?.FirstOrDefault()?.Value;
                        iCadenaSeleccionada = "";
                        iCadenaSeleccionada = "<CADENAS><CADENA ICADENA=\"" + iCadena + "\"/></CADENAS>";
                    }
                    else if (FarmaciasSeleccionadas[0] == "0" && FarmaciasSeleccionadas.Length == 1)
                    {
                        // A lone "0" means the whole chain, so only the chain element is filled.
                        var iCadena = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "ICADENA")?.FirstOrDefault()?.Value;
                        iCadenaSeleccionada = "";
                        iCadenaSeleccionada = "<CADENAS><CADENA ICADENA=\"" + iCadena + "\"/></CADENAS>";
                    }

                    if (FarmaciasSeleccionadas.Length >= 1)
                    {
                        iFarmaciasSeleccionadas = "";
                        iFarmaciasSeleccionadas = "<FARMACIASSELECCIONADAS>";

                        for (int i = 0; i < FarmaciasSeleccionadas.Length; i++)
                        {
                            // The "0" marker is skipped here, so ["0"] leaves the pharmacy element
                            // empty.
                            if (FarmaciasSeleccionadas[i] != "0")
                            {
                                iFarmaciasSeleccionadas = iFarmaciasSeleccionadas + "<FARMACIA IFARMACIA=\"" + FarmaciasSeleccionadas[i] + "\"/>";
                            }
                        }

                        iFarmaciasSeleccionadas = iFarmaciasSeleccionadas + "</FARMACIASSELECCIONADAS>";
                    }
                    break;
                case "CORPORACION":
                default:
                    if (FarmaciasSeleccionadas.Length == 0)
                    {
                        // An administrator with no picks gets every pharmacy listed explicitly.
                        List<Pharmacy> _farmacias = _pharmacyRepository.ObtenerFarmacias().Result;
                        
                        iFarmaciasSeleccionadas = "";
                        iFarmaciasSeleccionadas = "<FARMACIASSELECCIONADAS>";
                        foreach (Pharmacy p in _farmacias)
                        {
                            iFarmaciasSeleccionadas = iFarmaciasSeleccionadas + "<FARMACIA IFARMACIA=\"" + p.Id.ToString() + "\"/>";
                        }
                        iFarmaciasSeleccionadas = iFarmaciasSeleccionadas + "</FARMACIASSELECCIONADAS>";
                    }
                    else if (FarmaciasSeleccionadas[0] == "0" && FarmaciasSeleccionadas.Length == 1)
                    {
                        var iCadena = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "ICADENA")?.FirstOrDefault()?.Value;
                        iCadenaSeleccionada = "";
                        iCadenaSeleccionada = "<CADENAS><CADENA ICADENA=\"" + iCadena + "\"/></CADENAS>";
                    }

                    if (FarmaciasSeleccionadas.Length >= 1)
                    {
                        iFarmaciasSeleccionadas = "";
                        iFarmaciasSeleccionadas = "<FARMACIASSELECCIONADAS>";

                        for (int i = 0; i < FarmaciasSeleccionadas.Length; i++)
                        {
                            if (FarmaciasSeleccionadas[i] != "0")
                            {
                                // Only ids that survived FarmaciasDelUsuario reach the XML.
                                iFarmaciasSeleccionadas = iFarmaciasSeleccionadas + "<FARMACIA IFARMACIA=\"" + FarmaciasSeleccionadas[i] + "\"/>";
                            }
                        }

                        iFarmaciasSeleccionadas = iFarmaciasSeleccionadas + "</FARMACIASSELECCIONADAS>";
                    }
                    break;
            }

            // Same argument order as the other report queries: type, dates, pharmacy XML, chain
            // XML, currency.
            var _ventasClientes = await _reportesRepository.GetProductoSinVentas(TipoConsulta, Desde, Hasta, iFarmaciasSeleccionadas, iCadenaSeleccionada, TipoMoneda).ConfigureAwait(false);
            _return = _ventasClientes;
            return PartialView("_ProductoSinVentasDataTable", _return);
        }

        public IActionResult ComprasAcumuladasClientes()
        {
            var rptTipoUser = new ReporteTipoUser();
            var group = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "group")?.FirstOrDefault()?.Value;
            switch (group)
            {
                case "FARMACIA":
                    rptTipoUser.tipoUser = "FARMACIA";
                    break;
                case "CADENA":
                    rptTipoUser.tipoUser = "CADENA";
                    break;
                case "CORPORACION":
                    rptTipoUser.tipoUser = "CORPORACION";
                    break;
                default:
                    rptTipoUser.tipoUser = "ADMINISTRADOR";
                    break;
            }

            return View(rptTipoUser);
        }

        /// <summary>
        /// Accumulated purchases per client, with the same scope and XML building as
        /// DataTableVentas.
        /// </summary>
        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> DataTableComprasAcumuladasClientes(string TipoConsulta, string Desde, string Hasta, string[] FarmaciasSeleccionadas, string TipoMoneda)
        {
            var _return = new List<ReporteComprasClientes>();
            // The narrowing step decides what the branches below can see.
            FarmaciasSeleccionadas = FarmaciasDelUsuario(FarmaciasSeleccionadas);
            string iFarmaciasSeleccionadas = "<FARMACIASSELECCIONADAS></FARMACIASSELECCIONADAS>";
            string iCadenaSeleccionada = "<CADENAS></CADENAS>";

            var group = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "group")?.FirstOrDefault()?.Value;
            switch (group)
            {
                case "FARMACIA":
                    // Pharmacy users are pinned to their claim.
                    var iFARMACIA = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "IFARMACIA")?.FirstOrDefault().Value;

                    iFarmaciasSeleccionadas = "";
                    iFarmaciasSeleccionadas = "<FARMACIASSELECCIONADAS>";
                    iFarmaciasSeleccionadas = iFarmaciasSeleccionadas + "<FARMACIA IFARMACIA=\"" + iFARMACIA + "\"/>";
                    iFarmaciasSeleccionadas = iFarmaciasSeleccionadas + "</FARMACIASSELECCIONADAS>";
                    break;
                case "CADENA":
                    if (FarmaciasSeleccionadas.Length == 0)
                    {
                        var iCadena = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "ICADENA")?.FirstOrDefault()?.Value;
                        iCadenaSeleccionada = "";
                        iCadenaSeleccionada = "<CADENAS><CADENA ICADENA=\"" + iCadena + "\"/></CADENAS>";
                    }
                    else if (FarmaciasSeleccionadas[0] == "0" && FarmaciasSeleccionadas.Length == 1)
                    {
                        // A lone "0" from a chain user turns into a chain-level filter.
                        var iCadena = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "ICADENA")?.FirstOrDefault()?.Value;
                        iCadenaSeleccionada = "";
                        iCadenaSeleccionada = "<CADENAS><CADENA ICADENA=\"" + iCadena + "\"/></CADENAS>";
                    }

                    if (FarmaciasSeleccionadas.Length >= 1)
                    {
                        iFarmaciasSeleccionadas = "";
                        iFarmaciasSeleccionadas = "<FARMACIASSELECCIONADAS>";

                        for (int i = 0; i < FarmaciasSeleccionadas.Length; i++)
                        {
                            if (FarmaciasSeleccionadas[i] != "0")
                            {
                                // Each kept id becomes one self-closing FARMACIA element, in pick
                                // order.
                                iFarmaciasSeleccionadas = iFarmaciasSeleccionadas + "<FARMACIA IFARMACIA=\"" + FarmaciasSeleccionadas[i] + "\"/>";
                            }
                        }

                        iFarmaciasSeleccionadas = iFarmaciasSeleccionadas + "</FARMACIASSELECCIONADAS>";
                    }
                    break;
                case "CORPORACION":
                default:
                    if (FarmaciasSeleccionadas.Length == 0)
                    {
                        // Every pharmacy is listed when an administrator sent no picks.
                        List<Pharmacy> _farmacias = _pharmacyRepository.ObtenerFarmacias().Result;
                        
                        iFarmaciasSeleccionadas = "";
                        iFarmaciasSeleccionadas = "<FARMACIASSELECCIONADAS>";
                        foreach (Pharmacy p in _farmacias)
                        {
                            iFarmaciasSeleccionadas = iFarmaciasSeleccionadas + "<FARMACIA IFARMACIA=\"" + p.Id.ToString() + "\"/>";
                        }
                        iFarmaciasSeleccionadas = iFarmaciasSeleccionadas + "</FARMACIASSELECCIONADAS>";
                    }
                    else if (FarmaciasSeleccionadas[0] == "0" && FarmaciasSeleccionadas.Length == 1)
                    {
                        var iCadena = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "ICADENA")?.FirstOrDefault()?.Value;
                        iCadenaSeleccionada = "";
                        iCadenaSeleccionada = "<CADENAS><CADENA ICADENA=\"" + iCadena + "\"/></CADENAS>";
                    }

                    if (FarmaciasSeleccionadas.Length >= 1)
                    {
                        iFarmaciasSeleccionadas = "";
                        iFarmaciasSeleccionadas = "<FARMACIASSELECCIONADAS>";

                        for (int i = 0; i < FarmaciasSeleccionadas.Length; i++)
                        {
                            if (FarmaciasSeleccionadas[i] != "0")
                            {
                                iFarmaciasSeleccionadas = iFarmaciasSeleccionadas + "<FARMACIA IFARMACIA=\"" + FarmaciasSeleccionadas[i] + "\"/>";
                            }
                        }

                        iFarmaciasSeleccionadas = iFarmaciasSeleccionadas + "</FARMACIASSELECCIONADAS>";
                    }
                    break;
            }

            // The rows go straight to the purchases partial.
            var _ventasClientes = await _reportesRepository.GetComprasAcumuladasClientes(TipoConsulta, Desde, Hasta, iFarmaciasSeleccionadas, iCadenaSeleccionada, TipoMoneda).ConfigureAwait(false);
            _return = _ventasClientes;

            return PartialView("_ComprasClientesDataTable", _return);
        }

        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> DataTableComprasClientesProveedor(string TipoConsulta, string Desde, string Hasta, int iFarmacia, string TipoMoneda)
        {
            // The single id is run through the same scope rule. A pharmacy user passes only with
            // its own id. A chain user passes only with a listed id. A corporation user with a
            // foreign id gets its whole list back, which still lacks that id, so it also gets 403.
            // An administrator always passes, because escaping leaves a digit string unchanged.
            if (!FarmaciasDelUsuario(new[] { iFarmacia.ToString() }).Contains(iFarmacia.ToString()))
                return StatusCode(StatusCodes.Status403Forbidden);
            var _return = new List<ReporteComprasXProveedor>();
            // Only reached once the pharmacy id is within the caller's scope.
            var _ventasClientes = await _reportesRepository.GetComprasAcumuladasProveedorCliente(TipoConsulta, Desde, Hasta, iFarmacia, TipoMoneda).ConfigureAwait(false);
            _return = _ventasClientes;
            return PartialView("_ComprasClientesProveedorDataTable", _return);
        }

        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> DataTableProveedorFacturas(string TipoConsulta, string Desde, string Hasta, int iFarmacia, int iProveedor, string TipoMoneda)
        {
            // Same scope check on iFarmacia before listing that supplier's invoices.
            if (!FarmaciasDelUsuario(new[] { iFarmacia.ToString() }).Contains(iFarmacia.ToString()))
                return StatusCode(StatusCodes.Status403Forbidden);
            var _return = new List<ReporteFacturasXProveedor>();
            // iProveedor and the other filters are passed unchanged.
            var _ventasClientes = await _reportesRepository.GetFacturasXProveedor(TipoConsulta, Desde, Hasta, iFarmacia, iProveedor, TipoMoneda).ConfigureAwait(false);
            _return = _ventasClientes;
            return PartialView("_ProveedorFacturasDataTable", _return);
        }


        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> DataTableDetalleFactura(string iFactura,int iFarmacia , string TipoMoneda)
        {
            // Same scope check as the other drill-downs.
            if (!FarmaciasDelUsuario(new[] { iFarmacia.ToString() }).Contains(iFarmacia.ToString()))
                return StatusCode(StatusCodes.Status403Forbidden);
            var vDetalle = new List<DetalleFactura>();            
            // iFactura must hold at least two newline-separated parts, and the trimmed second part
            // is the invoice key. For example, "Factura\n 00123 " gives "00123". With a single
            // part, partes[1] throws IndexOutOfRangeException.
            var  partes = iFactura.Split('\n');
            string  iFacturaDetalle = partes[1].Trim();
            // The invoice key is sent as a string together with the checked pharmacy id.
            var _DetalleFactura = await _reportesRepository.GetDetalleFactura(iFacturaDetalle, iFarmacia, TipoMoneda).ConfigureAwait(false);
            vDetalle = _DetalleFactura;
            return PartialView("_DetalleFactura", vDetalle);
        }
       
        /// <summary>
        /// Like the other GET pages, it only maps the group claim to tipoUser.
        /// </summary>
        public IActionResult VentasXLineas()
        {
            var rptTipoUser = new ReporteTipoUser();
            var group = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "group")?.FirstOrDefault()?.Value;
            switch (group)
            {
                case "FARMACIA":
                    rptTipoUser.tipoUser = "FARMACIA";
                    break;
                case "CADENA":
                    rptTipoUser.tipoUser = "CADENA";
                    break;
                case "CORPORACION":
                    rptTipoUser.tipoUser = "CORPORACION";
                    break;
                default:
                    rptTipoUser.tipoUser = "ADMINISTRADOR";
                    break;
            }

            return View(rptTipoUser);
        }

        /// <summary>
        /// Sales by product line, reshaped into a pivot of header columns per pharmacy and detail
        /// rows grouped by line.
        /// </summary>
        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> DataTableVentasXLineas(string TipoConsulta, string Desde, string Hasta, string[] FarmaciasSeleccionadas, string TipoMoneda)
        {
            var _return = new List<ReporteVentasXLineas>();
            var _ReturnFinal = new List<ReporteVentasXLineasGeneral>();
            // Narrowing and XML building match the other data-table actions.
            FarmaciasSeleccionadas = FarmaciasDelUsuario(FarmaciasSeleccionadas);
            string iFarmaciasSeleccionadas = "<FARMACIASSELECCIONADAS></FARMACIASSELECCIONADAS>";
            string iCadenaSeleccionada = "<CADENAS></CADENAS>";

            var group = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "group")?.FirstOrDefault()?.Value;
            switch (group)
            {
                case "FARMACIA":
                    // Pharmacy users see only their own pharmacy.
                    var iFARMACIA = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "IFARMACIA")?.FirstOrDefault().Value;

                    iFarmaciasSeleccionadas = "";
                    iFarmaciasSeleccionadas = "<FARMACIASSELECCIONADAS>";
                    iFarmaciasSeleccionadas = iFarmaciasSeleccionadas + "<FARMACIA IFARMACIA=\"" + iFARMACIA + "\"/>";
                    iFarmaciasSeleccionadas = iFarmaciasSeleccionadas + "</FARMACIASSELECCIONADAS>";
                    break;
                case "CADENA":
                    if (FarmaciasSeleccionadas.Length == 0)
                    {
                        var iCadena = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "ICADENA")?.FirstOrDefault()?.Value;
                        iCadenaSeleccionada = "";
                        iCadenaSeleccionada = "<CADENAS><CADENA ICADENA=\"" + iCadena + "\"/></CADENAS>";
                    }
                    else if (FarmaciasSeleccionadas[0] == "0" && FarmaciasSeleccionadas.Length == 1)
                    {
                        // A lone "0" selects the whole chain.
                        var iCadena = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "ICADENA")?.FirstOrDefault()?.Value;
                        iCadenaSeleccionada = "";
                        iCadenaSeleccionada = "<CADENAS><CADENA ICADENA=\"" + iCadena + "\"/></CADENAS>";
                    }

                    if (FarmaciasSeleccionadas.Length >= 1)
                    {
                        iFarmaciasSeleccionadas = "";
                        iFarmaciasSeleccionadas = "<FARMACIASSELECCIONADAS>";

                        for (int i = 0; i < FarmaciasSeleccionadas.Length; i++)
                        {
                            if (FarmaciasSeleccionadas[i] != "0")
                            {
                                iFarmaciasSeleccionadas = iFarmaciasSeleccionadas + "<FARMACIA IFARMACIA=\"" + FarmaciasSeleccionadas[i] + "\"/>";
                            }
                        }

                        iFarmaciasSeleccionadas = iFarmaciasSeleccionadas + "</FARMACIASSELECCIONADAS>";
                    }
                    break;
                case "CORPORACION":
                default:
                    if (FarmaciasSeleccionadas.Length == 0)
                    {
                        // Administrators with no picks get all pharmacies.
                        List<Pharmacy> _farmacias = _pharmacyRepository.ObtenerFarmacias().Result;
                        
                        iFarmaciasSeleccionadas = "";
                        iFarmaciasSeleccionadas = "<FARMACIASSELECCIONADAS>";
                        foreach (Pharmacy p in _farmacias)
                        {
                            iFarmaciasSeleccionadas = iFarmaciasSeleccionadas + "<FARMACIA IFARMACIA=\"" + p.Id.ToString() + "\"/>";
                        }
                        iFarmaciasSeleccionadas = iFarmaciasSeleccionadas + "</FARMACIASSELECCIONADAS>";
                    }
                    else if (FarmaciasSeleccionadas[0] == "0" && FarmaciasSeleccionadas.Length == 1)
                    {
                        var iCadena = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "ICADENA")?.FirstOrDefault()?.Value;
                        iCadenaSeleccionada = "";
                        iCadenaSeleccionada = "<CADENAS><CADENA ICADENA=\"" + iCadena + "\"/></CADENAS>";
                    }

                    if (FarmaciasSeleccionadas.Length >= 1)
                    {
                        iFarmaciasSeleccionadas = "";
                        iFarmaciasSeleccionadas = "<FARMACIASSELECCIONADAS>";

                        for (int i = 0; i < FarmaciasSeleccionadas.Length; i++)
                        {
                            if (FarmaciasSeleccionadas[i] != "0")
                            {
                                iFarmaciasSeleccionadas = iFarmaciasSeleccionadas + "<FARMACIA IFARMACIA=\"" + FarmaciasSeleccionadas[i] + "\"/>";
                            }
                        }

                        iFarmaciasSeleccionadas = iFarmaciasSeleccionadas + "</FARMACIASSELECCIONADAS>";
                    }
                    break;
            }

            // Each returned row carries a line, a pharmacy name, units and an amount.
            var _ventasClientes = await _reportesRepository.DataTableVentasXLineasXClientes(TipoConsulta, Desde, Hasta, iFarmaciasSeleccionadas, iCadenaSeleccionada, TipoMoneda).ConfigureAwait(false);
            _return = _ventasClientes;

            _ReturnFinal = new List<ReporteVentasXLineasGeneral>();
            var rptLineasGeneral = new ReporteVentasXLineasGeneral();

       
            // Distinct pharmacy names become columns and distinct lines, sorted, become row keys;
            // these queries are deferred, so each ToList below re-reads _return.
            var vfarmacias = _return.Select(p => p.descripcionFarmacia).Distinct();
            var vlineas = _return.Select(p => p.linea).Distinct().OrderBy(p => p);
            var vreturn = _return.ToList().OrderBy(p => p.linea);
            var totalTipoMoneda = string.Empty;
            var strEncabezadoBase = string.Empty;

            // Only the exact value "VES" gives " (Bs)" and "Total Bolivares"; any other value,
            // including null, gives " ($)" and "Total $".
            if (TipoMoneda == "VES")
            {
                totalTipoMoneda = " (Bs)";
                strEncabezadoBase = "Total Bolivares";
            }
            else
            {
                totalTipoMoneda = " ($)";
                strEncabezadoBase = "Total $";
            }

            rptLineasGeneral.encabezadoLinea = "Linea";
            rptLineasGeneral.Encabezado = new List<ReporteVentasXLineasEncabezado>();
            // Each pharmacy name yields a pair of headers; for example, "Centro" with VES gives
            // "Centro Unds" and "Centro (Bs)".
            vfarmacias.ToList().ForEach(x => {
                rptLineasGeneral.Encabezado.Add(
                       new ReporteVentasXLineasEncabezado
                       {
                           encabezadoFarmaciaUds = x + " Unds",
                           encabezadoFarmaciaBs = x + totalTipoMoneda,
                           nombreFarmacia = x
                       });
            });
            // One entry per sorted line, used only to drive the loop below and replaced at the
            // end.
            rptLineasGeneral.Detalle = new List<ReporteVentasXLineasDetalle>();
            vlineas.ToList().ForEach(x => {
                rptLineasGeneral.Detalle.Add(
                       new ReporteVentasXLineasDetalle() {
                           detalleLinea = x
                       });
            });

            // The flattened details are grouped by line, because lines are visited in sorted order
            // and every row of a line is appended before the next line.
            List<ReporteVentasXLineasDetalle> detalles = new List<ReporteVentasXLineasDetalle>();
            for (int i = 0; i < rptLineasGeneral.Detalle.Count; i++)
            {
                var detalle = rptLineasGeneral.Detalle[i];
                // Rows within one line keep the repository's order.
                var filtro = _return.Where(x => x.linea == detalle.detalleLinea).ToList();

               
                filtro.ForEach(x => {
                    detalles.Add(
                        new ReporteVentasXLineasDetalle()
                        {
                            detalleLinea = detalle.detalleLinea,
                            detalleUnidades = x.totalUnidades,
                            detalleBolivares = x.totalBolivares,
                            nombreFarmacia = x.descripcionFarmacia
                        }
                        );
                });
            }


            // Both totals end up as sums over every detail row across all lines and pharmacies;
            // for example, rows of 3 and 5 units give 8.
            int sumaUnidades = 0;
            decimal sumaMontos = 0;
            for (int j = 0; j < vfarmacias.ToList().Count; j++)
            {

                sumaUnidades = detalles.Sum(e => e.detalleUnidades);
                sumaMontos = detalles.Sum(e => e.detalleBolivares);

            }

            // The total column is added only when there is more than one pharmacy column, so a
            // single pharmacy gets none.
            if (rptLineasGeneral.Encabezado.Count > 1)
            {
                rptLineasGeneral.Encabezado.Add(
                      new ReporteVentasXLineasEncabezado
                      {
                          encabezadoFarmaciaUds = "Total Unidades",
                          encabezadoFarmaciaBs = strEncabezadoBase,
                          encabezadoUds = sumaUnidades,
                          encabezadototal = sumaMontos
                      });
            }

            // Replaces the per-line entries with the flat details, each tied to its header column
            // by nombreFarmacia.
            rptLineasGeneral.Detalle = detalles;

            // The partial always receives a list with exactly one element.
            _ReturnFinal.Add(rptLineasGeneral);
            return PartialView("_VentasDataTableXLineas", _ReturnFinal);
        }

        /// <summary>
        /// Role mapping for the inventory page, as on the other GET pages.
        /// </summary>
        public IActionResult InventarioClientes(){
            var rptTipoUser = new ReporteTipoUser();
            var group = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "group")?.FirstOrDefault()?.Value;
            switch (group)
            {
                case "FARMACIA":
                    rptTipoUser.tipoUser = "FARMACIA";
                    break;
                case "CADENA":
                    rptTipoUser.tipoUser = "CADENA";
                    break;
                case "CORPORACION":
                    rptTipoUser.tipoUser = "CORPORACION";
                    break;
                default:
                    rptTipoUser.tipoUser = "ADMINISTRADOR";
                    break;
            }

            return View(rptTipoUser);
        }
        /// <summary>
        /// Client inventory, with the same scope and XML rules but no currency.
        /// </summary>
        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> DataTableProductoInventario(long Id, string TipoConsulta, string Desde, string Hasta,  string[] FarmaciasSeleccionadas)
        {
            var _return = new List<ReporteInventario>();
            // Narrowing comes first, as in every data-table action.
            FarmaciasSeleccionadas = FarmaciasDelUsuario(FarmaciasSeleccionadas);
            string iFarmaciasSeleccionadas = "<FARMACIASSELECCIONADAS></FARMACIASSELECCIONADAS>";
            string iCadenaSeleccionada = "<CADENAS></CADENAS>";


            var group = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "group")?.FirstOrDefault()?.Value;
            switch (group)
            {
                case "FARMACIA":
                    // Pharmacy users are held to their own IFARMACIA claim.
                    var iFARMACIA = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "IFARMACIA")?.FirstOrDefault().Value;

                    iFarmaciasSeleccionadas = "";
                    iFarmaciasSeleccionadas = "<FARMACIASSELECCIONADAS>";
                    iFarmaciasSeleccionadas = iFarmaciasSeleccionadas + "<FARMACIA IFARMACIA=\"" + iFARMACIA + "\"/>";
                    iFarmaciasSeleccionadas = iFarmaciasSeleccionadas + "</FARMACIASSELECCIONADAS>";
                    break;
                case "CADENA":
                    if (FarmaciasSeleccionadas.Length == 0)
                    {
                        var iCadena = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "ICADENA")?.FirstOrDefault()?.Value;
                        iCadenaSeleccionada = "";
                        iCadenaSeleccionada = "<CADENAS><CADENA ICADENA=\"" + iCadena + "\"/></CADENAS>";
                    }
                    else if (FarmaciasSeleccionadas[0] == "0" && FarmaciasSeleccionadas.Length == 1)
                    {
                        // A lone "0" means the chain-level filter.
                        var iCadena = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "ICADENA")?.FirstOrDefault()?.Value;
                        iCadenaSeleccionada = "";
                        iCadenaSeleccionada = "<CADENAS><CADENA ICADENA=\"" + iCadena + "\"/></CADENAS>";
                    }

                    if (FarmaciasSeleccionadas.Length >= 1)
                    {
                        iFarmaciasSeleccionadas = "";
                        iFarmaciasSeleccionadas = "<FARMACIASSELECCIONADAS>";

                        for (int i = 0; i < FarmaciasSeleccionadas.Length; i++)
                        {
                            if (FarmaciasSeleccionadas[i] != "0")
                            {
                                iFarmaciasSeleccionadas = iFarmaciasSeleccionadas + "<FARMACIA IFARMACIA=\"" + FarmaciasSeleccionadas[i] + "\"/>";
                            }
                        }

                        iFarmaciasSeleccionadas = iFarmaciasSeleccionadas + "</FARMACIASSELECCIONADAS>";
                    }
                    break;
                case "CORPORACION":
                default:
                    if (FarmaciasSeleccionadas.Length == 0)
                    {
                        // Administrators with no picks get every pharmacy.
                        List<Pharmacy> _farmacias = _pharmacyRepository.ObtenerFarmacias().Result;
                        
                        iFarmaciasSeleccionadas = "";
                        iFarmaciasSeleccionadas = "<FARMACIASSELECCIONADAS>";
                        foreach (Pharmacy p in _farmacias)
                        {
                            iFarmaciasSeleccionadas = iFarmaciasSeleccionadas + "<FARMACIA IFARMACIA=\"" + p.Id.ToString() + "\"/>";
                        }
                        iFarmaciasSeleccionadas = iFarmaciasSeleccionadas + "</FARMACIASSELECCIONADAS>";
                    }
                    else if (FarmaciasSeleccionadas[0] == "0" && FarmaciasSeleccionadas.Length == 1)
                    {
                        var iCadena = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "ICADENA")?.FirstOrDefault()?.Value;
                        iCadenaSeleccionada = "";
                        iCadenaSeleccionada = "<CADENAS><CADENA ICADENA=\"" + iCadena + "\"/></CADENAS>";
                    }

                    if (FarmaciasSeleccionadas.Length >= 1)
                    {
                        iFarmaciasSeleccionadas = "";
                        iFarmaciasSeleccionadas = "<FARMACIASSELECCIONADAS>";

                        for (int i = 0; i < FarmaciasSeleccionadas.Length; i++)
                        {
                            if (FarmaciasSeleccionadas[i] != "0")
                            {
                                iFarmaciasSeleccionadas = iFarmaciasSeleccionadas + "<FARMACIA IFARMACIA=\"" + FarmaciasSeleccionadas[i] + "\"/>";
                            }
                        }

                        iFarmaciasSeleccionadas = iFarmaciasSeleccionadas + "</FARMACIASSELECCIONADAS>";
                    }
                    break;
            }

            // The inventory query takes no currency; the rest of the arguments match the other
            // reports.
            var _ventasClientes = await _reportesRepository.GetReporteInventarioCliente( TipoConsulta, Desde, Hasta, iFarmaciasSeleccionadas, iCadenaSeleccionada).ConfigureAwait(false);
            _return = _ventasClientes;

            return PartialView("_ProductoInventarioDataTable", _return);
        }           
        /// <summary>
        /// Role mapping for the purchase-to-sales page.
        /// </summary>
        public IActionResult RelacionCompraVenta()
        {
            var rptTipoUser = new ReporteTipoUser();
            var group = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "group")?.FirstOrDefault()?.Value;
            switch (group)
            {
                case "FARMACIA":
                    rptTipoUser.tipoUser = "FARMACIA";
                    break;
                case "CADENA":
                    rptTipoUser.tipoUser = "CADENA";
                    break;
                case "CORPORACION":
                    rptTipoUser.tipoUser = "CORPORACION";
                    break;
                default:
                    rptTipoUser.tipoUser = "ADMINISTRADOR";
                    break;
            }

            return View(rptTipoUser);
        }

        /// <summary>
        /// Purchase-to-sales ratio, using the shared scope and XML rules.
        /// </summary>
        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> DataTableRelacionCompraVenta(string TipoConsulta, string Desde, string Hasta, string[] FarmaciasSeleccionadas, string TipoMoneda)
        {
            var _return = new List<ReporteRelacionCompraVenta>();
            // Narrows the picks before any branch reads them.
            FarmaciasSeleccionadas = FarmaciasDelUsuario(FarmaciasSeleccionadas);
            string iFarmaciasSeleccionadas = "<FARMACIASSELECCIONADAS></FARMACIASSELECCIONADAS>";
            string iCadenaSeleccionada = "<CADENAS></CADENAS>";

            var group = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "group")?.FirstOrDefault()?.Value;
            switch (group)
            {
                case "FARMACIA":
                    // Pharmacy users query only their claimed pharmacy.
                    var iFARMACIA = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "IFARMACIA")?.FirstOrDefault().Value;

                    iFarmaciasSeleccionadas = "";
                    iFarmaciasSeleccionadas = "<FARMACIASSELECCIONADAS>";
                    iFarmaciasSeleccionadas = iFarmaciasSeleccionadas + "<FARMACIA IFARMACIA=\"" + iFARMACIA + "\"/>";
                    iFarmaciasSeleccionadas = iFarmaciasSeleccionadas + "</FARMACIASSELECCIONADAS>";
                    break;
                case "CADENA":
                    if (FarmaciasSeleccionadas.Length == 0)
                    {
                        var iCadena = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "ICADENA")?.FirstOrDefault()?.Value;
                        iCadenaSeleccionada = "";
                        iCadenaSeleccionada = "<CADENAS><CADENA ICADENA=\"" + iCadena + "\"/></CADENAS>";
                    }
                    else if (FarmaciasSeleccionadas[0] == "0" && FarmaciasSeleccionadas.Length == 1)
                    {
                        // A lone "0" selects the whole chain.
                        var iCadena = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "ICADENA")?.FirstOrDefault()?.Value;
                        iCadenaSeleccionada = "";
                        iCadenaSeleccionada = "<CADENAS><CADENA ICADENA=\"" + iCadena + "\"/></CADENAS>";
                    }

                    if (FarmaciasSeleccionadas.Length >= 1)
                    {
                        iFarmaciasSeleccionadas = "";
                        iFarmaciasSeleccionadas = "<FARMACIASSELECCIONADAS>";

                        for (int i = 0; i < FarmaciasSeleccionadas.Length; i++)
                        {
                            if (FarmaciasSeleccionadas[i] != "0")
                            {
                                iFarmaciasSeleccionadas = iFarmaciasSeleccionadas + "<FARMACIA IFARMACIA=\"" + FarmaciasSeleccionadas[i] + "\"/>";
                            }
                        }

                        iFarmaciasSeleccionadas = iFarmaciasSeleccionadas + "</FARMACIASSELECCIONADAS>";
                    }
                    break;
                case "CORPORACION":
                default:
                    if (FarmaciasSeleccionadas.Length == 0)
                    {
                        // An administrator with no picks gets all pharmacies written into the XML.
                        List<Pharmacy> _farmacias = _pharmacyRepository.ObtenerFarmacias().Result;
                       
                        iFarmaciasSeleccionadas = "";
                        iFarmaciasSeleccionadas = "<FARMACIASSELECCIONADAS>";
                        foreach (Pharmacy p in _farmacias)
                        {
                            iFarmaciasSeleccionadas = iFarmaciasSeleccionadas + "<FARMACIA IFARMACIA=\"" + p.Id.ToString() + "\"/>";
                        }
                        iFarmaciasSeleccionadas = iFarmaciasSeleccionadas + "</FARMACIASSELECCIONADAS>";
                    }
                    else if (FarmaciasSeleccionadas[0] == "0" && FarmaciasSeleccionadas.Length == 1)
                    {
                        var iCadena = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "ICADENA")?.FirstOrDefault()?.Value;
                        iCadenaSeleccionada = "";
                        iCadenaSeleccionada = "<CADENAS><CADENA ICADENA=\"" + iCadena + "\"/></CADENAS>";
                    }

                    if (FarmaciasSeleccionadas.Length >= 1)
                    {
                        iFarmaciasSeleccionadas = "";
                        iFarmaciasSeleccionadas = "<FARMACIASSELECCIONADAS>";

                        for (int i = 0; i < FarmaciasSeleccionadas.Length; i++)
                        {
                            if (FarmaciasSeleccionadas[i] != "0")
                            {
                                // Each surviving non-"0" pick becomes a FARMACIA element.
                                iFarmaciasSeleccionadas = iFarmaciasSeleccionadas + "<FARMACIA IFARMACIA=\"" + FarmaciasSeleccionadas[i] + "\"/>";
                            }
                        }

                        iFarmaciasSeleccionadas = iFarmaciasSeleccionadas + "</FARMACIASSELECCIONADAS>";
                    }
                    break;
            }

            // The repository gets the same XML pair and currency as the sales reports.
            var _ventasClientes = await _reportesRepository.GetRelacionCompraVenta(TipoConsulta, Desde, Hasta, iFarmaciasSeleccionadas, iCadenaSeleccionada, TipoMoneda).ConfigureAwait(false);
            _return = _ventasClientes;

            return PartialView("_RelacionCompraVentaDataTable", _return);
        }

        // The picked pharmacies that the user may see: a pharmacy's user its own alone; a chain's or a
        // corporation's user those its picker lists (ConsultarFarmacias), a chain's user also "0" (its
        // whole chain), a corporation's user all of its own when it picks none of them; the
        // administrator any, escaped for the XML filter.
        private string[] FarmaciasDelUsuario(string[] FarmaciasSeleccionadas)
        {
            // Any value other than the three roles, including no claim, takes the administrator
            // branch.
            string group = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "group")?.FirstOrDefault()?.Value;
            if (group == "FARMACIA")
            {
                // A pharmacy user gets exactly its own claim whatever it picked, or "-1" when the
                // claim is missing.
                return new[] { _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "IFARMACIA")?.FirstOrDefault()?.Value ?? "-1" };
            }
            if (group != "CADENA" && group != "CORPORACION")
            {
                // SecurityElement.Escape turns &, <, >, " and ' into XML entities; for example,
                // 5"a becomes 5&quot;a, so a pick cannot close the attribute it is concatenated
                // into.
                return FarmaciasSeleccionadas.Select(SecurityElement.Escape).ToArray();
            }
            // This cast chain relies on ConsultarFarmacias returning Ok with a List<Pharmacy>; any
            // other result type throws InvalidCastException. Ids are compared as strings, so "012"
            // does not match id 12.
            var farmacias = ((List<Pharmacy>)((OkObjectResult)ConsultarFarmacias()).Value).Select(x => x.Id.ToString()).ToArray();
            // Keeps allowed picks in their original order, duplicates included; a chain user's "0"
            // is kept as the whole-chain marker.
            var elegidas = FarmaciasSeleccionadas.Where(x => farmacias.Contains(x) || (group == "CADENA" && x == "0")).ToArray();
            // Chain users get the filtered picks even when empty, which callers treat as the whole
            // chain. Corporation users with no valid pick get all their pharmacies, or ["-1"] when
            // they have none.
            return group == "CADENA" || elegidas.Length > 0 ? elegidas : farmacias.Length > 0 ? farmacias : new[] { "-1" };
        }
    }
}
