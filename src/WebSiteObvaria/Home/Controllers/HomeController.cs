/*
 * Serves the home dashboard: it picks the pharmacy or admin landing view from the user's "group"
 * claim and answers the page's AJAX calls with partial views or JSON chart data. Pharmacy-scoped
 * actions take the pharmacy id from the "IFARMACIA" claim. Admin-scoped actions take a posted list
 * of pharmacy ids and wrap each in a Pharmacy carrying only its Id before calling the statistics
 * services. Chart actions flatten service rows into a GraphicIndicator whose Labels and Indicators
 * lists stay index-aligned. Dashboard widget actions read from the dashboard and notification
 * repositories and turn failures into error status codes instead of rethrowing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using Helpers;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Obvaria.Core.FrameWork.Models;
using Obvaria.Core.FrameWork.Services;
using Obvaria.Core.FrameWork.Services.Security;
using WebSiteObvaria.AuthPolicy;
using WebSiteObvaria.Base.Controllers;

namespace WebSiteObvaria.Home.Controllers
{
    /// <summary>
    /// Inherits authentication and the AuthPolicySite filter from BaseController, so every action
    /// here except Error requires a signed-in user.
    /// </summary>
    public class HomeController : BaseController
    {
        private readonly ILogger _logger;
        private readonly IProductReview _reviewStore;
        private readonly IEstadisticaComprasVentas _comprasVentas;
        /// <summary>
        /// Source of the current user's claims; every action that needs the pharmacy id or the
        /// group reads them through HttpContext here.
        /// </summary>
        private readonly IHttpContextAccessor _httpContextAccessor;
        private readonly IUser _appUser;
        private readonly IPharmacy _pharmacy;
        private readonly IDashboard _dashboardRepository;
        private readonly INotification _notificationRepository;
        /// <summary>
        /// Supplies the user id used to count unread notifications in GetDashboardWidgets.
        /// </summary>
        private readonly SessionHelper _sessionHelper;
        public HomeController(ILogger<HomeController> logger,
            IHttpContextAccessor httpContextAccessor,
            IProductReview review,
            IEstadisticaComprasVentas comprasVentas,
            IUser appUserRepository,
            IPharmacy pharmacyRepository,
            IDashboard dashboardRepository,
            INotification notificationRepository,
            SessionHelper sessionHelper)
        {
            _logger = logger;
            _reviewStore = review;
            _comprasVentas = comprasVentas;
            _appUser = appUserRepository;
            _pharmacy = pharmacyRepository;
            _httpContextAccessor = httpContextAccessor;
            _dashboardRepository = dashboardRepository;
            _notificationRepository = notificationRepository;
            _sessionHelper = sessionHelper;
        }

        public IActionResult Index()
        {

              // If there is no user or no "group" claim, the null-conditional chain yields null,
              // which falls to the default case.
              var grupo = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "group").FirstOrDefault()?.Value;

            // Only "FARMACIA" gets the pharmacy view. "CADENA", "CORPORACION", any other value and
            // a missing claim all get IndexAdmin; for example, a user with no group claim lands on
            // the admin dashboard.
            switch (grupo)
            {
                case "CADENA":
                    return View("IndexAdmin");

                case "CORPORACION":
                    return View("IndexAdmin");

                case "FARMACIA":
                    return View("Index");

                default:
                    return View("IndexAdmin");
            }
        }

        /// <summary>
        /// Returns the _TopProductReview partial for the signed-in pharmacy; the
        /// ProducesResponseType attributes only document the 200 and 500 outcomes.
        /// </summary>
        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> TopProductosPorFarmacia(string FechaDesde, string FechaHasta)
        {

            try
            {
                var productos = new List<Producto>();
                // The pharmacy id comes from the user's claim, never from the request, so a user
                // only sees their own pharmacy's products. A missing or non-numeric claim throws
                // here and goes to the catch.
                var IFarmacia = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "IFARMACIA").FirstOrDefault().Value;
                var id = long.Parse(IFarmacia);

                // Dates are passed on as the raw strings posted by the client; any parsing happens
                // in the service.
                productos = await _reviewStore.TopProductosPorFarmacia(id, FechaDesde, FechaHasta).ConfigureAwait(false);

                return PartialView("_TopProductReview", productos);


            }
            catch (Exception ex)
            {
                // Logs only the exception message at warning level, then rethrows so the request
                // still fails through the framework's error handling.
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(TopProductosPorFarmacia), ex.Message);

                throw ex;
            }


        }

        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> TopProductosFarmaciasAdmin(int[] Farmacias, string FechaDesde, string FechaHasta)
        {
            // Wraps each posted id in a Pharmacy with only Id set, because the service takes
            // Pharmacy objects. For example, Farmacias [4, 9] becomes two Pharmacy entries with Id
            // 4 and 9, and an empty array passes an empty array through.
            var iFarmacias = new List<Pharmacy>();

            foreach (var farmacia in Farmacias)
            {
                var grafico = new Pharmacy();
                grafico.Id = farmacia;
                iFarmacias.Add(grafico);
            }
            // The wrapping loop sits outside the try, so only the service call is covered by the
            // warning log.
            try
            {
                var productos = new List<Producto>();

                productos = await _reviewStore.TopProductosAdminFarmacias(iFarmacias.ToArray(), FechaDesde, FechaHasta).ConfigureAwait(false);


                return PartialView("_TopProductReview", productos);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(TopProductosFarmaciasAdmin), ex.Message);

                throw ex;
            }


        }

        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> ConsultarKpiFarmacia(string FechaDesde, string FechaHasta)
        {

            try
            {
                var estadistica = new EstadisticaComprasVentas();
                // Uses the same claim-based id as TopProductosPorFarmacia, so the KPIs always
                // describe the signed-in user's pharmacy.
                var IFarmacia = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "IFARMACIA").FirstOrDefault().Value;
                var id = long.Parse(IFarmacia);


                estadistica = await _comprasVentas.ConsultarKpiFarmacia(id, FechaDesde, FechaHasta).ConfigureAwait(false);

                // Both KPI actions render the same _EstadisticaKPI partial, so the two service
                // methods must return the same EstadisticaComprasVentas shape.
                return PartialView("_EstadisticaKPI", estadistica);


            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(ConsultarKpiFarmacia), ex.Message);

                throw ex;
            }


        }

        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> ConsultarKpiAdmin(int[] Farmacias, string FechaDesde, string FechaHasta)
        {

            var iFarmacias = new List<Pharmacy>();

            foreach (var farmacia in Farmacias)
            {
                var grafico = new Pharmacy();
                grafico.Id = farmacia;
                iFarmacias.Add(grafico);
            }

            try
            {
                var estadistica = new EstadisticaComprasVentas();

                // Admin variant: the chosen pharmacies come from the request rather than from the
                // claim.
                estadistica = await _comprasVentas.ConsultarKpiAdmin(iFarmacias.ToArray(), FechaDesde, FechaHasta).ConfigureAwait(false);

                return PartialView("_EstadisticaKPI", estadistica);


            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(ConsultarKpiAdmin), ex.Message);

                throw ex;
            }


        }

        /// <summary>
        /// Returns chart data as JSON rather than a partial view, with the query chosen by whether
        /// the user is tied to one pharmacy.
        /// </summary>
        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> GraficoCompras(int[] Farmacias, string FechaDesde, string FechaHasta)
        {
            // The claim decides the scope. An empty value or "0" means the user is not tied to one
            // pharmacy, so the posted Farmacias list is used; any other value selects that single
            // pharmacy and Farmacias is ignored.
            var isFarmacia = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "IFARMACIA").FirstOrDefault().Value;

            if (String.IsNullOrEmpty(isFarmacia) || isFarmacia == "0")
            {
                var iFarmacias = new List<Pharmacy>();

                foreach (var farmacia in Farmacias)
                {
                    var areglo = new Pharmacy();
                    areglo.Id = farmacia;
                    iFarmacias.Add(areglo);
                }

                var grafico = await _comprasVentas.GraficoComprasFarmacias(iFarmacias.ToArray(), FechaDesde, FechaHasta).ConfigureAwait(false);

                var indicador = new GraphicIndicator();
                indicador.Indicators = new List<Indicador>();
                indicador.Labels = new List<string>();
                // Each service row becomes one label and one value at the same position, so
                // Labels[i] names Indicators[i]. For example, rows (A, 10) and (B, 25) give Labels
                // [A, B] and values [10, 25].
                foreach (var item in grafico)
                {
                    var indicadores = new Indicador();
                    indicadores.Valor = item.Valor;
                    indicador.Indicators.Add(indicadores);
                    indicador.Labels.Add(item.Parametro);

                }
                return Json(indicador);
            }
            else
            {

                // Int64.Parse throws on a non-numeric claim; this action has no try/catch, so the
                // exception reaches the framework without the warning log.
                var IFarmacia = Int64.Parse(isFarmacia);
                var grafico = await _comprasVentas.GraficoCompras(IFarmacia, FechaDesde, FechaHasta).ConfigureAwait(false);


                var indicador = new GraphicIndicator();
                indicador.Indicators = new List<Indicador>();
                indicador.Labels = new List<string>();
                foreach (var item in grafico)
                {
                    var indicadores = new Indicador();
                    indicadores.Valor = item.Valor;
                    indicador.Indicators.Add(indicadores);
                    indicador.Labels.Add(item.Parametro);

                }
                return Json(indicador);


            }
        }

        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> GraficoVentas(int[] Farmacias, string FechaDesde, string FechaHasta)
        {
            // Applies the same scope rule as GraficoCompras: an empty value or "0" uses the posted
            // Farmacias through GraficoVentasFarmacias, and any other value charts that pharmacy
            // through GraficoVentas.
            var isFarmacia = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "IFARMACIA").FirstOrDefault().Value;

            if (String.IsNullOrEmpty(isFarmacia) || isFarmacia == "0")
            {

                var iFarmacias = new List<Pharmacy>();

                foreach (var farmacia in Farmacias)
                {
                    var areglo = new Pharmacy();
                    areglo.Id = farmacia;
                    iFarmacias.Add(areglo);
                }

                var grafico = await _comprasVentas.GraficoVentasFarmacias(iFarmacias.ToArray(), FechaDesde, FechaHasta).ConfigureAwait(false);

                var indicador = new GraphicIndicator();
                indicador.Indicators = new List<Indicador>();
                indicador.Labels = new List<string>();
                // Keeps Labels and Indicators index-aligned, as in GraficoCompras.
                foreach (var item in grafico)
                {
                    var indicadores = new Indicador();
                    indicadores.Valor = item.Valor;
                    indicador.Indicators.Add(indicadores);
                    indicador.Labels.Add(item.Parametro);

                }
                return Json(indicador);
            }
            else
            {

                var IFarmacia = Int64.Parse(isFarmacia);
                var grafico = await _comprasVentas.GraficoVentas(IFarmacia, FechaDesde, FechaHasta).ConfigureAwait(false);


                var indicador = new GraphicIndicator();
                indicador.Indicators = new List<Indicador>();
                indicador.Labels = new List<string>();
                foreach (var item in grafico)
                {
                    var indicadores = new Indicador();
                    indicadores.Valor = item.Valor;
                    indicador.Indicators.Add(indicadores);
                    indicador.Labels.Add(item.Parametro);

                }
                return Json(indicador);


            }
        }

        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> GraficoTopProductosPorRegion(long IdEstado, string FechaDesde, string FechaHasta)
        {
            // The region ranking is always for the claim's pharmacy; IdEstado selects the region
            // passed to the service.
            var IFarmacia = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "IFARMACIA").FirstOrDefault().Value;

            var id = Int64.Parse(IFarmacia);

            var grafico = await _comprasVentas.TopProductosPorRegion(id, IdEstado, FechaDesde, FechaHasta).ConfigureAwait(false);
            var indicador = new GraphicIndicator();

            indicador.Indicators = new List<Indicador>();
            indicador.Labels = new List<string>();
            foreach (var item in grafico)
            {
                var indicadores = new Indicador();
                indicadores.Valor = item.Valor;
                // Unlike the other charts, each point here also carries its Participacion value
                // from the service row.
                indicadores.Participacion = item.Participacion;
                indicador.Indicators.Add(indicadores);
                indicador.Labels.Add(item.Parametro);

            }
            return Json(indicador);

        }


        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> GraficoTopFabricantes(int[] Farmacias, string FechaDesde, string FechaHasta)
        {
            // Manufacturers are ranked over the posted pharmacy ids, wrapped the same way as in
            // the other admin actions.
            var iFarmacias = new List<Pharmacy>();

            foreach (var farmacia in Farmacias)
            {
                var areglo = new Pharmacy();
                areglo.Id = farmacia;
                iFarmacias.Add(areglo);
            }

            var IFarmacia = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "IFARMACIA").FirstOrDefault().Value;

            var grafico = await _comprasVentas.TopFabricantes(iFarmacias.ToArray(), FechaDesde, FechaHasta).ConfigureAwait(false);
            var indicador = new GraphicIndicator();
            indicador.Indicators = new List<Indicador>();
            indicador.Labels = new List<string>();
            foreach (var item in grafico)
            {
                var indicadores = new Indicador();
                indicadores.Valor = item.Valor;
                indicador.Indicators.Add(indicadores);
                indicador.Labels.Add(item.Parametro);

            }
            return Json(indicador);



        }

        /// <summary>
        /// Has no HttpPost attribute, so the action answers any HTTP verb.
        /// </summary>
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]

        public async Task<IActionResult> ObtenerIdFarmacia(long Id)
        {
            var IFarmacia = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "IFARMACIA").FirstOrDefault().Value;

              // The Id argument is overwritten with the claim value, so the returned pharmacy is
              // always the signed-in user's own, whatever Id the caller sends.
              Id = long.Parse(IFarmacia);

            var farmacia = await _pharmacy.ObtenerPorId(Id).ConfigureAwait(false);




            return Json(farmacia);


        }

        /// <summary>
        /// AllowAnonymous lifts the Authorize requirement inherited from BaseController, so the
        /// error page can be shown to users who are not signed in.
        /// </summary>
        [Microsoft.AspNetCore.Authorization.AllowAnonymous]
        public IActionResult Error(string statusCode)
        {
            return View();
        }

        [HttpGet]
        public async Task<IActionResult> GetDashboardWidgets()
        {
            try
            {
                // Widget totals and the unread notification count are fetched one after the other;
                // a failure in either lands in the catch.
                var widgets = await _dashboardRepository.GetWidgetsAdmin();


                var userId = _sessionHelper.GetUserId();
                var mensajes = await _notificationRepository.GetUnreadAsync(userId);

                // These camelCase property names become the JSON keys the client receives;
                // notificaciones is only the count of unread messages for the session user.
                var result = new
                {
                    ordenesHoy = widgets.OrdenesHoy,
                    topProducto = widgets.TopProducto,
                    farmaciasActivas = widgets.FarmaciasActivas,
                    notificaciones = mensajes.Count()
                };

                return Json(result);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error en GetDashboardWidgets");
                // Returns a 500 with a plain-text message instead of rethrowing, so the caller
                // gets a readable error body.
                return StatusCode(500, "Error al cargar los widgets");
            }
        }

        /// <summary>
        /// Renders the dashboard's recent orders into the _RecentOrders partial; failures are
        /// logged and answered with 500.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> GetRecentOrders()
        {
            try
            {
                var orders = await _dashboardRepository.GetRecentOrders();

                return PartialView("_RecentOrders", orders);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error en GetRecentOrders");
                return StatusCode(500, "Error al cargar las órdenes recientes");
            }
        }

        [HttpPost]
        public async Task<IActionResult> GetTop5Products()
        {
            try
            {
                var products = await _dashboardRepository.GetTop5Products();

                return PartialView("_Top5Products", products);
            }
            catch (Exception ex)
            {
                // Failures here are answered with 400 Bad Request and are not logged, unlike the
                // 500 returned by GetDashboardWidgets and GetRecentOrders.
                return BadRequest();
            }
        }

        [HttpPost]
        public async Task<IActionResult> GetRecentPharmacies()
        {
            try
            {
                var pharmacies = await _dashboardRepository.GetRecentPharmacies();

                return PartialView("_RecentPharmacies", pharmacies);
            }
            catch (Exception ex)
            {
                // Uses the same unlogged 400 handling as GetTop5Products.
                return BadRequest();
            }
        }
    }
}
