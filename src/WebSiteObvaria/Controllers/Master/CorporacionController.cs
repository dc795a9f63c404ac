/*
 * Provides create, read, update and delete actions for corporations over the ICorporacion store.
 * Partial views serve the page's fragments, and JSON results answer posted changes. Index renders
 * a page with no model, while the list and single records arrive through partials. New and
 * existing records share the _Corporacion partial, with an empty model for creation. Save, update
 * and delete return the store's result as a 200 body; most actions log a warning and rethrow on
 * failure.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Obvaria.Core.FrameWork.Models;
using Obvaria.Core.FrameWork.Services;
using System;
using System.Threading.Tasks;
using WebSiteObvaria.Base.Controllers;

namespace WebSiteObvaria.Controllers.Master

{
    public class CorporacionController : BaseController
    {
        /// <summary>
        /// Only data source for this controller.
        /// </summary>
        private readonly ICorporacion _corporacionStore;
        private readonly ILogger _logger;
        public CorporacionController(ILogger<CorporacionController> logger, ICorporacion corporacionRepository)
        {
            _logger = logger;
            _corporacionStore = corporacionRepository;
        }

        /// <summary>
        /// Renders the default view without a model; the list is served separately by
        /// OnGetCorporacion.
        /// </summary>
        public IActionResult Index()
        {
            return View();
        }

        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> OnGetCorporacion()
        {
            try
            {
                // Same query as OnSelectCorporaciones, rendered into the _CorporacionResult
                // partial.
                var result = await _corporacionStore.ObtenerCorporaciones().ConfigureAwait(false);
                return PartialView("_CorporacionResult", result);
            }

            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "OnGetCorporacion", ex.Message);
                throw ex;
            }
        }

        /// <summary>
        /// Obtiene la lista de Corporacion
        /// </summary>
        /// <returns>Lista de Corporaciones</returns>
        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> OnSelectCorporaciones()
        {
            // Returns the list as a JSON body to POST callers. With no try/catch, an exception
            // propagates without a log entry.
            var result = await _corporacionStore.ObtenerCorporaciones().ConfigureAwait(false);
            return Ok(result);
        }

        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public IActionResult OnNewCorporacion()
        {
            try
            {
                // A fresh Corporacion gives the _Corporacion partial default field values, so one
                // form serves both creation and editing.
                return PartialView("_Corporacion", new Corporacion());
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "OnNewCorporacion", ex.Message);
                throw ex;
            }
        }

        /// <summary>
        /// Obtiene un Corporacion por Id
        /// </summary>
        /// <returns>Un Corporacion</returns>

        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> OnGetById(long Id)
        {
            // The fetched record fills the same _Corporacion partial that OnNewCorporacion uses
            // for blank entries. There is no try/catch, so a failure is not logged here.
            var result = await _corporacionStore.ObtenerPorId(Id).ConfigureAwait(false);
            return PartialView("_Corporacion", result);
        }
        /// <summary>
        /// Guarda un Corporacion
        /// </summary>
        /// <returns>Resultado de la operacion</returns>

        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> OnSaveCorporacion(Corporacion corporacion)
        {
            try
            {
                // Add's result is returned as a 200 body; failures are logged and rethrown.
                var result = await _corporacionStore.Add(corporacion).ConfigureAwait(false);
                return Ok(result);
            }

            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "OnSaveCorporacion", ex.Message);
                throw ex;
            }
        }

        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> OnUpdateCorporacion(Corporacion corporacion)
        {
            try
            {
                // Update's result is returned as a 200 body.
                var result = await _corporacionStore.Update(corporacion).ConfigureAwait(false);
                return Ok(result);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "OnUpdateCorporacion", ex.Message);
                throw ex;
            }
        }

        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> OnDeleteCorporacion(long Id)
        {
            try
            {
                // Deletes by Id and returns the store's result as a 200 body.
                var result = await _corporacionStore.Delete(Id).ConfigureAwait(false);
                return Ok(result);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "OnDeleteCorporacion", ex.Message);
                throw ex;
            }
        }

    }
}
