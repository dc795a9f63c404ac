/*
 * Handles the unsatisfied product demand screens. Index returns the page, CreateOrderStatus
 * records one demand entry posted as a DeliveryOrderUnsatisfiedProduct, and
 * DataTableUnsatisfiedProducts returns the filtered list as a partial table. Both POST actions
 * only hand their input to the unsatisfied product repository and shape the response. Any
 * exception is logged as a warning with the method name and message, then rethrown.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Obvaria.Core.FrameWork.Models;
using Obvaria.Core.FrameWork.Services;
using WebSiteObvaria.Base.Controllers;

namespace WebSiteObvaria.Controllers.Delivery
{
    public class DeliveryUnsatisfiedProductsController : BaseController
    {
        private readonly ILogger _logger;
        private readonly IHttpContextAccessor _httpContextAccessor;
        private readonly IDeliveryUnsatisfiedProduct _deliveryUnsatisfiedProductRepository;

        public DeliveryUnsatisfiedProductsController(ILogger<DeliveryUnsatisfiedProductsController> logger,
            IHttpContextAccessor httpContextAccessor,
            IDeliveryUnsatisfiedProduct deliveryUnsatisfiedProductRepository)            
        {
            _logger                             = logger;
            _httpContextAccessor                = httpContextAccessor;
            _deliveryUnsatisfiedProductRepository    = deliveryUnsatisfiedProductRepository;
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

        [HttpPost]
        [ProducesResponseType(StatusCodes.Status200OK)]
        [ProducesResponseType(StatusCodes.Status500InternalServerError)]
        public async Task<IActionResult> CreateOrderStatus(DeliveryOrderUnsatisfiedProduct product)
        {
            try
            {
                var result = await _deliveryUnsatisfiedProductRepository.CreateUnsatisfiedProductDemand(product);

                return Ok(result);
            }
            catch (Exception e)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(CreateOrderStatus), e.Message);

                throw e;
            }
        }

        [HttpPost]
        [ProducesResponseType(StatusCodes.Status200OK)]
        [ProducesResponseType(StatusCodes.Status500InternalServerError)]
        public async Task<IActionResult> DataTableUnsatisfiedProducts(int iPharmacy, DateTime? dSinceDate, DateTime? dUntilDate, string vProduct)
        {
            try
            {
                var unsatisfiedProducts = await _deliveryUnsatisfiedProductRepository.GetUnsatisfiedProductsDemand(iPharmacy, dSinceDate, dUntilDate, vProduct);

                return PartialView("_UnsatisfiedProductsDataTable", unsatisfiedProducts);
            }
            catch (Exception e)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(DataTableUnsatisfiedProducts), e.Message);

                throw e;
            }
        }

    }
}
