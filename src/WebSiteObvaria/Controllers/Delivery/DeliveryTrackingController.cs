/*
 * Shows a public tracking page for one delivery order, reached through an encoded token in the URL
 * rather than the numeric order id. Index decodes the token with DesencryptId, loads the order,
 * and refuses it once the visibility window has passed or when BAnulado is set. Otherwise it
 * renders the page with the token and formatted times in ViewBag. The page's sections are then
 * filled by the three WizardSection actions, which take the numeric order id and render partial
 * views. Although the class carries Authorize, each action here is marked AllowAnonymous. Errors
 * are logged as warnings and rethrown.
 */
using System;
using System.Globalization;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Obvaria.Core.FrameWork.Services;
using WebSiteObvaria.Base.Controllers;

namespace WebSiteObvaria.Controllers.Delivery
{
    [Authorize]
    public class DeliveryTrackingController : BaseController
    {
        private readonly ILogger _logger;
        private readonly IDelivery _deliveryRepository;
        private readonly IDeliveryTracking _deliveryTrackingRepository;
        private readonly IDeliveryClient _deliveryClientRepository;
        private readonly IProduct _productRepository;
        private readonly IHttpContextAccessor _httpContextAccessor;
        private readonly IPharmacy _pharmacyRepository;
        private readonly IFile _fileRepository;

        public DeliveryTrackingController(ILogger<DeliveryTrackingController> logger,
            IDelivery deliveryRepository,
            IDeliveryTracking deliveryTrackingRepository,
            IDeliveryClient deliveryClientRepository,
            IPharmacy pharmacyRepository,
            IHttpContextAccessor httpContextAccessor,
            IFile fileRepository,
            IProduct productRepository)
        {
            _logger = logger;
            _httpContextAccessor = httpContextAccessor;
            _deliveryRepository = deliveryRepository;
            _deliveryTrackingRepository = deliveryTrackingRepository;
            _deliveryClientRepository = deliveryClientRepository;
            _pharmacyRepository = pharmacyRepository;
            _productRepository = productRepository;
            _fileRepository = fileRepository;
        }

        [AllowAnonymous]
        [Route("DeliveryTracking/{id}")]
        [ProducesResponseType(StatusCodes.Status200OK)]
        [ProducesResponseType(StatusCodes.Status500InternalServerError)]
        public async Task<IActionResult> Index(string id)
        {
            try
            {
                var orderId = DesencryptId(id);
                var deliveryCab = await _deliveryRepository.GetOrder(orderId);

                // The window is counted in whole days, with time of day dropped on both sides. An
                // order dated the 10th stays visible through the 11th; on the 12th, today exceeds
                // deliveryDate and the request is redirected. DateTime.Now uses the server's local
                // clock.
                var orderDeliveryDate = deliveryCab.DFecha.Date;
                var todayDeliveryDate = DateTime.Now.Date;
                var deliveryDate = orderDeliveryDate.AddDays(1);

                if (todayDeliveryDate > deliveryDate)
                {
                    _logger.LogWarning("El tracking para la orden {OrderId} ha superado su tiempo límite de visibilidad.", orderId);
                    return RedirectToAction("Error", "Home");
                }

                // Checked after the date window, with its own log message but the same redirect.
                if (deliveryCab.BAnulado)
                {
                    _logger.LogWarning("El tracking para la orden {OrderId} no se encuentra disponible.", orderId);
                    return RedirectToAction("Error", "Home");
                }

                // The encoded token, not orderId, goes back to the view. Times use the es-VE
                // culture: Date uses the "F" full date/time pattern, and Estimated is a range from
                // DFecha to DFechaEstimada, both in 12-hour "hh:mm tt" form.
                ViewBag.Id                = id;
                ViewBag.Date              = deliveryCab.DFecha.ToString("F", CultureInfo.CreateSpecificCulture("es-VE"));
                ViewBag.Estimated         = deliveryCab.DFecha.ToString("hh:mm tt", CultureInfo.CreateSpecificCulture("es-VE")) + " - " + deliveryCab.DFechaEstimada.ToString("hh:mm tt", CultureInfo.CreateSpecificCulture("es-VE"));

                return View(deliveryCab);
            }
            catch (Exception e)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(Index), e.Message);

                throw e;
            }
        }
        

        [AllowAnonymous]
        [Route("DeliveryTracking/WizardSectionOrderStatus")]
        [ProducesResponseType(StatusCodes.Status200OK)]
        [ProducesResponseType(StatusCodes.Status500InternalServerError)]
        public async Task<IActionResult> WizardSectionOrderStatus(int orderId)
        {
            try
            {
                var deliveryTrackingEstatus = await _deliveryTrackingRepository.GetDeliveryTrackingEstatus(orderId);

                return PartialView("_WizardSectionStatus", deliveryTrackingEstatus);
            }
            catch (Exception e)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(WizardSectionOrderStatus), e.Message);

                throw e;
            }
        }

        [AllowAnonymous]
        [Route("DeliveryTracking/WizardSectionOrderDetail")]
        [ProducesResponseType(StatusCodes.Status200OK)]
        [ProducesResponseType(StatusCodes.Status500InternalServerError)]
        public async Task<IActionResult> WizardSectionOrderDetail(int orderId)
        {
            try
            {
                var deliveryDetails = await _deliveryRepository.GetDetailsByOrder(orderId).ConfigureAwait(false);
                
                return PartialView("_WizardSectionDetail", deliveryDetails);
            }
            catch (Exception e)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(WizardSectionOrderDetail), e.Message);

                throw e;
            }
        }

        [AllowAnonymous]
        [Route("DeliveryTracking/WizardSectionOrderInfo")]
        [ProducesResponseType(StatusCodes.Status200OK)]
        [ProducesResponseType(StatusCodes.Status500InternalServerError)]
        public async Task<IActionResult> WizardSectionOrderInfo(int orderId)
        {
            try
            {
                // The lookups run one after another because the pharmacy and client queries need
                // IFarmacia and VReferencia from the loaded order. The two extra results reach the
                // partial through ViewBag, while the order is the model.
                var deliveryCab     = await _deliveryRepository.GetOrder(orderId);
                var pharmacy        = await _pharmacyRepository.ObtenerPorId(deliveryCab.IFarmacia);
                var deliveryClient  = await _deliveryClientRepository.GetDeliveryClientByReference(deliveryCab.VReferencia);
                
                ViewBag.Pharmacy    = pharmacy;
                ViewBag.Client      = deliveryClient;

                return PartialView("_WizardSectionInfo", deliveryCab);
            }
            catch (Exception e)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(WizardSectionOrderInfo), e.Message);

                throw e;
            }
        }

        /// <summary>
        /// Reverses the token format: URL-safe Base64 is turned back into standard Base64 and
        /// padded, then decoded as UTF-8. Each character is shifted down by one code point, the
        /// first ten characters are dropped, and the rest is parsed as the order id. A malformed
        /// token throws, for example a length with remainder 1, fewer than ten decoded characters,
        /// or a non-numeric tail. Index's catch then logs and rethrows it.
        /// </summary>
        private static int DesencryptId(string cypher)
        {
            cypher = cypher.Replace('-', '+').Replace('_', '/');
            // Base64 needs a length divisible by four. A 6-character token has remainder 2 and
            // gets "==", a 7-character one gets "=", and remainder 0 needs nothing.
            switch (cypher.Length % 4)
            {
                case 2:
                    cypher += "==";
                    break;
                case 3:
                    cypher += "=";
                    break;
            }

            var base64EncodedBytes  = Convert.FromBase64String(cypher);
            var decryptedText       = Encoding.UTF8.GetString(base64EncodedBytes);
            var newText             = "";

            for (var variable = 0; variable < decryptedText.Length; variable++)
            {
                // Each character becomes the one just before it, so a decoded 'B' becomes 'A' and
                // '3' becomes '2'.
                newText += ((char)(decryptedText[variable] - 1)).ToString();
            }

            // Only the text after the tenth character is the id; for a shifted string of twelve
            // characters, the last two are parsed.
            var isoDataStr = newText.Substring(10);

            return Int32.Parse(isoDataStr);
        }
    }
}
