/*
 * Serves the zone master pages through MVC. Index renders the full view with every zone the
 * repository returns, ObtenerZonas re-renders only the _ZoneList partial, and AddZoneModal and
 * GetById supply the add and edit modal partials. AddZone, EditZone and DeleteZone accept POSTs,
 * pass the zone or id to the repository, and return its MessageResult as the response body. Each
 * action logs the exception message as a warning and rethrows, so the framework's error handling
 * produces the response.
 */
using Obvaria.Core.FrameWork.Models;
using Obvaria.Core.FrameWork.Services;
using WebSiteObvaria.Base.Controllers;
using Microsoft.Extensions.Logging;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace WebSiteObvaria.Controllers.Master
{
    public class ZoneController : BaseController
    {
        private readonly IPharmacy _pharmacyStore;
        private readonly ILogger _logger;
        private readonly IHttpContextAccessor _httpContextAccessor;
        /// <summary>
        /// Every action reaches zone data only through this repository, which is set once in the
        /// constructor.
        /// </summary>
        private readonly IZona _zonaRepository;

        /// <summary>
        /// Dependency injection supplies these services, and the typed logger is kept behind the
        /// non-generic ILogger interface.
        /// </summary>
        public ZoneController(ILogger<ZoneController> logger,
                             IHttpContextAccessor httpContextAccessor,
                             IZona zonaRepository
                             )
        {
            _logger = logger;
            _zonaRepository = zonaRepository;
            _httpContextAccessor = httpContextAccessor;
        }

        public async Task<IActionResult> Index()
        {
            try
            {
                // ASP.NET Core has no synchronization context, so ConfigureAwait(false) does not
                // stop the view from rendering after the await.
                List<Zone> zones = await _zonaRepository.ObtenerZonas().ConfigureAwait(false);
                return View(zones);
            }
            catch (Exception e)
            {
                // Only e.Message goes into the log entry, not the exception object itself.
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(Index), e.Message);
                throw e;
            }
        }

        [ProducesResponseType(StatusCodes.Status200OK)]
        [ProducesResponseType(StatusCodes.Status500InternalServerError)]
        public async Task<IActionResult> ObtenerZonas()
        {
            try
            {
                List<Zone> zones = await _zonaRepository.ObtenerZonas().ConfigureAwait(false);
                // Returning just the list partial lets a page refresh its zone table after an add,
                // edit or delete without reloading Index.
                return PartialView("_ZoneList", zones);
            }
            catch (Exception e)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(ObtenerZonas), e.Message);
                throw e;
            }
        }

        [ProducesResponseType(StatusCodes.Status200OK)]
        [ProducesResponseType(StatusCodes.Status500InternalServerError)]
        public async Task<IActionResult> AddZoneModal()
        {
            try
            {
                // No model is passed, so the modal renders with an empty form.
                return PartialView("_AddZoneModal");
            }
            catch (Exception e)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(AddZoneModal), e.Message);
                throw e;
            }
        }

        [ProducesResponseType(StatusCodes.Status200OK)]
        [ProducesResponseType(StatusCodes.Status500InternalServerError)]
        public async Task<IActionResult> GetById(long Id)
        {
            try
            {
                // Id is model-bound from the request, and whatever ObtenerPorId returns goes
                // straight into the edit partial.
                Zone zone = await _zonaRepository.ObtenerPorId(Id).ConfigureAwait(false);
                return PartialView("_EditZoneModal", zone);
            }
            catch (Exception e)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(ObtenerZonas), e.Message);
                throw e;
            }
        }

        [HttpPost]
        [ProducesResponseType(StatusCodes.Status200OK)]
        [ProducesResponseType(StatusCodes.Status500InternalServerError)]
        public async Task<IActionResult> AddZone(Zone zone)
        {
            try
            {
                // The zone is model-bound from the posted form, and ModelState is not checked here
                // before it is handed to the repository.
                MessageResult result = await _zonaRepository.Add(zone).ConfigureAwait(false);
                // Ok sends a 200 with the result whatever it contains, so any outcome the
                // repository reports travels inside the body rather than in the status code.
                return Ok(result);
            }
            catch (Exception e)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(AddZone), e.Message);
                throw e;
            }
        }

        [HttpPost]
        [ProducesResponseType(StatusCodes.Status200OK)]
        [ProducesResponseType(StatusCodes.Status500InternalServerError)]
        public async Task<IActionResult> EditZone(Zone zone)
        {
            try
            {
                // Update receives the posted zone as bound, including whatever identifier it
                // carries.
                MessageResult result = await _zonaRepository.Update(zone).ConfigureAwait(false);
                return Ok(result);
            }
            catch (Exception e)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(EditZone), e.Message);
                throw e;
            }
        }

        [HttpPost]
        [ProducesResponseType(StatusCodes.Status200OK)]
        [ProducesResponseType(StatusCodes.Status500InternalServerError)]
        public async Task<IActionResult> DeleteZone(long Id)
        {
            try
            {
                // Only the id is sent to the repository, and its result is returned unchanged.
                MessageResult result = await _zonaRepository.Delete(Id).ConfigureAwait(false);
                return Ok(result);
            }
            catch (Exception e)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(DeleteZone), e.Message);
                throw e;
            }
        }
    }
}
