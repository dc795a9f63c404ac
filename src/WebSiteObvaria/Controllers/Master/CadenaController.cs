/*
 * Serves the screens for keeping chain (Cadena) records: a page shell, partial views that list,
 * create and edit them, and POST endpoints that return the store's results as JSON for add, update
 * and delete. Every data call goes through the injected ICadena store. The create and edit forms
 * also read all corporations from ICorporacion to fill a dropdown passed through
 * ViewBag.Corporacion. Write actions only pass the bound Cadena or Id on and return whatever the
 * store answers, while failures are logged as warnings with the action name and then rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Logging;
using Obvaria.Core.FrameWork.Services;
using WebSiteObvaria.Base.Controllers;

namespace WebSiteObvaria.Controllers.Master
{
    public class CadenaController : BaseController
    {
        private readonly ICadena _cadenaStore;
        private readonly ILogger _logger;
        private readonly ICorporacion _corporacionStore;

        public CadenaController(ILogger<CadenaController> logger
            , ICadena  cadenaRepository
            ,ICorporacion corporacionRepository)
        {
            _logger = logger;
            _cadenaStore = cadenaRepository;
            _corporacionStore = corporacionRepository;
        }

        public IActionResult Index()
        {
            return View();
        }
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> OnGetCadena()
        {
            try
            {
                // Same query as OnSelectCadenas, but here the list is rendered into the
                // _CadenaResult partial instead of being serialized.
                var response = await this._cadenaStore.ObtenerCadenas().ConfigureAwait(false);

                return PartialView("_CadenaResult", response);
            }
            catch (Exception ex)
            {
                // Only the message is logged, not the exception object, so this log entry carries
                // no stack trace. The throw then hands the failure on to the request pipeline.
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(OnGetCadena), ex.Message);
                throw ex;
            }
        }
        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> OnSelectCadenas()
        {
                // Returns the same list as OnGetCadena as JSON, with no try/catch, so errors here
                // are not logged by this controller.
                var response = await this._cadenaStore.ObtenerCadenas().ConfigureAwait(false);

                return Ok(response);
        }
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> OnNewCadena()
        {
            try
            {
                List<SelectListItem> selectItems = new List<SelectListItem>();
                var lstcorporacion = await this._corporacionStore.ObtenerCorporaciones().ConfigureAwait(false);

                // A placeholder entry with Value "0" is added first and preselected, so a new
                // chain's form starts with no corporation picked.
                selectItems.Add(new SelectListItem { Text = "Seleccionar...", Value = "0" });
                selectItems.FirstOrDefault().Selected = true;

                if (lstcorporacion.Count > 0)
                {
                    // SelectList reads each corporation's Id into Value and Name into Text, so a
                    // corporation with Id 3 becomes an option with Value "3".
                    selectItems.AddRange(new SelectList(lstcorporacion, "Id", "Name"));
                }

                ViewBag.Corporacion = selectItems;

                // An empty model makes the shared _Cadena form render blank; OnGetById reuses the
                // same partial with a loaded record.
                var cadena = new Obvaria.Core.FrameWork.Models.Cadena();
                return PartialView("_Cadena", cadena);
            }
            catch (Exception e)
            {

                _logger.LogWarning("Method: {0}, Message: {1}", nameof(OnNewCadena), e.Message);
                throw e;
            }
        }
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> OnGetById(Int64 Id)
        {
            var response = await _cadenaStore.ObtenerPorId(Id).ConfigureAwait(false);


            // Unlike OnNewCadena, no placeholder is added, so this list holds only corporations.
            List<SelectListItem> selectItems = new List<SelectListItem>();
            var lstcorporacion = await this._corporacionStore.ObtenerCorporaciones().ConfigureAwait(false);

            if (lstcorporacion.Count > 0)
            {
                selectItems.AddRange(new SelectList(lstcorporacion, "Id", "Name"));
                // Preselects the option whose Value string equals the chain's corporation Id, so
                // Corporacion.Id 3 selects Value "3". When the chain has no Corporacion, the
                // comparison is against null and nothing is selected.
                selectItems.Where(x => x.Value == response.Corporacion?.Id.ToString()).FirstOrDefault()?.Selected = true;
            }

            ViewBag.Corporacion = selectItems;
            return PartialView("_Cadena", response);
        }
        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> OnSaveCadena(Obvaria.Core.FrameWork.Models.Cadena cadena)
        {
            try
            {
                // The bound model goes to the store as it is, because this action makes no
                // ModelState check.
                var response = await this._cadenaStore.Add(cadena).ConfigureAwait(false);

                return Ok(response);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(OnSaveCadena), ex.Message);
                throw ex;
            }
        }
        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> OnUpdateCadena(Obvaria.Core.FrameWork.Models.Cadena cadena)
        {
            try
            {
                var response = await this._cadenaStore.Update(cadena).ConfigureAwait(false);

                return Ok(response);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(OnUpdateCadena), ex.Message);
                throw ex;
            }
        }

        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> OnDeleteCadena(Int64 Id)
        {
            try
            {
                var response = await this._cadenaStore.Delete(Id).ConfigureAwait(false);

                return Ok(response);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(OnDeleteCadena), ex.Message);
                throw ex;
            }
        }

    }
}
