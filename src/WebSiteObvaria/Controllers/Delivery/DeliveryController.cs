/*
 * Serves the delivery screens by turning form input and the signed-in user's claims into XML
 * fragments of selected pharmacies and products, which go to the delivery repository; results come
 * back as JSON or as partial views. The "group" claim decides scope throughout: FARMACIA users are
 * always pinned to their own IFARMACIA claim, CADENA and CORPORACION users get pharmacies by their
 * chain or corporation id, and only groups in the price-edit set may send a unit price for service
 * products. Creating an order runs several checks in order before anything is stored: it filters
 * the rows, validates the phone against the repository's area codes, and re-reads stock to set the
 * service flag and cap quantities. Only then does it build the XML and create the order under the
 * session user. A successful order update stores a notification and pushes it to the SignalR group
 * "GrupoDelivery". Request state is never kept between calls; the static price-edit group set is
 * shared and only read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Logging;
using Obvaria.Core.FrameWork.Models;
using Obvaria.Core.FrameWork.Services;
using WebSiteObvaria.Base.Controllers;
using WebSiteObvaria.Hubs;
using System.Linq;
using System.Security.Claims;
using Helpers;

namespace WebSiteObvaria.Controllers.Delivery
{
    /// <summary>
    /// Every action reads the user through the injected IHttpContextAccessor, and reads the group
    /// claim again on its own rather than sharing it between methods.
    /// </summary>
    public class DeliveryController : BaseController
    {
        /// <summary>
        /// All dependencies are set once by the constructor and are only read afterwards.
        /// </summary>
        private readonly ILogger _logger;
        private readonly IDelivery _deliveryRepository;
        private readonly IDeliveryClient _deliveryClientRepository;
        private readonly IProduct _productRepository;
        private readonly IHttpContextAccessor _httpContextAccessor;
        private readonly IPharmacy _pharmacyRepository;
        private readonly IFile _fileRepository;
        private readonly SessionHelper _sessionHelper;
        private readonly IHubContext<NotificacionesHub> _hubContext;
        private readonly INotification _notificationRepository;

        // Grupos con permiso para editar el precio unitario al solicitar un producto de tipo Servicio.
        private static readonly HashSet<string> _gruposEdicionPrecioServicio = new(StringComparer.OrdinalIgnoreCase)
        {
            "ADMINISTRADOR",
            "SERVICIO",
            "SERVICIO MAESTRO"
        };

        // Devuelve el grupo del usuario autenticado (ej. "ADMINISTRADOR", "FARMACIA", "SERVICIO MAESTRO")
        private string GetUserGroup()
        {
            // Only the first claim of type "group" counts, and the result is null when the user
            // has none.
            ClaimsPrincipal currentUser = _httpContextAccessor.HttpContext.User;
            return currentUser?.Claims
                .Where(x => x.Type == "group")
                .FirstOrDefault()?.Value;
        }

        // Indica si el usuario autenticado puede modificar el precio de productos tipo Servicio
        private bool CanEditPrice()
        {
            // Trimming lets a claim such as " SERVICIO " still match, and the set ignores case, so
            // "servicio maestro" also qualifies. A null or empty group always yields false.
            var group = GetUserGroup()?.Trim();
            return !string.IsNullOrEmpty(group)
                && _gruposEdicionPrecioServicio.Contains(group);
        }

        // Escapa un valor para usarlo dentro de un atributo XML
        private static string XmlAttr(string value)
        {
            // SecurityElement.Escape turns <, >, &, " and ' into XML entities. An id such as 12"/>
            // therefore stays inside the attribute value instead of ending it and adding elements
            // to the fragment.
            return System.Security.SecurityElement.Escape(value);
        }

        /// <summary>
        /// The dependency container supplies all ten collaborators, and they are stored without
        /// checks.
        /// </summary>
        public DeliveryController(ILogger<DeliveryController> logger, IDelivery deliveryRepository,
            IDeliveryClient deliveryClientRepository,
            IPharmacy pharmacyRepository, IHttpContextAccessor httpContextAccessor, IFile fileRepository,
            IProduct productRepository, IHubContext<NotificacionesHub> hubContext, INotification notificationRepository,
            SessionHelper sessionHelper)
        {
            _logger = logger;
            _httpContextAccessor = httpContextAccessor;
            _deliveryRepository = deliveryRepository;
            _deliveryClientRepository = deliveryClientRepository;
            _pharmacyRepository = pharmacyRepository;
            _productRepository = productRepository;
            _fileRepository = fileRepository;
            _notificationRepository = notificationRepository;
            _hubContext = hubContext;
            _sessionHelper = sessionHelper;
        }

        //
        // Summary:
        //     Carga los archivos adjuntos
        //
        // Returns:
        //     Retorna la lista de archivos adjuntos
        //
        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> GetAttachment(int orderId)
        {
            // Exceptions are logged with a method label and the message, then rethrown, so the
            // client receives the framework's error response (the 500 declared above).
            try
            {


                // Whatever the repository returns for the order id is serialized as the JSON body.
                var attachments = await _deliveryRepository.GetOrderAttachments(orderId);
                return Ok(attachments);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetAttachment", ex.Message);
                throw ex;
            }
        }

        //
        // Summary:
        //     Carga un archivo adjunto a la orden
        //
        // Returns:
        //     Retorna una respuesta de éxito o fracaso
        //
        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<ActionResult> UploadFileToOrder(int orderId, string imageUrl)
        {
            try
            {
                // The MessageResult is returned with status 200 whether or not the repository
                // reports success, so the caller must read its Success flag.
                MessageResult respuesta = await _deliveryRepository.UploadFileToOrder(orderId, imageUrl).ConfigureAwait(false);
                return Ok(respuesta);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "AddDeliveryClient", ex.Message);
                throw ex;
            }
        }

        //
        // Summary:
        //     Borra un archivo adjunto
        //
        // Returns:
        //     Retorna una respuesta de éxito o fracaso
        //
        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> DeleteAttachment(int attachmentId)
        {
            try
            {
                // As with uploads, a failed deletion still comes back as 200, and the outcome is
                // only in the MessageResult.
                MessageResult attachments = await _deliveryRepository.DeleteAttachment(attachmentId);
                return Ok(attachments);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "DeleteAttachment", ex.Message);
                throw ex;
            }
        }

        //
        // Summary:
        //     Obtiene la lista de Farmacias por  dependiendo del tipo de usuario
        //
        // Returns:
        //     Retorna la lista de farmacias
        //
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public IActionResult GetPharmacies()
        {
            // The group claim chooses the query. For example, a CADENA user whose ICADENA claim is
            // "15" gets ObtenerFarmaciasXCadenaWithAll(15). Any other group, or none, gets every
            // pharmacy.
            string? userGrup = _httpContextAccessor.HttpContext.User?.Claims
               .Where(x => x.Type == "group")
               .FirstOrDefault()?.Value;

            List<Pharmacy> _farmacias;
            switch (userGrup)
            {
                case "CADENA":
                    var currentUser = _httpContextAccessor.HttpContext.User;
                    string userIdc = currentUser?.Claims
                        .Where(x => x.Type == "ICADENA")
                        .FirstOrDefault()?.Value;
                    // Int64.Parse throws when the ICADENA claim is missing or not numeric. Since
                    // the action is synchronous, .Result blocks until the repository task
                    // finishes.
                    _farmacias = _pharmacyRepository.ObtenerFarmaciasXCadenaWithAll(Int64.Parse(userIdc)).Result;
                    break;
                case "CORPORACION":
                    var currentUserCo = _httpContextAccessor.HttpContext.User;
                    string userIdco = currentUserCo?.Claims
                        .Where(x => x.Type == "ICORPORACION")
                        .FirstOrDefault()?.Value;
                    // The same rule applies to the ICORPORACION claim, which must be present and
                    // numeric for CORPORACION users.
                    _farmacias = _pharmacyRepository.ObtenerFarmaciasPorCorporacion(Int64.Parse(userIdco)).Result;
                    break;
                default:
                    // The default branch covers FARMACIA, SERVICIO, administrators and users with
                    // no group at all.
                    _farmacias = _pharmacyRepository.ObtenerFarmacias().Result;
                    break;
            }

            return Ok(_farmacias);
        }

        //
        // Summary:
        //     Obtiene la lista de productos
        //
        // Returns:
        //     Retorna la lista de productos
        //
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> GetProducts()
        {
            string? userGrup = _httpContextAccessor.HttpContext.User?.Claims
               .Where(x => x.Type == "group")
               .FirstOrDefault()?.Value;

            List<Product> _products;
            // The filter object is new and empty, so GetAllByFilter receives no criteria and the
            // user's group plays no part in the result.
            ProductFilterDto _productfilter = new ProductFilterDto();

            _products = await _productRepository.GetAllByFilter(_productfilter).ConfigureAwait(false);

            return Ok(_products);

        }

        //
        // Summary:
        //     Carga el modal de búsqueda de productos
        //
        // Parameters:
        //   pharmacyId:
        //     Farmacia seleccionada
        //
        // Returns:
        //     Retorna la vista parcial del modal de búsqueda
        //
        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> SearchProducts(int? pharmacyId)
        {
            try
            {
                // pharmacyId only reaches the modal through ViewBag and is null when no pharmacy
                // was chosen.
                ViewBag.PharmacyId = pharmacyId;
                return PartialView("_ProductSearchModal");


            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "SearchProducts", ex.Message);
                throw ex;
            }
        }

        //
        // Summary:
        //     Busca en la lista de productos según los filtros para la tablas
        //
        // Parameters:
        //   search:
        //     Criterio de búsqueda
        //
        // Returns:
        //     Retorna la lista de productos
        //
        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> DataTableSearchProducts(SearchProductDto search, int? pharmacyId)
        {
            try
            {
                ViewBag.PharmacyId = pharmacyId;
                // The caller's group is passed to GetProductBySearch together with the search DTO.
                // pharmacyId is never part of the query and only reaches the partial view.
                List<ProductPharmacyDto> dato = await _productRepository.GetProductBySearch(search, GetUserGroup()).ConfigureAwait(false);
                return PartialView("_SearchProductsDataTable", dato);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "DataTableSearchProducts", ex.Message);
                throw ex;
            }

        }

        //
        // Summary:
        //     Busca en la lista de farmacias aplicando la unión con la tupla [VM_SERVICIOSUNIFY]
        //
        // Parameters:
        //   search:
        //     Criterio de búsqueda
        //
        // Returns:
        //     Retorna la lista de farmacias con productos
        //
        [AllowAnonymous]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> GetProductsByPharmacy(string[] FarmaciasSeleccionadas = null, string[] ProductosSeleccionados = null, string Busqueda = "")
        {
            // Both strings stay empty when nothing is selected and are passed to the repository
            // empty.
            var farms = "";
            var prods = "";

            // Obtener grupo de usuario
            var currentUser = _httpContextAccessor.HttpContext.User;
            // With [AllowAnonymous], an unauthenticated caller has no claims, so userGrup is null
            // and the pharmacy list from the request is used.
            string userGrup = currentUser?.Claims
                .Where(x => x.Type == "group")
                .FirstOrDefault()?.Value;

            List<ProductoCloud> products;

            // For FARMACIA users the posted selection is ignored. A claim of "42" yields
            // <FARMACIASSELECCIONADAS><FARMACIA IFARMACIA="42"/></FARMACIASSELECCIONADAS>.
            if (userGrup == "FARMACIA")
            {
                string userIdf = currentUser?.Claims
                    .Where(x => x.Type == "IFARMACIA")
                    .FirstOrDefault().Value;
                farms = "<FARMACIASSELECCIONADAS>";
                farms += "<FARMACIA IFARMACIA=\"" + XmlAttr(userIdf) + "\"/>";
                farms += "</FARMACIASSELECCIONADAS>";
            }
            else
            {
                // The list is only built when its first entry is non-null, and entries equal to
                // "0" are skipped. For example, ["0","7","9"] gives elements for 7 and 9, while
                // ["0"] gives an empty wrapper element.
                if (FarmaciasSeleccionadas.Length >= 1 && FarmaciasSeleccionadas[0] != null)
                {
                    farms = "<FARMACIASSELECCIONADAS>";

                    for (int i = 0; i < FarmaciasSeleccionadas.Length; i++)
                    {
                        if (FarmaciasSeleccionadas[i] != "0")
                        {
                            farms += "<FARMACIA IFARMACIA=\"" + XmlAttr(FarmaciasSeleccionadas[i]) + "\"/>";
                        }
                    }

                    farms += "</FARMACIASSELECCIONADAS>";
                }
            }


            // Products follow the same "0" rule, but there is no check on the first entry here.
            if (ProductosSeleccionados.Length >= 1)
            {
                prods = "<PRODUCTOSSELECCIONADOS>";

                for (int i = 0; i < ProductosSeleccionados.Length; i++)
                {
                    if (ProductosSeleccionados[i] != "0")
                    {
                        prods += "<PRODUCTO IPRODUCTO=\"" + XmlAttr(ProductosSeleccionados[i]) + "\"/>";
                    }
                }

                prods += "</PRODUCTOSSELECCIONADOS>";
            }

            // The free-text search and the group are passed along with both fragments, and the
            // repository's list is returned as JSON.
            products = await _deliveryRepository.GetProductsByPharmacy(farms, prods, Busqueda, userGrup).ConfigureAwait(false);

            return Ok(products);

        }

        //
        // Summary:
        //     Vista de la página de delivery
        //
        // Returns:
        //     Vista de la página de delivery
        //
        public IActionResult Index()
        {
            // Obtener grupo de usuario
            var reporteTipoUser = new ReporteTipoUser();
            // Unlike CanEditPrice, the group must match exactly, including case.
            var currentUser = _httpContextAccessor.HttpContext.User;
            string userGrup = currentUser?.Claims
                .Where(x => x.Type == "group")
                .FirstOrDefault()?.Value;

            // Each known group maps to the same label. Any other value, or no group, becomes
            // "ADMINISTRADOR", so "admin" or a missing claim is treated as an administrator view.
            switch (userGrup)
            {
                case "FARMACIA":
                    reporteTipoUser.tipoUser = "FARMACIA";
                    break;
                case "CADENA":
                    reporteTipoUser.tipoUser = "CADENA";
                    break;
                case "CORPORACION":
                    reporteTipoUser.tipoUser = "CORPORACION";
                    break;
                case "SERVICIO":
                    reporteTipoUser.tipoUser = "SERVICIO";
                    break;
                case "SERVICIO MAESTRO":
                    reporteTipoUser.tipoUser = "SERVICIO MAESTRO";
                    break;
                default:
                    reporteTipoUser.tipoUser = "ADMINISTRADOR";
                    break;
            }

            return View(reporteTipoUser);
        }

        //
        // Summary:
        //     Carga la tabla con las farmacias
        //
        // Parameters:
        //   FarmaciasSeleccionadas:
        //     Lista de las farmacias seleccionadas
        //   ProductosSeleccionados:
        //     Lista de los productos seleccionados
        //
        // Returns:
        //     Retorna la lista de farmacias
        //
        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> DataTablePharmaciesWithProduct(string[] FarmaciasSeleccionadas = null,
         DeliveryProductoTable[] ProductosSeleccionados = null)
        {
            // The initial empty list is replaced by the repository result before rendering.
            List<DeliveryFarmaciasConProducto> farmacias = new List<DeliveryFarmaciasConProducto>();
            var farms = "";
            var prods = "";

            // Obtener grupo de usuario
            var currentUser = _httpContextAccessor.HttpContext.User;
            var userGrup = currentUser?.Claims
                .Where(x => x.Type == "group")
                .FirstOrDefault()?.Value;

            // The partial view uses this flag to decide on price editing; it comes from the same
            // group claim as below.
            ViewBag.CanEditPrice = CanEditPrice();

            // FARMACIA users are pinned to their own IFARMACIA claim, exactly as in
            // GetProductsByPharmacy.
            if (userGrup == "FARMACIA")
            {
                var userIdf = currentUser?.Claims
                    .Where(x => x.Type == "IFARMACIA")
                    .FirstOrDefault().Value;
                farms = "<FARMACIASSELECCIONADAS>";
                farms += "<FARMACIA IFARMACIA=\"" + XmlAttr(userIdf) + "\"/>";
                farms += "</FARMACIASSELECCIONADAS>";
            }
            else
            {
                // Here the first entry is not checked for null; entries equal to "0" are still
                // skipped.
                if (FarmaciasSeleccionadas.Length >= 1)
                {
                    farms = "<FARMACIASSELECCIONADAS>";

                    for (int i = 0; i < FarmaciasSeleccionadas.Length; i++)
                    {
                        if (FarmaciasSeleccionadas[i] != "0")
                        {
                            farms += "<FARMACIA IFARMACIA=\"" + XmlAttr(FarmaciasSeleccionadas[i]) + "\"/>";
                        }
                    }

                    farms += "</FARMACIASSELECCIONADAS>";
                }
            }

            // The product wrapper is always emitted. With no products, or only empty ids, the
            // repository receives <PRODUCTOSSELECCIONADOS></PRODUCTOSSELECCIONADOS>, whereas the
            // pharmacy string may be entirely empty.
            prods = "<PRODUCTOSSELECCIONADOS>";
            if (ProductosSeleccionados != null)
            {
                for (int i = 0; i < ProductosSeleccionados.Length; i++)
                {
                    // Only rows with a non-empty ProductId are kept; "0" is not filtered at this
                    // step.
                    if (!String.IsNullOrEmpty(ProductosSeleccionados[i].ProductId))
                    {
                        prods += "<PRODUCTO IPRODUCTO=\"" + XmlAttr(ProductosSeleccionados[i].ProductId) + "\"/>";
                    }
                }
            }

            prods += "</PRODUCTOSSELECCIONADOS>";

            // The group is forwarded, and the rows are rendered by the pharmacy table partial.
            farmacias = await _deliveryRepository.GetPharmaciesWithProduct(farms, prods, userGrup).ConfigureAwait(false);


            return PartialView("_PharmacyWithProductsDataTable", farmacias);

        }

        //
        // Summary:
        //     Carga la tabla con las farmacias 
        //
        // Parameters:
        //   FarmaciasSeleccionadas:
        //     Lista de las farmacias seleccionadas
        //   ProductosSeleccionados:
        //     Lista de los productos seleccionados
        //   Referencia:
        //     Codigo de orden de la cadena
        //   CodigoAliado:
        //     Codigo del aliado comercial
        //
        // Returns:
        //     Retorna la lista de farmacias con productos
        //
        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> DataTableNewOrder(string[] FarmaciasSeleccionadas = null,
        DeliveryProductoTable[] ProductosSeleccionados = null, string Referencia = "", string CodigoAliado = "")
        {
            // The initial empty list is replaced by the repository result.
            List<DeliveryProductoNuevaOrden> productos = new List<DeliveryProductoNuevaOrden>();
            var farms = "";
            var prods = "";

            // Obtener grupo de usuario
            bool canEditPrice = CanEditPrice();
            var currentUser = _httpContextAccessor.HttpContext.User;
            string userGrup = currentUser?.Claims
                .Where(x => x.Type == "group")
                .FirstOrDefault()?.Value;

            // The flag is computed once and shared by the view and the price rule below, so both
            // always agree.
            ViewBag.CanEditPrice = canEditPrice;

            // FARMACIA users are pinned to their own pharmacy, regardless of what the form sent.
            if (userGrup == "FARMACIA")
            {
                var userIdf = currentUser?.Claims
                    .Where(x => x.Type == "IFARMACIA")
                    .FirstOrDefault().Value;
                farms = "<FARMACIASSELECCIONADAS>";
                farms += "<FARMACIA IFARMACIA=\"" + XmlAttr(userIdf) + "\"/>";
                farms += "</FARMACIASSELECCIONADAS>";
            }
            else
            {
                // Entries equal to "0" are skipped; an empty array leaves farms as an empty
                // string.
                if (FarmaciasSeleccionadas.Length >= 1)
                {
                    farms = "<FARMACIASSELECCIONADAS>";

                    for (int i = 0; i < FarmaciasSeleccionadas.Length; i++)
                    {
                        if (FarmaciasSeleccionadas[i] != "0")
                        {
                            farms += "<FARMACIA IFARMACIA=\"" + XmlAttr(FarmaciasSeleccionadas[i]) + "\"/>";
                        }
                    }

                    farms += "</FARMACIASSELECCIONADAS>";
                }
            }


            prods = "<PRODUCTOSSELECCIONADOS>";
            if (ProductosSeleccionados != null)
            {
                for (int i = 0; i < ProductosSeleccionados.Length; i++)
                {
                    // A row is kept only when its id is not "0" and its quantity is above zero.
                    // For example, {"5",0} and {"5",-2} are both dropped.
                    if (ProductosSeleccionados[i].ProductId != "0" && ProductosSeleccionados[i].Quantity > 0)
                    {
                        // Verificar si es un producto de tipo Servicio y tiene Precio modificado Control de seguridad.
                        var priceAttr = "";
                        // NPRECIO is added only when three things hold: the group may edit prices,
                        // the row is a service, and a price was sent. Here IsService comes from
                        // the request itself, unlike in CreateNewOrder.
                        if (canEditPrice && ProductosSeleccionados[i].IsService)
                        {
                            if (ProductosSeleccionados[i].Price.HasValue)
                            {
                                decimal abs = Math.Abs(ProductosSeleccionados[i].Price.Value);
                                // The absolute value turns -12.5 into 12.5. The invariant culture
                                // writes "12.5" rather than "12,5" under a Spanish culture.
                                priceAttr = " NPRECIO=\"" + abs.ToString(System.Globalization.CultureInfo.InvariantCulture) + "\"";
                            }
                        }
                        // ICANTIDAD usa abs para que ProductForOrder_p reciba cantidad positiva a descontarcorrecto.
                        prods += $"<PRODUCTO IPRODUCTO=\"{XmlAttr(ProductosSeleccionados[i].ProductId)}\" ICANTIDAD=\"{Math.Abs(ProductosSeleccionados[i].Quantity)}\"{priceAttr}/>";
                    }
                }
            }
            // The wrapper is always closed, even when no rows were kept.
            prods += "</PRODUCTOSSELECCIONADOS>";
            // Referencia and CodigoAliado are forwarded unchanged alongside both fragments.
            productos = await _deliveryRepository.GetProductsForNewOrder(farms, prods, Referencia, CodigoAliado).ConfigureAwait(false);

            return PartialView("_ProductsForOrderDataTable", productos);
        }

        //
        // Summary:
        //     Crea la nueva orden de delivery
        //
        // Parameters:
        //   newOrder:
        //     Datos de la nueva orden
        //
        // Returns:
        //     Retorna el resultado de la creación de la orden
        //
        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> CreateNewOrder(DeliveryOrderCreateDTO newOrder)
        {
            // Stays empty only if no rows survive, which the early return below rules out.
            var xmlProductos = "";



            // A null list counts as empty, and null rows, empty or "0" ids, and non-positive
            // quantities are dropped. For example, [{"5",2},{"0",1},{"8",0}] leaves only product
            // 5.
            newOrder.Productos = (newOrder.Productos ?? Array.Empty<DeliveryProductoTable>())
                .Where(p => p != null && !String.IsNullOrEmpty(p.ProductId) && p.ProductId != "0" && p.Quantity > 0)
                .ToArray();

            // When nothing is left, the rejection still returns status 200, with Success set to
            // false.
            if (newOrder.Productos.Length == 0)
            {
                return Ok(new MessageResult()
                {
                    Success = false,
                    Response = "Debe seleccionar al menos un producto."
                });
            }

            // Validar teléfono: 11 dígitos con código de área válido.
            var telefonoDigitos = new string((newOrder.VTelefono ?? string.Empty).Where(char.IsDigit).ToArray());
            // Area codes are loaded on every call. Only digits are kept, so "(0414) 999-9999"
            // becomes "04149999999", which has 11 digits and prefix "0414".
            var codigosValidos = await _deliveryClientRepository.GetPhoneAreaCodes().ConfigureAwait(false);
            // Because || short-circuits, the four-character prefix is only taken once the length
            // is exactly 11, so shorter input never reaches the range.
            if (telefonoDigitos.Length != 11 || !codigosValidos.Contains(telefonoDigitos[..4]))
            {
                return Ok(new MessageResult()
                {
                    Success = false,
                    Response = "Teléfono inválido: debe tener 11 dígitos y un código de área válido, ej. (0414) 999-9999."
                });
            }

            // Las farmacias seleccionadas van desde el front; usuarios tipo FARMACIA solo pueden usar la suya.
            var userGrup = GetUserGroup();
            // For FARMACIA users the IFARMACIA claim replaces the posted pharmacy. Everyone else
            // uses the IFarmacia value from the form.
            var userIdf = userGrup == "FARMACIA"
                ? _httpContextAccessor.HttpContext.User?.Claims
                    .Where(x => x.Type == "IFARMACIA")
                    .FirstOrDefault()?.Value
                : newOrder.IFarmacia.ToString();
            // int.Parse throws when the claim is missing or not numeric. Writing the value back
            // means the order is created for the same pharmacy whose stock is checked below.
            newOrder.IFarmacia = int.Parse(userIdf);

            // This lookup XML carries no quantities; it only asks which of these products the
            // pharmacy has.
            var farms = "<FARMACIASSELECCIONADAS><FARMACIA IFARMACIA=\"" + XmlAttr(userIdf) + "\"/></FARMACIASSELECCIONADAS>";
            var prods = "<PRODUCTOSSELECCIONADOS>" +
                string.Concat(newOrder.Productos.Select(p => "<PRODUCTO IPRODUCTO=\"" + XmlAttr(p.ProductId) + "\"/>")) +
                "</PRODUCTOSSELECCIONADOS>";

            // Each returned row supplies IProducto, BServicio, Existencia and DescripcionProducto
            // for the checks below.
            var farmaciaConProductos = await _deliveryRepository.GetPharmaciesWithProduct(farms, prods, userGrup).ConfigureAwait(false);

            // Enriquecer los productos con el flag BServicio devuelto por el SP
            foreach (var producto in newOrder.Productos)
            {
                // Matching compares IProducto as text with ProductId, so a posted "05" would not
                // match product 5 and the order would be rejected as unavailable.
                var productoEnFarmacia = farmaciaConProductos.FirstOrDefault(x => x.IProducto.ToString() == producto.ProductId);
                if (productoEnFarmacia == null)
                {
                    // The first product that cannot be found rejects the whole order, and nothing
                    // is created.
                    return Ok(new MessageResult()
                    {
                        Success = false,
                        Response = "Uno de los productos seleccionados no está disponible en la farmacia."
                    });
                }
                // The service flag sent by the client is overwritten with the repository's
                // BServicio, so only the server-side value decides whether NPRECIO is sent.
                producto.IsService = productoEnFarmacia.BServicio;

                // Validar que la cantidad solicitada no supere la existencia disponible en la farmacia
                if (producto.Quantity > productoEnFarmacia.Existencia)
                {
                    // For example, asking for 5 units with an Existencia of 3 returns this message
                    // with the trimmed description, 5 and 3. Asking for exactly 3 passes.
                    return Ok(new MessageResult()
                    {
                        Success = false,
                        Response = string.Format("La cantidad solicitada de \"{0}\" ({1}) supera la existencia disponible ({2}).",
                            productoEnFarmacia.DescripcionProducto.Trim(), producto.Quantity, productoEnFarmacia.Existencia)
                    });
                }
            }

            // Se arma el XML de los productos que el UI envía:
            var canEditPrice = CanEditPrice();
            // Always true at this point, because an empty list returned earlier.
            if (newOrder.Productos.Length >= 1)
            {
                xmlProductos = "<PRODUCTOSSOLICITADOS>";

                for (int i = 0; i < newOrder.Productos.Length; i++)
                {
                    // Ids equal to "0" were already removed, so every remaining row is emitted.
                    if (newOrder.Productos[i].ProductId != "0")
                    {
                        // Incluir NPRECIO solo si el usuario puede editar precios, es servicio y editado Control de seguridad.
                        var priceAttr = "";
                        // The price rule matches DataTableNewOrder, but IsService here is the
                        // repository value set above.
                        if (canEditPrice && newOrder.Productos[i].IsService)
                        {
                            if (newOrder.Productos[i].Price.HasValue)
                            {
                                decimal abs = Math.Abs(newOrder.Productos[i].Price.Value);
                                priceAttr = " NPRECIO=\"" + abs.ToString(System.Globalization.CultureInfo.InvariantCulture) + "\"";
                            }
                        }
                        // ICANTIDAD usa abs para que ProductForOrder_p reciba cantidad positiva (comparaciones internas usan =).
                        xmlProductos += $"<PRODUCTO IPRODUCTO=\"{XmlAttr(newOrder.Productos[i].ProductId)}\" ICANTIDAD=\"{Math.Abs(newOrder.Productos[i].Quantity)}\"{priceAttr}/>";
                    }
                }

                xmlProductos += "</PRODUCTOSSOLICITADOS>";
            }

            // The user id comes from the session and overwrites any IUsuario the form posted.
            var userId = _sessionHelper.GetUserId();
            newOrder.IUsuario = userId;

            // The repository result is returned as is; callers must read its Success flag.
            var _orderNew = await _deliveryRepository.CreateOrder(newOrder, xmlProductos).ConfigureAwait(false);

            return Ok(_orderNew);
        }

        //
        // Summary:
        //     Carga los datos de la orden
        //
        // Parameters:
        //   orderId:
        //     Orden
        //
        // Returns:
        //     Retorna los datos de la orden
        //
        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> GetOrder(int orderId)
        {
            // The order object is returned as JSON with whatever the repository supplies.
            var _order = await _deliveryRepository.GetOrder(orderId).ConfigureAwait(false);
            return Ok(_order);
        }

        //
        // Summary:
        //     Carga los datos de la orden
        //
        // Parameters:
        //   orderId:
        //     Orden
        //
        // Returns:
        //     Retorna los datos de la orden
        //
        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> GetOrderDetail(int orderId)
        {
            // Detail rows for the order come straight from GetDetailsByOrder.
            var _orderDetail = await _deliveryRepository.GetDetailsByOrder(orderId).ConfigureAwait(false);
            return Ok(_orderDetail);
        }

        //
        // Summary:
        //     Carga los estatus de las ordenes
        //
        // Parameters:
        //   orderId:
        //     Orden
        //
        // Returns:
        //     Retorna los datos de los estatus de las ordenes
        //
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> GetStatusByOrder(int? orderId = null)
        {
            // The optional id is forwarded unchanged, null included.
            var models = await _deliveryRepository.GetStatusByOrders(orderId).ConfigureAwait(false);
            return Ok(models);
        }

        //
        // Summary:
        //     Actualiza el detalle del estatus de la orden
        //
        // Parameters:
        //   orderId:
        //     Orden
        //
        // Returns:
        //     Retorna los datos de los estatus de las ordenes
        //
        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> UpdateDeliveryOrder(int orderId, int estatusId, string detail, string attachment, DeliveryProductoTable[] products)
        {
            // Remains an empty string when no products are sent.
            var xmlProductos = "";

            // Unlike order creation, rows are not filtered by quantity and no NPRECIO is written.
            // {"5",-3} becomes ICANTIDAD="3", and {"5",0} becomes ICANTIDAD="0".
            if (products.Length >= 1)
            {
                xmlProductos = "<PRODUCTOSSOLICITADOS>";

                for (int i = 0; i < products.Length; i++)
                {
                    if (products[i].ProductId != "0")
                    {
                        xmlProductos += "<PRODUCTO IPRODUCTO=\"" + XmlAttr(products[i].ProductId) + "\" ICANTIDAD=\"" + Math.Abs(products[i].Quantity).ToString() + "\"/>";
                    }
                }

                xmlProductos += "</PRODUCTOSSOLICITADOS>";
            }

            // The status change is recorded under the session user's id.
            var userId = _sessionHelper.GetUserId();
            var _response = await _deliveryRepository.UpdateOrder(orderId, estatusId, detail, attachment, xmlProductos, userId).ConfigureAwait(false);

            // Solo si la actualización en BD fue exitosa
            if (_response != null && _response.Success)
            {
                // The order is reloaded after the update so the message shows the new status
                // description. This call sits outside the try block, so a failure here still
                // propagates.
                var _order = await _deliveryRepository.GetOrder(orderId).ConfigureAwait(false);

                try
                {
                    // The Replace is case-sensitive and keeps surrounding spaces, so "FARMACIA
                    // CENTRO" becomes " CENTRO". IUsuario is left null, and Url.Content resolves
                    // "~" against the application base path.
                    var notificacion = new Obvaria.Core.FrameWork.Models.Notification
                    {
                        VTitulo = "Actualización de Delivery",
                        VMensaje = $"La orden #{orderId} de la farmacia {_order.VFarmaciaDesc.Replace("FARMACIA", "")} cambió al estatus " +
                            $"\"{_order.VEstatusDesc}\".",
                        VIcono = "fa-motorcycle",
                        VUrlDestino = Url.Content($"~/DeliveryViewOrder?farmacia={_order.IFarmacia}&orden={orderId}"),
                        VGrupo = "DELIVERY",
                        IUsuario = null
                    };

                    // A stored-procedure failure reported through Success=false is only logged,
                    // and the push below still runs.
                    var guardado = await _notificationRepository.Create(notificacion);
                    if (guardado != null && !guardado.Success)
                    {
                        _logger.LogWarning("El procedimiento devolvió un error al crear la notificación: " + guardado.Response);
                    }

                    // Every connection in "GrupoDelivery" receives the full notification through
                    // the client method "RecibirNotificacionCompleta".
                    await _hubContext.Clients.Group("GrupoDelivery")
                        .SendAsync("RecibirNotificacionCompleta", notificacion);
                }
                catch (Exception ex)
                {
                    // Any exception while saving or pushing is logged and swallowed, so the client
                    // still gets the update result.
                    _logger.LogWarning("No se pudo guardar la notificación en BD: " + ex.Message);
                }
            }

            // The update result is returned whether or not the notification step succeeded.
            return Ok(_response);
        }

        //
        // Summary:
        //     Carga el modal de demanda insatisfecha
        //
        // Returns:
        //     Retorna la vista parcial del modal
        //
        [HttpPost]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> GetUnsatisfiedDemandAddModal()
        {
            try
            {
              

                // The modal partial is rendered without a model.
                return PartialView("_UnsatisfiedDemandAddModal");
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "CreateOrderStatus", ex.Message);
                throw ex;
            }
        }
    }
}
