/*
 * Serves the delivery-order pages. Index resolves which pharmacy to show, from the query or else
 * from the signed-in user's IFARMACIA claim, loads the status list and that pharmacy's orders
 * through IDelivery, and hands an explicit order number to OrderDetail. OrderDetail loads one
 * order with its detail lines and logs, or sends the user to the error page when the order does
 * not exist.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Obvaria.Core.FrameWork.Models;
using Obvaria.Core.FrameWork.Services;
using WebSiteObvaria.Base.Controllers;

namespace WebSiteObvaria.Controllers.Delivery
{
    public class DeliveryViewOrderController : BaseController
    {
        private readonly IDelivery _deliveryRepository;
        private readonly IHttpContextAccessor _httpContextAccessor;

        public DeliveryViewOrderController(IDelivery deliveryRepository,
            IHttpContextAccessor httpContextAccessor)
        {
            _deliveryRepository = deliveryRepository;
            _httpContextAccessor = httpContextAccessor;
        }

        //
        // Summary:
        //     Órdenes de una farmacia (la del usuario tipo FARMACIA si no se indica); con una
        //     orden, la página de esa orden
        //
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> Index(int? farmacia, int? orden, int? estado)
        {
            // An order number takes priority over every other parameter: the farmacia and estado
            // values are dropped and the browser is redirected, with the number passed as
            // OrderDetail's IdOrderDetail route value.
            if (orden.HasValue)
            {
                return RedirectToAction(nameof(OrderDetail), new { IdOrderDetail = orden });
            }

            // If there is no claim of that type, or no user, this yields null rather than
            // throwing.
            var userIdf = _httpContextAccessor.HttpContext.User?.Claims
                .Where(x => x.Type == "IFARMACIA")
                .FirstOrDefault()?.Value;
            // An explicit farmacia parameter always wins over the claim. A missing or non-numeric
            // claim makes TryParse fail, which leaves farmacia null.
            if (farmacia == null && int.TryParse(userIdf, out int idFarmacia))
            {
                farmacia = idFarmacia;
            }

            // The chosen pharmacy and status are echoed back so the view can keep its filters
            // selected.
            ViewBag.Farmacia = farmacia;
            ViewBag.Estado = estado;
            ViewBag.Estatus = await _deliveryRepository.GetStatusByOrders(null).ConfigureAwait(false);
            // With no pharmacy from either source, the repository is not queried and the view gets
            // an empty list instead of null.
            var orders = farmacia.HasValue
                ? await _deliveryRepository.GetOrderList(farmacia.Value, estado).ConfigureAwait(false)
                : new List<DeliveryOrderCab>();

            return View(orders);
        }

        //
        // Summary:
        //     Una orden: encabezado, productos, historial, adjuntos y cambio de estatus
        //
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> OrderDetail(int IdOrderDetail)
        {
            var order = await _deliveryRepository.GetOrder(IdOrderDetail).ConfigureAwait(false);
            // An unknown id becomes a redirect to Home/Error rather than a view with a null model,
            // so the view can assume order is set.
            if (order == null)
            {
                return RedirectToAction("Error", "Home");
            }

            ViewBag.Details = await _deliveryRepository.GetDetailsByOrder(IdOrderDetail).ConfigureAwait(false);
            ViewBag.Logs = await _deliveryRepository.GetDeliveryOrderLogs(IdOrderDetail).ConfigureAwait(false);

            return View(order);
        }
    }
}
