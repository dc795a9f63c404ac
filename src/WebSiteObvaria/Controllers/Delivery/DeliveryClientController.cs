/*
 * Serves the delivery-client maintenance screen: its page, a paged client table, the create-client
 * modal, add, update and lookup endpoints, and a status-change action held behind a compile-time
 * switch. Every action passes straight to the injected IDeliveryClient repository and returns its
 * result as JSON through Ok. Only the table and the status change first check that the session
 * user has a menu entry for delivery clients. Other actions log the exception message as a warning
 * and then rethrow it, so the failure still reaches the caller.
 */
using Helpers;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Obvaria.Core.FrameWork.Models;
using Obvaria.Core.FrameWork.Models.Security;
using Obvaria.Core.FrameWork.Services;
using Obvaria.Core.FrameWork.Services.Security;
using System;
using System.Linq;
using System.Threading.Tasks;
using WebSiteObvaria.Base.Controllers;
using WebSiteObvaria.Controllers.Master;

namespace WebSiteObvaria.Controllers.Delivery
{
    public class DeliveryClientController : BaseController
    {
        private readonly ILogger _logger;
        private readonly IDeliveryClient _deliveryClientRepository;
        private readonly IHttpContextAccessor _httpContextAccessor;
        private readonly IUser _userRepository;
        /// <summary>
        /// Supplies the current user's id, which HasClientMaintenanceAccess uses to look up that
        /// user's menus.
        /// </summary>
        private readonly SessionHelper _sessionHelper;
        // Standalone, easy-to-revert switch for client deactivation from delivery.
        public const bool ClientStatusChangeEnabled = false;

        public DeliveryClientController(ILogger<DeliveryClientController> logger, IDeliveryClient deliveryClientRepository,
            IHttpContextAccessor httpContextAccessor, IUser userRepository, SessionHelper sessionHelper)
        {
            _logger = logger;
            _deliveryClientRepository = deliveryClientRepository;
            _httpContextAccessor = httpContextAccessor;
            _userRepository = userRepository;
            _sessionHelper = sessionHelper;
        }

        /// <summary>
        /// Default page load
        /// </summary>
        [ProducesResponseType(StatusCodes.Status200OK)]
        [ProducesResponseType(StatusCodes.Status500InternalServerError)]
        public async Task<IActionResult> Index()
        {
            try
            {
                // The view reads this flag to decide whether to offer status changes, so it
                // matches what SetDeliveryClientStatus will accept.
                ViewBag.ClientStatusChangeEnabled = ClientStatusChangeEnabled;
                return View();
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(Index), ex.Message);
                throw ex;
            }
        }

        /// <summary>
        /// Grants access when at least one menu returned for the session user, for the
        /// "deliveryclient" key, has an Action containing "deliveryclient". The match ignores case
        /// because Action is lowered first, so "DeliveryClient/Index" passes and an empty menu list
        /// fails.
        /// </summary>
        private async Task<bool> HasClientMaintenanceAccess()
        {
            var menus = await _userRepository.GetMenu(_sessionHelper.GetUserId(), "deliveryclient").ConfigureAwait(false);
            return menus.Any(x => x.Action.ToLower().Contains("deliveryclient"));
        }

        [HttpPost]
        [ProducesResponseType(StatusCodes.Status200OK)]
        [ProducesResponseType(StatusCodes.Status500InternalServerError)]
        public async Task<IActionResult> DataTableClients(int draw, int start, int length, string search, string status)
        {
            try
            {
                // A user without the menu gets a bare 403 here, while SetDeliveryClientStatus
                // answers the same case with a 200 error message.
                if (!await HasClientMaintenanceAccess())
                    return StatusCode(StatusCodes.Status403Forbidden);

                status = "1";
                bool? activeOnly = status == "1" ? true : (status == "0" ? false : (bool?)null);
                // Paging bounds are enforced before the query. A negative start becomes 0. A
                // length of 0 or less becomes 25, and anything above 100 is capped, so 500 gives
                // 100 and 50 stays 50.
                var clients = await _deliveryClientRepository.GetDeliveryClientsPaged(
                    search,
                    activeOnly,
                    Math.Max(start, 0),
                    length > 0 ? Math.Min(length, 100) : 25).ConfigureAwait(false);
                // The total count comes from the first row's ITotal, so each row of a page carries
                // the full match count, and an empty page reports 0. The same value fills both
                // recordsTotal and recordsFiltered, together with the echoed draw, in the shape a
                // DataTables-style grid expects.
                var total = clients.Count > 0 ? clients[0].ITotal : 0;

                return Ok(new
                {
                    draw,
                    recordsTotal = total,
                    recordsFiltered = total,
                    data = clients
                });
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(DataTableClients), ex.Message);
                throw ex;
            }
        }

        [HttpPost]
        [ProducesResponseType(StatusCodes.Status200OK)]
        [ProducesResponseType(StatusCodes.Status500InternalServerError)]
        public async Task<IActionResult> SetDeliveryClientStatus(string reference, bool active)
        {
            try
            {
                // ClientStatusChangeEnabled is a constant false, so every call returns here. The
                // access check and the SetStatus call below only run once that constant is set to
                // true.
                if (!ClientStatusChangeEnabled)
                {
                    return Ok(new MessageResult { Success = false, Response = "La desactivacion de clientes no esta disponible por el momento.", Type = "error" });
                }

                if (!await HasClientMaintenanceAccess())
                {
                    // Refusals come back as HTTP 200 with Success false and Type "error", so
                    // callers must read the body rather than the status code.
                    return Ok(new MessageResult { Success = false, Response = "No tiene permiso para cambiar el estado del cliente.", Type = "error" });
                }

                // Whatever MessageResult-style value the repository returns is passed to the
                // client unchanged.
                var result = await _deliveryClientRepository.SetStatus(reference, active).ConfigureAwait(false);
                return Ok(result);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(SetDeliveryClientStatus), ex.Message);
                throw ex;
            }
        }

        [HttpPost]
        [ProducesResponseType(StatusCodes.Status200OK)]
        [ProducesResponseType(StatusCodes.Status500InternalServerError)]
        public async Task<IActionResult> CrearCliente(int? stateId, int? cityId, int? clientTypeId = null)
        {
            try
            {
                // These values prefill the create-client modal. A missing clientTypeId is sent as
                // 0, the same value that AddDeliveryClient rejects as "no type selected".
                ViewBag.StateId = stateId;
                ViewBag.CityId = cityId;
                ViewBag.ClientTypeId = clientTypeId ?? 0;

                return PartialView("_FichaCrearClienteModal");
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(CrearCliente), ex.Message);
                throw ex;
            }
        }

        [HttpPost]
        [ProducesResponseType(StatusCodes.Status200OK)]
        [ProducesResponseType(StatusCodes.Status500InternalServerError)]
        public async Task<IActionResult> AddDeliveryClient(DeliveryClient client, int? cityId)
        {
            try
            {
                // A null model or a client type of 0 or below is rejected before the repository
                // call. The message asks the user to choose a client type and is returned with
                // HTTP 200 and Success false.
                if (client == null || client.IClienteTipo <= 0)
                {
                    return Ok(new MessageResult { Success = false, Response = "Debe seleccionar el tipo de cliente." });
                }

                // cityId travels beside the bound model rather than inside it, and the repository
                // receives it unchanged, null included.
                var result = await _deliveryClientRepository.Add(client, cityId).ConfigureAwait(false);
                return Ok(result);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(AddDeliveryClient), ex.Message);
                throw ex;
            }
        }

        [HttpPost]
        [ProducesResponseType(StatusCodes.Status200OK)]
        [ProducesResponseType(StatusCodes.Status500InternalServerError)]
        public async Task<IActionResult> UpdateDeliveryClient(DeliveryClient client, int? cityId)
        {
            try
            {
                // Update applies the same client-type check as add, so both forms need a positive
                // IClienteTipo.
                if (client == null || client.IClienteTipo <= 0)
                {
                    return Ok(new MessageResult { Success = false, Response = "Debe seleccionar el tipo de cliente." });
                }

                var result = await _deliveryClientRepository.Update(client, cityId).ConfigureAwait(false);
                return Ok(result);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(UpdateDeliveryClient), ex.Message);
                throw ex;
            }
        }

        [HttpPost]
        [ProducesResponseType(StatusCodes.Status200OK)]
        [ProducesResponseType(StatusCodes.Status500InternalServerError)]
        public async Task<IActionResult> GetDeliveryClientById(long id)
        {
            try
            {
                // The repository result is returned as is, so a missing id yields whatever the
                // repository gives back for it.
                var response = await _deliveryClientRepository.GetDeliveryClientById(id).ConfigureAwait(false);
                return Ok(response);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(GetDeliveryClientById), ex.Message);
                throw ex;
            }
        }

        [HttpPost]
        [ProducesResponseType(StatusCodes.Status200OK)]
        [ProducesResponseType(StatusCodes.Status500InternalServerError)]
        public async Task<IActionResult> GetDeliveryClientByReference(string reference)
        {
            try
            {
                // Looks the client up by its reference string. This is the same key that
                // SetDeliveryClientStatus uses.
                var response = await _deliveryClientRepository.GetDeliveryClientByReference(reference).ConfigureAwait(false);
                return Ok(response);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(GetDeliveryClientByReference), ex.Message);
                throw ex;
            }
        }

        [HttpPost]
        [ProducesResponseType(StatusCodes.Status200OK)]
        [ProducesResponseType(StatusCodes.Status500InternalServerError)]
        public async Task<IActionResult> GetAliadoComercialByCode(string code)
        {
            try
            {
                // Resolves an aliado comercial by its code for the client form and returns the
                // repository result directly.
                var response = await _deliveryClientRepository.GetAliadoComercialByCode(code).ConfigureAwait(false);
                return Ok(response);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(GetAliadoComercialByCode), ex.Message);
                throw ex;
            }
        }

        [HttpGet]
        [ProducesResponseType(StatusCodes.Status200OK)]
        [ProducesResponseType(StatusCodes.Status500InternalServerError)]
        public async Task<IActionResult> GetDeliveryClientType()
        {
            try
            {
                var response = await _deliveryClientRepository.GetDeliveryClientTypes().ConfigureAwait(false);
                return Ok(response);
            }
            catch (Exception ex)
            {
                // The log entry is labelled "GetClientType" rather than this action's name, so a
                // log search must use that text.
                _logger.LogWarning("Method: {0}, Message: {1}", "GetClientType", ex.Message);
                throw ex;
            }
        }

        [HttpGet]
        [ProducesResponseType(StatusCodes.Status200OK)]
        [ProducesResponseType(StatusCodes.Status500InternalServerError)]
        public async Task<IActionResult> GetPhoneAreaCodes()
        {
            // Unlike the other actions there is no try/catch here, so a repository exception
            // propagates without the warning log.
            var response = await _deliveryClientRepository.GetPhoneAreaCodes().ConfigureAwait(false);
            return Ok(response);
        }
    }
}
