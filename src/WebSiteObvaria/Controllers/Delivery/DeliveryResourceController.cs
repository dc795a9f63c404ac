/*
 * Serves one MVC page and a set of POST endpoints for maintaining delivery resources: categories,
 * the messages listed by a category id, and the images listed by a message id. Index picks a
 * user-type label from the caller's group claim and renders the full view. The data endpoints pass
 * their bound parameters unchanged to the injected IDeliveryResource and return its result with
 * status 200. The DataTable and Modal endpoints return partial views for the page to insert. Every
 * action logs the exception message as a warning and rethrows it.
 */
using Microsoft.AspNetCore.Mvc;
using Obvaria.Core.FrameWork.Models;
using Obvaria.Core.FrameWork.Services;
using System.Linq;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using System;
using System.Threading.Tasks;
using WebSiteObvaria.Base.Controllers;
using WebSiteObvaria.Controllers.Master;

namespace WebSiteObvaria.Controllers.Delivery
{
    public class DeliveryResourceController : BaseController
    {
        private readonly ILogger _logger;
        private readonly IDeliveryResource _deliveryResourceRepository;
        /// <summary>
        /// Used only by Index, to read the current user's claims; HttpContext must be non-null when
        /// Index runs, or reading User throws.
        /// </summary>
        private readonly IHttpContextAccessor _httpContextAccessor;
        public DeliveryResourceController(ILogger<DeliveryResourceController> logger
                                        , IDeliveryResource deliveryResourceRepository
                                        , IHttpContextAccessor httpContextAccessor)
        {
            _logger = logger;
            _deliveryResourceRepository = deliveryResourceRepository;
            _httpContextAccessor = httpContextAccessor;
        }

        /// <summary>
        /// Builds the model for the full page from the caller's group claim alone; no repository
        /// call is made here.
        /// </summary>
        public async Task<IActionResult> Index(string id)
        {
            try
            {
                var result = new ReporteTipoUser();

                // Takes the value of the first claim of type "group". If User is null or has no
                // such claim, the null-conditional chain leaves groupValue null. When a user has
                // several group claims, only the first in claim order counts.
                var groupValue = _httpContextAccessor.HttpContext.User?.Claims
                                                            .Where(x => x.Type == "group")
                                                            .FirstOrDefault()?.Value;
                // Matching is exact and case-sensitive: a claim value of "CADENA" yields "CADENA",
                // but "Cadena" or "farmacia" falls to the default branch.
                switch (groupValue)
                {
                    case "FARMACIA":
                        result.tipoUser = "FARMACIA";
                        break;
                    case "CADENA":
                        result.tipoUser = "CADENA";
                        break;
                    case "CORPORACION":
                        result.tipoUser = "CORPORACION";
                        break;

                    // Any other value, including a missing claim (null), becomes "ADMINISTRADOR",
                    // so a user with no group claim gets the administrator label.
                    default:
                        result.tipoUser = "ADMINISTRADOR";
                        break;
                }
                return View(result);
            }
            catch (Exception ex)
            {
                // Only the exception message is logged, at warning level, with the method name as
                // the first template argument. The exception is then rethrown, so the request
                // fails instead of returning a view. Every action below ends with the same
                // pattern.
                _logger.LogWarning("Method: {0}, Message: {1}", "Index", ex.Message);
                throw ex;
            }
        }

        #region Category
        /// <summary>
        /// The posted category is bound from form fields or query values, since there is no
        /// FromBody attribute. It goes to AddCategory as bound, and the repository's return value
        /// is sent back with status 200.
        /// </summary>
        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> AddCategory(DeliveryResourceCategory categoria)
        {
            try
            {
                // ConfigureAwait(false) resumes without the captured context; after this await the
                // action only wraps the result in Ok.
                var lista = await _deliveryResourceRepository.AddCategory(categoria).ConfigureAwait(false);
                return Ok(lista);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "AddCategory", ex.Message);
                throw ex;
            }
        }
        /// <summary>
        /// Looks up a category by id and description together. A request without iCategoria binds 0
        /// and one without vDescripcion binds null, and both values reach the repository as given.
        /// </summary>
        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> GetCategory(int iCategoria, string vDescripcion)
        {
            try
            {
                var lista = await _deliveryResourceRepository.GetResourceCategory(iCategoria, vDescripcion).ConfigureAwait(false);
                return Ok(lista);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetCategory", ex.Message);
                throw ex;
            }
        }

        /// <summary>
        /// DataTableCategory calls the same repository method with null. A request to this action
        /// without vDescripcion therefore reaches the repository with the same argument, but gets
        /// the data instead of the rendered table.
        /// </summary>
        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> GetCategories(string vDescripcion)
        {
            try
            {
                var lista = await _deliveryResourceRepository.GetResourceCategories(vDescripcion).ConfigureAwait(false);
                return Ok(lista);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetCategories", ex.Message);
                throw ex;
            }
        }

        /// <summary>
        /// The whole edited category comes from the posted fields; any field the client omits
        /// arrives at EditCategory at its default value.
        /// </summary>
        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> EditCategory(DeliveryResourceCategory categoria)
        {
            try
            {
                var lista = await _deliveryResourceRepository.EditCategory(categoria).ConfigureAwait(false);
                return Ok(lista);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "EditCategory", ex.Message);
                throw ex;
            }
        }

        /// <summary>
        /// Deletes by id only; a request without iCategoria binds 0, which is still sent to
        /// DeleteCategory.
        /// </summary>
        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> DeleteCategory(int iCategoria)
        {
            try
            {
                var lista = await _deliveryResourceRepository.DeleteCategory(iCategoria).ConfigureAwait(false);
                return Ok(lista);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "DeleteCategory", ex.Message);
                throw ex;
            }
        }

        #endregion

        #region Message
        /// <summary>
        /// Adds a message: the posted DeliveryResourceMessage is bound from form fields and passed
        /// to AddMessage unchanged.
        /// </summary>
        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> AddMessageCategory(DeliveryResourceMessage mensaje)
        {
            try
            {
                var lista = await _deliveryResourceRepository.AddMessage(mensaje).ConfigureAwait(false);
                return Ok(lista);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "AddMessageCategory", ex.Message);
                throw ex;
            }
        }

        /// <summary>
        /// Returns one message by its id; the key here is iMensaje, not a category id.
        /// </summary>
        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> GetMessageCategory(int iMensaje)
        {
            try
            {
                var lista = await _deliveryResourceRepository.GetResourceMessage(iMensaje).ConfigureAwait(false);
                return Ok(lista);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetMessageCategory", ex.Message);
                throw ex;
            }
        }

        /// <summary>
        /// Lists messages by category id, the same call DataTableMessage makes. For one iCategoria
        /// both return the same set, this one as data and that one rendered into a partial.
        /// </summary>
        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> GetMessagesCategory(int iCategoria)
        {
            try
            {
                var lista = await _deliveryResourceRepository.GetResourceMessages(iCategoria).ConfigureAwait(false);
                return Ok(lista);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetMessagesCategory", ex.Message);
                throw ex;
            }
        }

        /// <summary>
        /// As with EditCategory, fields missing from the post reach EditMessage at their default
        /// values.
        /// </summary>
        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> EditMessageCategory(DeliveryResourceMessage mensaje)
        {
            try
            {
                var lista = await _deliveryResourceRepository.EditMessage(mensaje).ConfigureAwait(false);
                return Ok(lista);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "EditMessageCategory", ex.Message);
                throw ex;
            }
        }

        /// <summary>
        /// Deletes by message id; a missing iMensaje binds 0 and is still forwarded.
        /// </summary>
        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> DeleteMessageCategory(int iMensaje)
        {
            try
            {
                var lista = await _deliveryResourceRepository.DeleteMessage(iMensaje).ConfigureAwait(false);
                return Ok(lista);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "DeleteMessageCategory", ex.Message);
                throw ex;
            }
        }


        #endregion

        #region Image
        /// <summary>
        /// Fetches one image by its id and returns whatever GetResourceImage produces.
        /// </summary>
        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> GetImage(int iImagen)
        {
            try
            {
                var lista = await _deliveryResourceRepository.GetResourceImage(iImagen).ConfigureAwait(false);
                return Ok(lista);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetImage", ex.Message);
                throw ex;
            }
        }

        /// <summary>
        /// Although the action name mentions a category, the posted key is iMensaje, and it goes to
        /// GetResourceImages to list the images for that message.
        /// </summary>
        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> GetImagesCategory(int iMensaje)
        {
            try
            {
                var lista = await _deliveryResourceRepository.GetResourceImages(iMensaje).ConfigureAwait(false);
                return Ok(lista);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetImagesCategory", ex.Message);
                throw ex;
            }
        }
        #endregion

        #region  DataTablesSoporte
        /// <summary>
        /// Renders the category table partial over the list the repository returns for a null
        /// description.
        /// </summary>
        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> DataTableCategory()
        {
            try
            {
                var lista = await _deliveryResourceRepository.GetResourceCategories(null).ConfigureAwait(false);
                return PartialView("_CategoryDataTable", lista);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "DataTableCategory", ex.Message);
                throw ex;
            }
        }

        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> DataTableMessage(int iCategoria)
        {
            try
            {
                var lista = await _deliveryResourceRepository.GetResourceMessages(iCategoria).ConfigureAwait(false);
                // The partial takes the list as its model, so the view and GetResourceMessages
                // must agree on its type.
                return PartialView("_MessageCategoryDataTable", lista);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "DataTableMessage", ex.Message);
                throw ex;
            }
        }



        #endregion



        #region Modals
        /// <summary>
        /// The modal actions make no repository calls. Each renders a partial whose model, if any,
        /// is exactly what the client posted, so the edit modals show the values sent, not what is
        /// stored.
        /// </summary>
        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> AddCategoryModal()
        {
            try
            {
                return PartialView("_AddCategoryModal");
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "AddCategoryModal", ex.Message);
                throw ex;
            }
        }

        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> EditCategoryModal(DeliveryResourceCategory categoria)
        {
            try
            {
                return PartialView("_EditCategoryModal", categoria);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "EditCategoryModal", ex.Message);
                throw ex;
            }
        }
        /// <summary>
        /// Whatever iCategoria is posted, 0 if absent, is handed to the modal without being checked
        /// against existing categories.
        /// </summary>
        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> AddMessageModal(int iCategoria)
        {
            try
            {
                // The category id travels twice, in ViewBag.CategoryId and as the view model, so
                // the partial can read it either way.
                ViewBag.CategoryId = iCategoria;
                return PartialView("_AddMessageModal", iCategoria);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "AddMessageModal", ex.Message);
                throw ex;
            }
        }

        /// <summary>
        /// Echoes the posted message into the edit modal; any field not posted stays at its default
        /// in the model.
        /// </summary>
        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> EditMessageModal(DeliveryResourceMessage mensaje)
        {
            try
            {
                return PartialView("_EditMessageModal", mensaje);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "EditMessageModal", ex.Message);
                throw ex;
            }
        }

        #endregion
    }
}
