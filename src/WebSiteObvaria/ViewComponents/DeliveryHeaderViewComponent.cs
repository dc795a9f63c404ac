/*
 * Renders the delivery header partial for an order. The order id comes from the argument or, when
 * none is given, from the signed-in pharmacy user's claims.
 */
using Helpers;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Obvaria.Core.FrameWork.Services;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace WebSiteObvaria.ViewComponents
{
    public class DeliveryHeaderViewComponent : ViewComponent
    {
        private readonly IDelivery _deliveryRepository;
        private readonly IHttpContextAccessor _httpContextAccessor;
        private readonly SessionHelper _sessionHelper;

        public DeliveryHeaderViewComponent(IDelivery deliveryRepository, IHttpContextAccessor httpContextAccessor, SessionHelper sessionHelper)
        {
            _deliveryRepository = deliveryRepository;
            _httpContextAccessor = httpContextAccessor;
            _sessionHelper = sessionHelper;


        }
        /// <summary>
        /// When IdOrder is null and the user is not in the FARMACIA group, idOrder stays 0 and
        /// GetOrder is called with 0.
        /// </summary>
        public async Task<IViewComponentResult> InvokeAsync(int? IdOrder)
        {
            int idOrder = 0;
            if (IdOrder is null)
            {
                if (_sessionHelper.IsUserFarmacia())
                {
                    // The IFARMACIA claim holds the pharmacy id written at sign-in and is used as
                    // the order id passed to GetOrder. A missing claim throws, and a non-numeric
                    // value makes int.Parse throw; neither is caught here.
                    var idPharmacy = _httpContextAccessor.HttpContext.User?.Claims.Where(x => x.Type == "IFARMACIA").FirstOrDefault()?.Value;
                    if (string.IsNullOrEmpty(idPharmacy))
                    {
                        throw new Exception("User not Pharmacy assigment");
                    }

                    idOrder = int.Parse(idPharmacy);
                }
            }
            else
            {
                idOrder = (int)IdOrder;
            }

            var model = await _deliveryRepository.GetOrder(idOrder).ConfigureAwait(false);

            return View("_DeliveryHeader", model);


        }

    }
}
