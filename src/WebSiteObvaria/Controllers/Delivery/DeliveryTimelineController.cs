/*
 * Serves the delivery timeline pages: Index and Pharmacy return full views, while the two POST
 * actions return partial data-table views that the pages request with filters. Pharmacy looks up
 * one pharmacy through the pharmacy repository and sends the user to the Home error page when none
 * is found. The table actions pass their filters unchanged to the delivery timeline repository.
 * Every action logs a warning with the method name and exception message, then rethrows, so
 * failures still reach the framework's error handling as the declared 500 response.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Obvaria.Core.FrameWork.Services;
using WebSiteObvaria.Base.Controllers;

namespace WebSiteObvaria.Controllers.Delivery
{
    public class DeliveryTimelineController : BaseController
    {
        private readonly ILogger _logger;
        private readonly IHttpContextAccessor _httpContextAccessor;
        private readonly IDeliveryTimeline _deliveryTimelineRepository;
        private readonly IPharmacy _pharmacyRepository;
        public DeliveryTimelineController(ILogger<DeliveryTimelineController> logger,
            IHttpContextAccessor httpContextAccessor,
            IDeliveryTimeline deliveryTimelineRepository,
            IPharmacy pharmacyRepository)
        {
            _logger = logger;
            _httpContextAccessor = httpContextAccessor;
            _deliveryTimelineRepository = deliveryTimelineRepository;
            _pharmacyRepository = pharmacyRepository;
        }

        [ProducesResponseType(StatusCodes.Status200OK)]
        [ProducesResponseType(StatusCodes.Status500InternalServerError)]
        public async Task<IActionResult> Index()
        {
            try
            {
                return View();
            }
            catch (Exception e)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(Index), e.Message);

                throw e;
            }
        }

        /// <summary>
        /// The route segment is bound to iPharmacy and used as the id passed to ObtenerPorId.
        /// </summary>
        [Route("DeliveryTimeline/Pharmacy/{iPharmacy}")]
        [ProducesResponseType(StatusCodes.Status200OK)]
        [ProducesResponseType(StatusCodes.Status500InternalServerError)]
        public async Task<IActionResult> Pharmacy(int iPharmacy)
        {
            try
            {
                var pharmacy = await _pharmacyRepository.ObtenerPorId(iPharmacy);

                // A missing pharmacy is not treated as an exception. It is logged with the
                // requested id as a structured value, and the user is redirected to Home/Error
                // instead of receiving a view with a null model.
                if (pharmacy is null)
                {
                    _logger.LogWarning("La farmacia de ID {iPharmacy} no se encuentra disponible o no existe.", iPharmacy);
                    return RedirectToAction("Error", "Home");
                }

                return View(pharmacy);
            }
            catch (Exception e)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(Pharmacy), e.Message);

                throw e;
            }
        }

        [HttpPost]
        [ProducesResponseType(StatusCodes.Status200OK)]
        [ProducesResponseType(StatusCodes.Status500InternalServerError)]
        public async Task<IActionResult> DataTablePharmacyOrders(int? iState, int? iCity)
        {
            try
            {
                var pharmacyOrders = await _deliveryTimelineRepository.GetOrdersByPharmacies(iState, iCity);
                return PartialView("_PharmacyOrdersDataTable", pharmacyOrders);
            }
            catch (Exception e)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(DataTablePharmacyOrders), e.Message);
                throw e;
            }
        }

        [HttpPost]
        [ProducesResponseType(StatusCodes.Status200OK)]
        [ProducesResponseType(StatusCodes.Status500InternalServerError)]
        public async Task<IActionResult> DataTableOrders(int iPharmacy, DateTime? dSinceDate, DateTime? dUntilDate)
        {
            try
            {
                var ordersByPharmacy = await _deliveryTimelineRepository.GetOrdersByPharmacy(iPharmacy, dSinceDate, dUntilDate);

                return PartialView("_OrdersDataTable", ordersByPharmacy);
            }
            catch (Exception e)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(DataTableOrders), e.Message);

                throw e;
            }
        }
    }
}
