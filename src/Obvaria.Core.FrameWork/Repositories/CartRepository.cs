/*
 * Cart and order data access through stored procedures. Each public method builds its own SqlData
 * from the DefaultConnection string, adds @-prefixed parameters, sets an Esquema from one of the
 * private GetEsquema builders and calls EjecutarReader with an empty model instance and the
 * procedure name. The Valor list that comes back is returned whole, capped or cut to its first
 * row. Task.FromResult wraps the result, so the database work runs synchronously before the await.
 * Every method disposes its SqlData in finally, and on failure logs the message and throws a new
 * Exception with fixed text.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Obvaria.Core.DataProvider.Data;
using Obvaria.Core.FrameWork.Models;
using Obvaria.Core.FrameWork.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace Obvaria.Core.FrameWork.Repositories
{
    /// <summary>
    /// Only the connection string is kept between calls, and each method builds its own SqlData, so
    /// separate calls share nothing but configuration.
    /// </summary>
    public class CartRepository : ICart, IDisposable
    {
        #region Properties, Constructor

        private string _connectionString { get; set; }
        private readonly ILogger _logger;
        private readonly IConfiguration _configuration;
        public CartRepository(IConfiguration configuration, ILogger<CartRepository> logger)
        {
            _logger = logger;
            _configuration = configuration;
            // This is read once at construction. If the DefaultConnection entry is missing,
            // GetConnectionString returns null and every SqlData is then built with null.
            _connectionString = _configuration.GetConnectionString("DefaultConnection");
        }

        #endregion

        #region db routines

        /// <summary>
        /// Quantity defaults to 1, and GetValueOrDefault(1) also turns an explicit null into 1, so
        /// the procedure always gets a number. Find(x =&gt; true) returns the first MessageResult
        /// row, or the default value when no row comes back.
        /// </summary>
        public async Task<MessageResult> AddProductCard(int IdPharm, string IdProduct, long IdClient, int? Quantity = 1)
        {
            var _ldato = new SqlData(this._connectionString);
            try
            {
                _ldato.Parametros.Add("@IDPHARM", IdPharm);
                _ldato.Parametros.Add("@IDPRODUCT", IdProduct);
                _ldato.Parametros.Add("@IDCLIENT", IdClient);
                _ldato.Parametros.Add("@QUANTITY", Quantity.GetValueOrDefault(1));
                _ldato.Esquema = GetEsquemaResult();
                return await Task.FromResult(_ldato.EjecutarReader(new MessageResult(), "USP_PHARM_ADD_PRODUCT_CART", _ldato.Parametros, _ldato.Esquema).Valor.Find(x => true));
            }
            catch (Exception ex)
            {
                // Only the message is logged. The thrown exception has fixed text and no inner
                // exception, so callers do not see the database error itself.
                _logger.LogWarning("Method: {0}, Message: {1}", "AddProducCard", ex.Message);
                throw new Exception("Error al registrar producto en la cesta.");
            }
            finally { _ldato.Dispose(); }
        }
        public async Task<MessageResult> DeleteProductCart(long IdCart, string IdProduct)
        {
            var _ldato = new SqlData(this._connectionString);
            try
            {
                _ldato.Parametros.Add("@IDCART", IdCart);
                _ldato.Parametros.Add("@IDPRODUCT", IdProduct);
                _ldato.Esquema = GetEsquemaResult();
                return await Task.FromResult(_ldato.EjecutarReader(new MessageResult(), "USP_PHARM_DELETE_PRODUCT_CART", _ldato.Parametros, _ldato.Esquema).Valor.Find(x => true));
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "DeleteProductCart", ex.Message);
                throw new Exception("Error al eliminar producto de la cesta.");
            }
            finally { _ldato.Dispose(); }
        }
        /// <summary>
        /// This calls the same procedure as AddProductCard, USP_PHARM_ADD_PRODUCT_CART, but passes
        /// the caller's Quantity through with no default. The procedure decides how an existing
        /// cart line is changed.
        /// </summary>
        public async Task<MessageResult> UpdateProductCart(int IdPharm, string IdProduct, long IdClient, int Quantity)
        {
            var _ldato = new SqlData(this._connectionString);
            try
            {
                _ldato.Parametros.Add("@IDPHARM", IdPharm);
                _ldato.Parametros.Add("@IDPRODUCT", IdProduct);
                _ldato.Parametros.Add("@IDCLIENT", IdClient);
                _ldato.Parametros.Add("@QUANTITY", Quantity);
                _ldato.Esquema = GetEsquemaResult();
                return await Task.FromResult(_ldato.EjecutarReader(new MessageResult(), "USP_PHARM_ADD_PRODUCT_CART", _ldato.Parametros, _ldato.Esquema).Valor.Find(x => true));
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "UpdateProductCart", ex.Message);
                throw new Exception("Error al modificar producto en la cesta.");
            }
            finally { _ldato.Dispose(); }
        }
        /// <summary>
        /// Rows are mapped with the master product schema plus the two cart columns added below.
        /// </summary>
        public async Task<List<Product>> GetProductsCart(int IdPharm, long IdClient)
        {
            var _ldato = new SqlData(this._connectionString);
            try
            {
                _ldato.Parametros.Add("@IDPHARM", IdPharm);
                _ldato.Parametros.Add("@IDCLIENT", IdClient);
                _ldato.Esquema = GetEsquemaMaster();
                // These cart-only columns go into the fresh dictionary that GetEsquemaMaster
                // returns, so GetDetailsOrder's schema never gains IdCart or QuantityMax.
                _ldato.Esquema.Add("IdCart", "IDCART");
                _ldato.Esquema.Add("QuantityMax", "QUANTITYMAX");
                return await Task.FromResult(_ldato.EjecutarReader(new Product(), "USP_PHARM_GET_ITEMS_PRODUCT_CART", _ldato.Parametros, _ldato.Esquema).Valor);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetProductsCart", ex.Message);
                throw new Exception("Error to try of get products cart.");
            }
            finally { _ldato.Dispose(); }
        }
        public async Task<List<Product>> GetDetailsOrder(long IdOrder)
        {
            var _ldato = new SqlData(this._connectionString);
            try
            {
                _ldato.Parametros.Add("@IDPEDIDO", IdOrder);
                _ldato.Esquema = GetEsquemaMaster();
                return await Task.FromResult(_ldato.EjecutarReader(new Product(), "USP_PHARM_GET_PRODUCTS_BY_PEDIDO", _ldato.Parametros, _ldato.Esquema).Valor);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetDetailPedido", ex.Message);
                throw new Exception("Error to try of get details pedido.");
            }
            finally { _ldato.Dispose(); }
        }
        public async Task<List<Order>> GetLastOrders(int IdPharm, long IdClient)
        {
            var _ldato = new SqlData(this._connectionString);
            try
            {
                _ldato.Parametros.Add("@IDPHARM", IdPharm);
                _ldato.Parametros.Add("@IDCLIENT", IdClient);
                _ldato.Esquema = GetEsquemaOrder();
                // Take(15) keeps at most the first 15 rows in the order the procedure returns
                // them. Fewer rows pass through unchanged.
                return await Task.FromResult(_ldato.EjecutarReader(new Order(), "USP_PHARM_GET_LAST_PEDIDOS", _ldato.Parametros, _ldato.Esquema).Valor.Take(15).ToList());
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetlastPedidos", ex.Message);
                throw new Exception("Error to try of get last pedidos.");
            }
            finally { _ldato.Dispose(); }
        }
        public async Task<List<Order>> GetOrders(int IdPharm)
        {
            var _ldato = new SqlData(this._connectionString);
            try
            {
                _ldato.Parametros.Add("@IDPHARM", IdPharm);
                // This uses the same procedure as GetLastOrders but sends @IDCLIENT as
                // DBNull.Value, an explicit SQL NULL in place of a client id. All rows come back
                // with no 15-row cap.
                _ldato.Parametros.Add("@IDCLIENT", DBNull.Value);
                _ldato.Esquema = GetEsquemaOrder();
                return await Task.FromResult(_ldato.EjecutarReader(new Order(), "USP_PHARM_GET_LAST_PEDIDOS", _ldato.Parametros, _ldato.Esquema).Valor);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetOrders", ex.Message);
                throw new Exception("Error to try of get last pedidos.");
            }
            finally { _ldato.Dispose(); }
        }
        /// <summary>
        /// Two queries run on one SqlData: the new orders first, then the detail rows of all new
        /// orders for the pharmacy. The details are then attached to their orders in memory.
        /// </summary>
        public async Task<List<OrderInfoDto>> GetOrdersNews(long IdPharm)
        {
            var _ldato = new SqlData(this._connectionString);
            try
            {
                _ldato.Parametros.Add("@IDPHARM", IdPharm);
                _ldato.Esquema = GetEsquemaOrderAPI();
                List<OrderInfoDto> _ldatoOrders = _ldato.EjecutarReader(new OrderInfoDto(), "USP_PHARM_GET_NEWS_ORDERS", _ldato.Parametros, _ldato.Esquema).Valor;
                // The detail query runs only when at least one order came back, which saves a
                // round trip when there are none.
                if (_ldatoOrders.Count > 0)
                {
                    // The SqlData is reused, so the first call's parameters are cleared first and
                    // only @IDPHARM reaches the detail procedure. The schema is then replaced with
                    // a fresh dictionary.
                    _ldato.Parametros.Clear();
                    _ldato.Esquema.Clear();

                    _ldato.Parametros.Add("@IDPHARM", IdPharm);
                    _ldato.Esquema = GetEsquemaDetailAPI();
                    List<ProductInfoDto> _ldatoDetails = _ldato.EjecutarReader(new ProductInfoDto(), "USP_PHARM_GET_DETAILS_NEWS_ORDERS", _ldato.Parametros, _ldato.Esquema).Valor;

                    if (_ldatoDetails.Count > 0)
                    {
                        foreach (OrderInfoDto order in _ldatoOrders)
                        {
                            // Each order takes the detail rows whose IdOrder equals its own, and
                            // Products must already be a list for AddRange. An order with no
                            // matching rows keeps its list unchanged. Distinct uses
                            // ProductInfoDto's equality, which is by reference unless that type
                            // overrides it. The whole detail list is scanned once per order.
                            order.Products.AddRange(_ldatoDetails.Where(x => x.IdOrder == order.IdOrder).Distinct().ToList());
                        }
                    }
                }
                return await Task.FromResult(_ldatoOrders);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetOrdersNews", ex.Message);
                throw new Exception("Error to try of get news Orders.");
            }
            finally { _ldato.Dispose(); }
        }

        public async Task<MessageResult> ProccessCheckout(int IdPharm, long IdClient, int IdPaiment, long? IdClientFactura)
        {
            var _ldato = new SqlData(this._connectionString);
            try
            {
                _ldato.Parametros.Add("@IDPHARM", IdPharm);
                _ldato.Parametros.Add("@IDCLIENT", IdClient);
                _ldato.Parametros.Add("@IDPAIMENT", IdPaiment);
                // A missing invoice client is sent as DBNull.Value, so the procedure gets an
                // explicit NULL. Otherwise the value of the nullable long is sent.
                if (IdClientFactura == null)
                {
                    _ldato.Parametros.Add("@IDCLIENTINVOICE", DBNull.Value);
                }
                else
                {
                    _ldato.Parametros.Add("@IDCLIENTINVOICE", IdClientFactura);
                }
                _ldato.Esquema = GetEsquemaResult();
                return await Task.FromResult(_ldato.EjecutarReader(new MessageResult(), "USP_PHARM_PROCCESS_CHECKOUT_CART", _ldato.Parametros, _ldato.Esquema).Valor.Find(x => true));
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "ProccessCheckout", ex.Message);
                throw new Exception("Error to try of proccess checkout.");
            }
            finally { _ldato.Dispose(); }
        }

        /// <summary>
        /// Products must not be null, because Count is read before any call. A null list ends in
        /// the generic exception below.
        /// </summary>
        public async Task<MessageResult> UpdateStatusOrders(List<DetailsOrderStatusDto> Products, long IdPharmacy, long IdOrder, long IdStatus)
        {
            var _ldato = new SqlData(this._connectionString);
            try
            {
                // This is passed as the fifth argument of EjecutarReader and, going by its name,
                // is read as seconds: 999 s is 16 min 39 s, for this call only.
                int timeoutInSeconds = 999;
                _ldato.Parametros.Add("@IDPHARM", IdPharmacy);
                _ldato.Parametros.Add("@IDPEDIDO", IdOrder);
                _ldato.Parametros.Add("@ESTATUS", IdStatus);
                // An empty list sends NULL for @PRODUCTS instead of an empty PRODUCTS element. A
                // non-empty list is sent as the XML text from XElement.ToString.
                if (Products.Count > 0)
                {
                    _ldato.Parametros.Add("@PRODUCTS", ConvertStopProductsToXml(Products).ToString());
                }
                else
                {
                    _ldato.Parametros.Add("@PRODUCTS", DBNull.Value);
                }
                _ldato.Esquema = GetEsquemaResult();
                return await Task.FromResult(_ldato.EjecutarReader(new MessageResult(), "USP_PHARM_MOD_STATUS_ORDER", _ldato.Parametros, _ldato.Esquema, timeoutInSeconds).Valor.Find(x => true));
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "CreateStockPharmacy", ex.Message);
                throw new Exception("Error al registrar STOCK pharmacy.");
            }
            finally { _ldato.Dispose(); }
        }

        /// <summary>
        /// Builds one PRODUCTS element holding one PRODUCT per entry, with GTIN, UNITPRICE,
        /// QUANTITY, MEPRICE (taken from OtherPrice) and STATUS as text. The XElement constructor
        /// enumerates the query, so any exception while reading a product is raised inside this
        /// try.
        /// </summary>
        private XElement ConvertStopProductsToXml(List<DetailsOrderStatusDto> Products)
        {
            try
            {
                // Prices use ToString in the current culture, so a value printed as 12,50 under a
                // comma-decimal culture is sent as 12.50. A value with no comma is unchanged.
                XElement xmlProducts = new XElement("PRODUCTS",
                    from product in Products
                    select new XElement("PRODUCT",
                        new XElement("GTIN", product.GTIN.ToString()),
                        new XElement("UNITPRICE", product.UnitPrice.ToString().Replace(',', '.')),
                        new XElement("QUANTITY", product.Quantity.ToString()),
                        new XElement("MEPRICE", product.OtherPrice.ToString().Replace(',', '.')),
                        new XElement("STATUS", product.Status.ToString())
                    )
                );
                return xmlProducts;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion

        #region besquema

        /// <summary>
        /// This is the schema for procedures that answer with a single MessageResult row, and its
        /// keys equal the column names.
        /// </summary>
        private Dictionary<string, string> GetEsquemaResult()
        {
            var _lesq = new Dictionary<string, string>
                {
                    { "Success", "Success" },
                    { "Response", "Response" },
                    { "Type", "Type" }
                };
            return _lesq;
        }
        /// <summary>
        /// Each call builds a new dictionary, so callers such as GetProductsCart can add or clear
        /// entries without affecting other calls.
        /// </summary>
        private Dictionary<string, string> GetEsquemaMaster()
        {
            var _lesq = new Dictionary<string, string>
                {
                    { "GTIN", "GTIN" },
                    { "Description", "DESCRIPTION" },
                    { "Type", "TYPE" },
                    { "Quantity", "QUANTITY" },
                    { "UnitPrice", "UNITPRICE" },
                    { "OtherPrice", "OTHERPRICE" },
                    { "Escala", "ESCALA" },
                    { "UrlDefault", "URLDEFAULT" },
                    { "UrlImage", "URLIMAGE" }
                };
            return _lesq;
        }
        /// <summary>
        /// Status is filled from STATUSDESC, the description column, not from a status id.
        /// </summary>
        private Dictionary<string, string> GetEsquemaOrder()
        {
            var _lesq = new Dictionary<string, string>
                {
                    { "IdOrder", "IDORDER" },
                    { "RegisterDate", "REGISTERDATE" },
                    { "Quantity", "QUANTITY" },
                    { "Total", "TOTAL" },
                    { "Status", "STATUSDESC" },
                    { "Valoration", "VALORATION" }
                };
            return _lesq;
        }
        /// <summary>
        /// Dotted keys name members of the nested Client and User objects, so one flat row carries
        /// the order together with its client and user fields. IdStatus is mapped as well, unlike
        /// in GetEsquemaOrder.
        /// </summary>
        private Dictionary<string, string> GetEsquemaOrderAPI()
        {
            var _lesq = new Dictionary<string, string>
                {
                    { "IdOrder", "IDORDER" },
                    { "Quantity", "QUANTITY" },
                    { "Total", "TOTAL" },
                    { "IdStatus", "IDSTATUS" },
                    { "Status", "STATUSDESC" },
                    { "RegisterDate", "REGISTERDATE" },
                    { "Client.Name","CLIENTENAME" },
                    { "Client.LastName","CLIENTELASTNAME" },
                    { "Client.CellPhone","CLIENTEPHONE" },
                    { "Client.CedRif","CLIENTECEDRIF" },
                    { "Client.Address","CLIENTEADDRESS" },
                    { "Client.State","CLIENTENAMESTATE" },
                    { "Client.City","CLIENTENAMECITY" },
                    { "Client.ZipCode","CLIENTEZIPCODE" },
                    { "User.Name","USERNAME" },
                    { "User.LastName","USERLASTNAME" },
                    { "User.CellPhone","USERPHONE" },
                    { "User.CedRif","USERCEDRIF" },
                };
            return _lesq;
        }
        /// <summary>
        /// IdOrder is included so that GetOrdersNews can match each detail row to its order.
        /// </summary>
        private Dictionary<string, string> GetEsquemaDetailAPI()
        {
            var _lesq = new Dictionary<string, string>
                {
                    { "IdOrder", "IDORDER" },
                    { "GTIN", "GTIN" },
                    { "Quantity", "QUANTITY" },
                    { "UnitPrice", "UNITPRICE" },
                    { "OtherPrice", "OTHERPRICE" },
                };
            return _lesq;
        }

        #endregion

        #region Cortesia

        private bool disposedValue;

        /// <summary>
        /// This only records that disposal happened. The class owns no disposable fields, because
        /// every SqlData is disposed in its method's finally block.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
            }
            disposedValue = true;
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
