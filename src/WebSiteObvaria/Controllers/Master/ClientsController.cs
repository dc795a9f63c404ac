/*
 * Serves a pharmacy's client list and single-client views by reading the IFARMACIA claim of the
 * current user and passing data from the IUserClient store to MVC views and partials. Index
 * requires a non-zero pharmacy claim. The posted OnClientsIndex uses the claim only when it holds
 * one, and otherwise keeps the id the form sent. Every action logs a warning with the exception
 * message and rethrows, so failures still reach the framework's error handling after being
 * recorded.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Obvaria.Core.FrameWork.Models;
using Obvaria.Core.FrameWork.Services;
using System;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using WebSiteObvaria.Base.Controllers;

namespace WebSiteObvaria.Controllers.Master
{
    public class ClientsController : BaseController
    {
        private readonly ILogger _logger;
        /// <summary>
        /// Store behind every client read and write in this controller.
        /// </summary>
        private readonly IUserClient _clientStore;
        private readonly IFavorite _favoriteStore;
        /// <summary>
        /// Gives access to the current request's user, whose claims decide which pharmacy is
        /// listed.
        /// </summary>
        private readonly IHttpContextAccessor _httpContextAccessor;

        public ClientsController(ILogger<ClientsController> logger, IUserClient clientStore, IFavorite favoriteStore,
            IHttpContextAccessor httpContextAccessor)
        {
            _logger = logger;
            _clientStore = clientStore;
            _favoriteStore = favoriteStore;
            _httpContextAccessor = httpContextAccessor;
        }

        public async Task<IActionResult> Index()
        {
            try
            {
                var user = _httpContextAccessor.HttpContext.User;
                // Takes the first IFARMACIA claim value, or null when the user has none or,
                // through the null-conditional, when User itself is null.
                var authenticationIdPharmacy = user?.Claims.Where(x => x.Type == "IFARMACIA")
                        .Select(c => c.Value).FirstOrDefault();

                int _idPharmacy;

                // An empty, missing or "0" claim counts as no pharmacy. A claim of "12" yields 12.
                // int.Parse throws for non-numeric text or values beyond the int range, and that
                // exception is logged and rethrown below.
                if (!string.IsNullOrEmpty(authenticationIdPharmacy) && authenticationIdPharmacy != "0")
                    _idPharmacy = int.Parse(authenticationIdPharmacy);
                else
                    throw new Exception("User not Pharmacy assigment");

                var clientList = await _clientStore.GetAllByPharmacy(_idPharmacy);
                // The count and the pharmacy id travel to the view in ViewBag beside the model
                // list.
                ViewBag.TotalClients = clientList.Count;
                ViewBag.IdPharmacy = _idPharmacy;

                return View(clientList);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "Index", ex.Message);
                throw ex;
            }
        }

        [HttpPost]
        public async Task<IActionResult> OnClientsIndex(int IdPharmacy)
        {
            try
            {
                var user = _httpContextAccessor.HttpContext.User;
                var authenticationIdPharmacy = user?.Claims.Where(x => x.Type == "IFARMACIA")
                        .Select(c => c.Value).FirstOrDefault();

                // Unlike Index, a missing or "0" claim does not throw here: the posted IdPharmacy
                // is kept. A claim such as "7" replaces whatever id the form posted.
                if (!string.IsNullOrEmpty(authenticationIdPharmacy) && authenticationIdPharmacy != "0")
                    IdPharmacy = int.Parse(authenticationIdPharmacy);

                var clientList = await _clientStore.GetAllByPharmacy(IdPharmacy);

                ViewBag.TotalClients = clientList.Count;
                ViewBag.IdPharmacy = IdPharmacy;

                // Renders the Index view by name, so both list actions produce the same page.
                return View("Index", clientList);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "Index", ex.Message);
                throw ex;
            }

        }

        public async Task<IActionResult> OnGetById(long Id)
        {
            try
            {
                var client = await _clientStore.GetById(Id);
                return PartialView("_Client", client);

            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "OnGetById", ex.Message);
                throw ex;
            }
        }

        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> OnGetClients()
        {
            try
            {
                // Loads every client through GetAll, with no pharmacy filter, into the
                // _ClientsList partial.
                var clientList = await _clientStore.GetAll();
                return PartialView("_ClientsList", clientList);

            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "OnGetClients", ex.Message);
                throw ex;
            }
        }

        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> UpdateClient(UserClient Client)
        {
            try
            {
                // Whatever Update returns is sent back as a 200 body.
                var result = await _clientStore.Update(Client).ConfigureAwait(false);
                return Ok(result);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "UpdateTemplateMail", ex.Message);
                throw ex;
            }
        }

        [HttpPost]
        public async Task<IActionResult> ClientDetail(long Id)
        {
            try
            {
                // Unlike OnGetById, the same lookup renders a full view, and only for POST
                // requests.
                var client = await _clientStore.GetById(Id);
                return View(client);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "ClientDetail", ex.Message);
                throw ex;
            }
        }
    }
}
