/*
 * Serves a pharmacy's shipping options. Index and OnShippingIndex render the page for a pharmacy,
 * and the On* actions answer its calls: partial views for the list and the edit form, or Ok
 * results from the IShipping store for add, update and delete. Every action that takes a pharmacy
 * or record id first passes EsFarmaciaDelUsuario, which reads the signed-in user's claims through
 * IHttpContextAccessor, and answers 403 when that check fails. Actions that change data also read
 * the "user" claim and hand it to the store. Failures are logged as warnings and rethrown, so they
 * surface as the declared 500.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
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
    public class ShippingController : BaseController
    {
        private readonly IShipping _shippingStore;
        private readonly ILogger _logger;
        private readonly IHttpContextAccessor _httpContextAccessor;
        private readonly IPharmacy _pharmacyStore;

        public ShippingController(ILogger<ShippingController> logger, IShipping shippingRepository, IHttpContextAccessor httpContextAccessor, IPharmacy pharmacyRepository)
        {
            _logger = logger;
            _shippingStore = shippingRepository;
            _httpContextAccessor = httpContextAccessor;
            _pharmacyStore = pharmacyRepository;
        }

        public async Task<IActionResult> Index()
        {

            // The IFARMACIA claim holds the user's pharmacy id; when it is absent or not a number,
            // TryParse leaves Idpharmacy at 0, and that 0 is still passed to ObtenerPorId.
            var idpharmacy = _httpContextAccessor.HttpContext.User?.Claims.Where(x =>
            {
                return x.Type == "IFARMACIA";
            }).FirstOrDefault()?.Value;
            int.TryParse(idpharmacy, out int Idpharmacy);

            var pharmacy = await _pharmacyStore.ObtenerPorId(Idpharmacy).ConfigureAwait(false);
            // pharmacy?.Id leaves ViewBag.IdPharmacy null when no pharmacy comes back, so the view
            // gets no id instead of an exception.
            ViewBag.IdPharmacy = pharmacy?.Id;
            return View();

        }

        /// <summary>
        /// Posted with a chosen IdPharmacy, which lets an administrator open another pharmacy's
        /// page; the permission check runs before any lookup.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> OnShippingIndex(int IdPharmacy)
        {
            if (!EsFarmaciaDelUsuario(IdPharmacy))
                return StatusCode(StatusCodes.Status403Forbidden);
            var pharmacy = await _pharmacyStore.ObtenerPorId(IdPharmacy).ConfigureAwait(false);
            // Id is turned into text and parsed back so the view receives an int.
            ViewBag.IdPharmacy = int.Parse(pharmacy.Id.ToString());
            return View("Index");
        }

        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> OnGetShippingAllByPharmacy(long IdPharmacy)
        {
            try
            {
                if (!EsFarmaciaDelUsuario(IdPharmacy))
                    return StatusCode(StatusCodes.Status403Forbidden);
                var shipping_List = await _shippingStore.GetAll(IdPharmacy).ConfigureAwait(false);

                return PartialView("_ShippingList", shipping_List);
            }
            catch (Exception ex)
            {
                // Only the message is logged; the exception is rethrown so the request still
                // fails.
                _logger.LogWarning("Method: {0}, Message: {1}", "OnGetShippingAllByPharmacy", ex.Message);
                throw ex;
            }
        }

        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> OnGetShippingById(long Id)
        {
            try
            {
                var shipping = await _shippingStore.GetById(Id);
                // A missing record answers 403 just as a foreign one does, so the caller cannot
                // tell the two apart.
                if (shipping == null || !EsFarmaciaDelUsuario(shipping.IdPharmacy))
                    return StatusCode(StatusCodes.Status403Forbidden);
                // The record's current type id is passed so its option comes preselected in the
                // form.
                ViewBag.ShippingType = LoadShippingTypes(shipping.ShippingType.IdType);
                return PartialView("_Shipping", shipping);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "OnGetShippingById", ex.Message);
                throw ex;
            }
        }

        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public IActionResult OnNewShipping(long IdPharmacy)
        {
            try
            {
                if (!EsFarmaciaDelUsuario(IdPharmacy))
                    return StatusCode(StatusCodes.Status403Forbidden);
                // A new, unsaved record tied only to the requested pharmacy; passing null makes
                // LoadShippingTypes preselect the first type.
                ShippingPharmacy shipping = new ShippingPharmacy();
                shipping.IdPharmacy = IdPharmacy;
                ViewBag.ShippingType = LoadShippingTypes(null);
                return PartialView("_Shipping", shipping);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "OnNewShipping", ex.Message);
                throw ex;
            }
        }

        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> OnAddShipping(ShippingPharmacy Shipping)
        {
            try
            {
                // The "user" claim names who makes the change for the store; with no such claim
                // the .Value read throws, and the request ends in the catch before the permission
                // check.
                var user = _httpContextAccessor.HttpContext.User?.Claims.Where(x =>
                {
                    return x.Type == "user";
                }).FirstOrDefault().Value;

                if (!EsFarmaciaDelUsuario(Shipping.IdPharmacy))
                    return StatusCode(StatusCodes.Status403Forbidden);
                var result = await _shippingStore.Add(Shipping, user).ConfigureAwait(false);
                return Ok(result);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "OnAddShipping", ex.Message);
                throw ex;
            }
        }

        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> OnUpdateShipping(ShippingPharmacy Shipping)
        {
            try
            {
                var user = _httpContextAccessor.HttpContext.User?.Claims.Where(x =>
                {
                    return x.Type == "user";
                }).FirstOrDefault().Value;

                // Permission is decided from the pharmacy of the record already stored under the
                // posted IdShipping, which is looked up before Update runs.
                var stored = await _shippingStore.GetById(Shipping.IdShipping).ConfigureAwait(false);
                if (stored == null || !EsFarmaciaDelUsuario(stored.IdPharmacy))
                    return StatusCode(StatusCodes.Status403Forbidden);
                var result = await _shippingStore.Update(Shipping, user).ConfigureAwait(false);
                return Ok(result);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "OnUpdateShipping", ex.Message);
                throw ex;
            }
        }

        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> OnDeleteShipping(long Id)
        {
            try
            {
                var user = _httpContextAccessor.HttpContext.User?.Claims.Where(x =>
                {
                    return x.Type == "user";
                }).FirstOrDefault().Value;

                var stored = await _shippingStore.GetById(Id).ConfigureAwait(false);
                // Only a record that exists and belongs to another pharmacy is refused; when
                // GetById finds nothing, Delete is still called with the id.
                if (stored != null && !EsFarmaciaDelUsuario(stored.IdPharmacy))
                    return StatusCode(StatusCodes.Status403Forbidden);
                var result = await _shippingStore.Delete(Id, user).ConfigureAwait(false);
                return Ok(result);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "OnDeleteShipping", ex.Message);
                throw ex;
            }
        }

        #region Methods Private

        // A pharmacy's user works on its own pharmacy's shipping alone; the administrator, who
        // reaches a pharmacy's from the pharmacy list, on any pharmacy's.
        private bool EsFarmaciaDelUsuario(long IdPharmacy)
        {
            var claims = _httpContextAccessor.HttpContext.User?.Claims;
            // Claim values are compared as text with IdPharmacy.ToString(), so a claim of 7
            // matches 7 but 07 does not; the group value must be ADMINISTRADOR exactly, case
            // included.
            return claims.Any(x => x.Type == "group" && x.Value == "ADMINISTRADOR") || claims.Any(x => x.Type == "IFARMACIA" && x.Value == IdPharmacy.ToString());
        }


        /// <summary>
        /// Builds the options for the shipping-type dropdown, valued by IdType and labelled by
        /// Name, and marks one as selected; it never throws, and if a step fails it returns
        /// whatever list it had built.
        /// </summary>
        private List<SelectListItem> LoadShippingTypes(long? IdType)
        {
            List<SelectListItem> List_Items = new List<SelectListItem>();
            try
            {
                // Waits synchronously on the store's async result, since this helper is not async.
                var ShippingType = _shippingStore.GetAllType().Result;
                List_Items.AddRange(new SelectList(ShippingType, "IdType", "Name"));
                if (!IdType.HasValue)
                {
                    // With an empty type list FirstOrDefault gives null and setting Selected
                    // throws; the catch logs it and the empty list is returned.
                    List_Items.FirstOrDefault().Selected = true;
                }
                else
                {
                    // Matches on the item's text value, so type 3 selects the option whose Value
                    // is "3"; if no option matches, the resulting throw is caught and nothing is
                    // selected.
                    List_Items.Where(x => x.Value == IdType.ToString()).FirstOrDefault().Selected = true;
                }
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "LoadStatesViewData", ex.Message);
            }
            return List_Items;
        }
        #endregion
    }
}
