/*
 * Backs the delivery order-status admin screens with a full page, a partial data table, add and
 * edit modal partials, and endpoints that list, create, update and delete statuses. Each action
 * hands its work to an injected repository and returns that result without changing it, so the
 * controller keeps no state of its own between requests. The table and the listing read statuses
 * through the delivery repository, while single-status reads and all writes go through the
 * order-status repository. Every action shares one try/catch that logs the exception message with
 * the action name and then rethrows.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Obvaria.Core.FrameWork.Models;
using Obvaria.Core.FrameWork.Services;
using System;
using System.Net;
using System.Threading.Tasks;
using WebSiteObvaria.Base.Controllers;
namespace WebSiteObvaria.Controllers.Delivery
{
    /// <summary>
    /// The actions hold no per-request state; all data comes from the repositories injected below.
    /// </summary>
    public class DeliveryOrderStatusController : BaseController
    {
        private readonly ILogger _logger;
        private readonly IDelivery _deliveryRepository;
        private readonly IDeliveryTracking _deliveryTrackingRepository;
        private readonly IDeliveryOrderStatus _deliveryOrderStatusRepository;
        private readonly IDeliveryClient _deliveryClientRepository;
        private readonly IHttpContextAccessor _httpContextAccessor;
        private readonly IPharmacy _pharmacyRepository;

        /// <summary>
        /// The framework's dependency injection supplies every service, and the constructor only
        /// stores them.
        /// </summary>
        public DeliveryOrderStatusController(ILogger<DeliveryOrderStatusController> logger, IDelivery deliveryRepository, IDeliveryOrderStatus deliveryOrderStatusRepository, IDeliveryTracking deliveryTrackingRepository, IDeliveryClient deliveryClientRepository, IPharmacy pharmacyRepository, IHttpContextAccessor httpContextAccessor)
        {
            _logger = logger;
            _httpContextAccessor = httpContextAccessor;
            _deliveryRepository = deliveryRepository;
            _deliveryOrderStatusRepository = deliveryOrderStatusRepository;
            _deliveryTrackingRepository = deliveryTrackingRepository;
            _deliveryClientRepository = deliveryClientRepository;
            _pharmacyRepository = pharmacyRepository;
        }

        /// <summary>
        /// The page itself loads no data, so the status table can be fetched afterwards through
        /// DataTableOrderStatus.
        /// </summary>
        [ProducesResponseType((int)HttpStatusCode.OK)]
        [ProducesResponseType((int)HttpStatusCode.InternalServerError)]
        public async Task<IActionResult> Index()
        {
            try
            {
                return View();
            }
            catch (Exception ex)
            {
                // Only the exception message is logged, and the rethrow lets the framework turn
                // the failure into the 500 response declared above.
                this._logger.LogWarning("Method: {0}, Message: {1}", nameof(Index), ex.Message);
                throw ex;
            }
        }

        public async Task<IActionResult> DataTableOrderStatus()
        {
            try
            {
                // This is the same null-argument call that GetOrderStatus makes, so the rendered
                // table and the listing endpoint show the same statuses.
                var data = await _deliveryRepository.GetStatusByOrders(null);
                // The partial view is returned without a layout so the page can insert the table
                // markup in place.
                return PartialView("_OrderStatusDataTable", data);
            }
            catch (Exception ex)
            {
                this._logger.LogWarning("Method: {0}, Message: {1}", nameof(DataTableOrderStatus), ex.Message);
                throw ex;
            }
        }

        [HttpPost]
        [ProducesResponseType((int)HttpStatusCode.OK)]
        [ProducesResponseType((int)HttpStatusCode.InternalServerError)]
        public async Task<IActionResult> ModalAddOrderStatus()
        {
            try
            {
                // The add modal needs no model because its form starts empty and posts to
                // CreateOrderStatus.
                return PartialView("_OrderStatusAddModal");
            }
            catch (Exception ex)
            {
                this._logger.LogWarning("Method: {0}, Message: {1}", nameof(ModalAddOrderStatus), ex.Message);
                throw ex;
            }
        }

        [HttpPost]
        [ProducesResponseType((int)HttpStatusCode.OK)]
        [ProducesResponseType((int)HttpStatusCode.InternalServerError)]
        public async Task<IActionResult> ModalEditOrderStatus(int iOrderStatus)
        {
            try
            {                
                // The stored status is loaded by its id so the edit modal opens prefilled, and
                // that form then posts to UpdateOrderStatus.
                var data = await _deliveryOrderStatusRepository.GetOrderStatus(iOrderStatus);
                return PartialView("_OrderStatusEditModal", data);
            }
            catch (Exception ex)
            {
                this._logger.LogWarning("Method: {0}, Message: {1}", nameof(ModalEditOrderStatus), ex.Message);
                throw ex;
            }
        }

        [HttpPost]
        [ProducesResponseType((int)HttpStatusCode.OK)]
        [ProducesResponseType((int)HttpStatusCode.InternalServerError)]
        public async Task<IActionResult> CreateOrderStatus(DeliveryOrderStatus orderStatus)
        {
            try
            {               
                // The bound model goes to the repository unchanged, and its message result becomes
                // the 200 body, so a failed save reaches the client only if the repository throws.
                var messageResult = await _deliveryOrderStatusRepository.CreateOrderStatus(orderStatus);
                return Ok(messageResult);
            }
            catch (Exception ex)
            {
                this._logger.LogWarning("Method: {0}, Message: {1}", nameof(CreateOrderStatus), ex.Message);
                throw ex;
            }
        }


        [ProducesResponseType((int)HttpStatusCode.OK)]
        [ProducesResponseType((int)HttpStatusCode.InternalServerError)]
        public async Task<IActionResult> GetOrderStatus()
        {
            try
            {
                // ConfigureAwait(false) lets the continuation run on any thread, which works here
                // because the result is only wrapped in Ok.
                var orderStatus = await _deliveryRepository.GetStatusByOrders(null).ConfigureAwait(false);
                return Ok(orderStatus);
            }
            catch (Exception ex)
            {
                this._logger.LogWarning("Method: {0}, Message: {1}", nameof(GetOrderStatus), ex.Message);
                throw ex;
            }
        }

        [HttpPost]
        [ProducesResponseType((int)HttpStatusCode.OK)]
        [ProducesResponseType((int)HttpStatusCode.InternalServerError)]
        public async Task<IActionResult> UpdateOrderStatus(DeliveryOrderStatus orderStatus)
        {
            try
            {                
                // The caller must send the full status, including its id, because the whole bound
                // object is passed to the repository.
                var messageResult = await _deliveryOrderStatusRepository.UpdateOrderStatus(orderStatus);
                return Ok(messageResult);
            }
            catch (Exception ex)
            {
                this._logger.LogWarning("Method: {0}, Message: {1}", nameof(UpdateOrderStatus), ex.Message);
                throw ex;
            }
        }

        [HttpPost]
        [ProducesResponseType((int)HttpStatusCode.OK)]
        [ProducesResponseType((int)HttpStatusCode.InternalServerError)]
        public async Task<IActionResult> DeleteOrderStatus(int iOrderStatus)
        {
            try
            {
                // Only the id is needed, and whatever message the repository reports is returned
                // as the 200 body.
                var messageResult = await _deliveryOrderStatusRepository.DeleteOrderStatus(iOrderStatus);
                return Ok(messageResult);
            }
            catch (Exception ex)
            {
                this._logger.LogWarning("Method: {0}, Message: {1}", nameof(DeleteOrderStatus), ex.Message);
                throw ex;
            }
        }
    }
}
