/*
 * Manages parameter records through the IParameters store. The full list goes either into a view
 * or into the _Parameters partial, and single-record reads, the dollar rate and each change return
 * the store's result directly as a 200 body. No action reads user claims or catches exceptions, so
 * store failures propagate to the framework without a log entry.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Obvaria.Core.FrameWork.Models;
using Obvaria.Core.FrameWork.Services;
using System.Threading.Tasks;
using WebSiteObvaria.Base.Controllers;

namespace WebSiteObvaria.Controllers.Master
{
    public class ParameterController : BaseController
    {
        private readonly ILogger _logger;

        /// <summary>
        /// Store behind every action in this controller.
        /// </summary>
        private readonly IParameters _parametersStore;
        private readonly IHttpContextAccessor _httpContextAccessor;
        private readonly int _defaultRows;
        public ParameterController(IConfiguration configuration, ILogger<ParameterController> logger,
            IParameters parametersStore, IHttpContextAccessor httpContextAccessor)
        {
            _logger = logger;

            _parametersStore = parametersStore;
            _httpContextAccessor = httpContextAccessor;

            // GetValue<int> yields 0 when SetDefaultRowsPage is absent and throws when the value
            // cannot convert to int.
            _defaultRows = configuration.GetValue<int>("SetDefaultRowsPage");
        }

        public async Task<IActionResult> Index()
        {

            // Same GetAll call as OnGetParameters, rendered as the full page instead of a partial.
            var result = await _parametersStore.GetAll().ConfigureAwait(false);
            return View(result);
        }


        public async Task<IActionResult> OnGetParameters()
        {
            var result = await _parametersStore.GetAll().ConfigureAwait(false);
            // Re-renders only the _Parameters partial from a fresh GetAll.
            return PartialView("_Parameters", result);
        }

        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> Add(Parameter parameter)
        {
            var result = await _parametersStore.Add(parameter).ConfigureAwait(false);
            return Ok(result);
        }

        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> Update(Parameter parameter)
        {
            var result = await _parametersStore.Update(parameter).ConfigureAwait(false);
            return Ok(result);
        }

        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> GetById(long Id)
        {
            // Returns the record as a JSON body rather than a view.
            var result = await _parametersStore.GetById(Id).ConfigureAwait(false);
            return Ok(result);
        }

        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> GetDollarRate()
        {
            // Sends whatever GetDollarRate returns as a 200 body.
            var result = await _parametersStore.GetDollarRate().ConfigureAwait(false);
            return Ok(result);
        }


        /// <summary>
        /// Delete parameter
        /// </summary>

        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> Delete(long Id)
        {
            // Deletes by Id and returns the store's result as a 200 body.
            var result = await _parametersStore.Delete(Id).ConfigureAwait(false);
            return Ok(result);
        }
    }


}
