/*
 * Gives the delivery-order feature its database access: each public method runs one stored
 * procedure through a fresh SqlData object built from the "DefaultConnection" connection string,
 * and returns typed rows, a single result row or a DataTable. Every call follows the same order:
 * create SqlData, add named parameters, set Esquema from a private builder that pairs a model-side
 * name with a result column name, execute, then dispose SqlData in a finally block whether the
 * call succeeded or not. Optional inputs that are null or empty are sent as DBNull.Value, so the
 * procedure receives SQL NULL. Failures are logged as warnings and rethrown wrapped in a new
 * Exception.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Obvaria.Core.DataProvider.Data;
using Obvaria.Core.FrameWork.Models;
using Obvaria.Core.FrameWork.Services;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;

namespace Obvaria.Core.FrameWork.Repositories
{
    /// <summary>
    /// Implements IDelivery over stored procedures. The only state kept between calls is the
    /// connection string. Each method creates and disposes its own SqlData, so two calls on the
    /// same instance, including concurrent ones, never share a command or parameter collection.
    /// </summary>
    public class DeliveryRepository : IDisposable, IDelivery
    {
        #region DeliveryRepository properties

        /// <summary>
        /// Set by Dispose(bool). Nothing else in the class reads it.
        /// </summary>
        private bool disposedValue;
        private readonly ILogger _logger;
        private readonly IConfiguration _configuration;
        /// <summary>
        /// Read once in the constructor and reused by every method to build its SqlData.
        /// </summary>
        private string _connectionString { get; set; }

        #endregion DeliveryRepository properties

        #region DeliveryRepository constructor

        /// <summary>
        /// Both dependencies come from the host's dependency injection. The logger is typed to this
        /// class, so warnings it writes are categorized under DeliveryRepository.
        /// </summary>
        public DeliveryRepository(IConfiguration configuration, ILogger<DeliveryRepository> logger)
        {
            _logger = logger;
            _configuration = configuration;
            // GetConnectionString looks up the "ConnectionStrings:DefaultConnection" configuration
            // key. If that key is absent the result is null, and that null is handed to every
            // SqlData created later.
            _connectionString = _configuration.GetConnectionString("DefaultConnection");
        }

        #endregion DeliveryRepository constructor

        #region DeliveryRepository methods

        /// <summary>
        /// Lists the pharmacies that carry the selected products. The two selections arrive as
        /// already-built strings and are passed straight through to the procedure. Rows are
        /// materialised as DeliveryFarmaciasConProducto using the schema from
        /// GetSchemePharmacyWithProducts.
        /// </summary>
        public async Task<List<DeliveryFarmaciasConProducto>> GetPharmaciesWithProduct(string FarmaciasSeleccionadas = "", string ProductosSeleccionados = "", string GrupoUsuario = "")
        {
            // A new SqlData per call. It is disposed in the finally block, so the caller never has
            // to release it.
            var _ldato = new SqlData(_connectionString);

            try
            {
                // The selection strings are sent unchanged even when empty. With the default "",
                // @XMLCLIENTES receives an empty string, not SQL NULL, unlike @VGRUPO below.
                _ldato.Parametros.Add("@XMLCLIENTES", FarmaciasSeleccionadas);
                _ldato.Parametros.Add("@XMLPRODUCTOS", ProductosSeleccionados);

                // An empty or null group becomes SQL NULL. For example, GrupoUsuario "" sends
                // NULL, while "ADMIN" sends "ADMIN".
                if (string.IsNullOrEmpty(GrupoUsuario))
                {
                    _ldato.Parametros.Add("@VGRUPO", DBNull.Value);
                }
                else
                {
                    _ldato.Parametros.Add("@VGRUPO", GrupoUsuario);
                }

                // Esquema is set before execution because EjecutarReader receives it as its last
                // argument and uses it to read each column of the result.
                _ldato.Esquema = GetSchemePharmacyWithProducts();

                // EjecutarReader runs synchronously here. It receives an empty instance of the row
                // type, the procedure name, the parameters and the schema, and returns an object
                // whose Valor holds the list of rows.
                var _presultados = _ldato.EjecutarReader(new DeliveryFarmaciasConProducto(), "USP_DSF_GETFARMACIASCONPRODUCTOS", _ldato.Parametros, _ldato.Esquema);

                // The query has already finished by this point. Task.FromResult only wraps the
                // list so the method fits the asynchronous interface, and awaiting it completes
                // immediately.
                return await Task.FromResult(_presultados.Valor);
            }
            catch (Exception ex)
            {
                // The warning records the method name and the exception message. The wrapped
                // exception thrown next keeps the original as InnerException, so the stack trace
                // is not lost.
                _logger.LogWarning("Method: {0}, Message: {1}", "GetPharmaciesWithProduct", ex.Message);

                throw new Exception("Error GetPharmaciesWithProduct.", ex);
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        /// <summary>
        /// Lists the products of the selected pharmacies, optionally narrowed by a search text.
        /// Results are ProductoCloud rows read with the GetSchemeProductsByPharmacy schema.
        /// </summary>
        public async Task<List<ProductoCloud>> GetProductsByPharmacy(string FarmaciasSeleccionadas = "", string ProductosSeleccionados = "", string Busqueda = "", string GrupoUsuario = "")
        {
            var _ldato = new SqlData(_connectionString);

            try
            {
                _ldato.Parametros.Add("@XMLCLIENTES", FarmaciasSeleccionadas);
                _ldato.Parametros.Add("@XMLPRODUCTOS", ProductosSeleccionados);
                // The search text is passed as given. An empty string is sent as an empty string,
                // not NULL.
                _ldato.Parametros.Add("@BUSQUEDA", Busqueda);

                // Same rule as in GetPharmaciesWithProduct: a null or empty group is sent as SQL
                // NULL.
                if (string.IsNullOrEmpty(GrupoUsuario))
                {
                    _ldato.Parametros.Add("@VGRUPO", DBNull.Value);
                }
                else
                {
                    _ldato.Parametros.Add("@VGRUPO", GrupoUsuario);
                }

                _ldato.Esquema = GetSchemeProductsByPharmacy();
                var _presultados = _ldato.EjecutarReader(new ProductoCloud(), "USP_DSF_GETPRODUCTOSPORFARMACIAS", _ldato.Parametros, _ldato.Esquema);

                return await Task.FromResult(_presultados.Valor);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetProductoSinVentas", ex.Message);

                throw new Exception("Error GetProductsByPharmacy.", ex);
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        /// <summary>
        /// Gets the product lines with amounts to prefill a new order for the selected pharmacies
        /// and products. The two selections have no defaults here, so callers must always supply
        /// them.
        /// </summary>
        public async Task<List<DeliveryProductoNuevaOrden>> GetProductsForNewOrder(string FarmaciasSeleccionadas, string ProductosSeleccionados, string Referencia = "", string CodigoAliado = "")
        {
            var _ldato = new SqlData(_connectionString);

            try
            {
                _ldato.Parametros.Add("@XMLCLIENTES", FarmaciasSeleccionadas);
                _ldato.Parametros.Add("@XMLPRODUCTOS", ProductosSeleccionados);
                // The reference is always sent as a string, even when empty.
                _ldato.Parametros.Add("@VREFERENCIA", Referencia);

                // A null or empty CodigoAliado becomes SQL NULL in @VCODIGO. Any non-empty code is
                // sent unchanged, not upper-cased as it is in CreateOrder.
                if (string.IsNullOrEmpty(CodigoAliado))
                {
                    _ldato.Parametros.Add("@VCODIGO", DBNull.Value);
                }
                else
                {
                    _ldato.Parametros.Add("@VCODIGO", CodigoAliado);
                }

                _ldato.Esquema = GetSchemeProductForNewOrder();

                // Rows are read into DeliveryProductoNuevaOrden using the thirteen mappings from
                // GetSchemeProductForNewOrder.
                var _presultados = _ldato.EjecutarReader(new DeliveryProductoNuevaOrden(), "USP_DSF_GETPRODUCTOSPARANUEVAORDEN", _ldato.Parametros, _ldato.Esquema);

                return await Task.FromResult(_presultados.Valor);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetProductsForNewOrder", ex.Message);

                // The new exception carries only a fixed text. The original message survives only
                // in the warning logged above.
                throw new Exception("Error GetProductsForNewOrder.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        /// <summary>
        /// Lists order headers for one pharmacy, optionally filtered by status. Rows use
        /// GetSchemeOrderCab, which has no estimated date or user columns. For those, see GetOrder.
        /// </summary>
        public async Task<List<DeliveryOrderCab>> GetOrderList(int Farmacia, int? Estado = null)
        {
            var _ldato = new SqlData(_connectionString);

            try
            {
                _ldato.Parametros.Add("@IFARMACIA", Farmacia);

                // A status of 0 is a real value and is sent as 0. Only a missing value becomes
                // NULL. For example, Estado null sends NULL and Estado 0 sends 0, unlike the
                // IAliado check in CreateOrder, which also treats 0 as missing.
                if (Estado.HasValue)
                {
                    _ldato.Parametros.Add("@IESTADO", Estado);
                }
                else
                {
                    _ldato.Parametros.Add("@IESTADO", DBNull.Value);
                }

                _ldato.Esquema = GetSchemeOrderCab();

                var _presultados = _ldato.EjecutarReader(new DeliveryOrderCab(), "USP_DSF_GETORDENESPORFARMACIA", _ldato.Parametros, _ldato.Esquema);

                return await Task.FromResult(_presultados.Valor);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetOrderList", ex.Message);

                throw new Exception("Error GetOrderList.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        /// <summary>
        /// Creates a delivery order from the DTO plus a string of requested products. The procedure
        /// answers with a single MessageResult row, read through the Success/Response/Type schema.
        /// </summary>
        public async Task<MessageResult> CreateOrder(DeliveryOrderCreateDTO NewOrder, string ProductosSolicitados)
        {
            var _ldato = new SqlData(_connectionString);

            try
            {
                _ldato.Parametros.Add("@IFARMACIA", NewOrder.IFarmacia);
                _ldato.Parametros.Add("@VREFERENCIA", NewOrder.VReferencia);
                _ldato.Parametros.Add("@VTELEFONO", NewOrder.VTelefono);
                // VDireccion is upper-cased with ToUpper, which uses the current culture. A null
                // address throws NullReferenceException here, which is caught, logged and rethrown
                // as "Error CreateOrder.".
                _ldato.Parametros.Add("@VDIRECCION", NewOrder.VDireccion.ToUpper());

                // The attachment is sent as given. Detail and code below are upper-cased, but only
                // when non-empty, so a missing value is never passed to ToUpper.
                if (string.IsNullOrEmpty(NewOrder.VAdjunto))
                {
                    _ldato.Parametros.Add("@VADJUNTO", DBNull.Value);
                }
                else
                {
                    _ldato.Parametros.Add("@VADJUNTO", NewOrder.VAdjunto);
                }

                if (string.IsNullOrEmpty(NewOrder.VDetalle))
                {
                    _ldato.Parametros.Add("@VDETALLE", DBNull.Value);
                }
                else
                {
                    _ldato.Parametros.Add("@VDETALLE", NewOrder.VDetalle.ToUpper());
                }

                if (string.IsNullOrEmpty(NewOrder.VCodigo))
                {
                    _ldato.Parametros.Add("@VCODIGO", DBNull.Value);
                }
                else
                {
                    _ldato.Parametros.Add("@VCODIGO", NewOrder.VCodigo.ToUpper());
                }

                // Any ally id that is null, zero or negative is sent as NULL. For example, IAliado
                // 0 sends NULL and IAliado 7 sends 7. The explicit null test is kept because
                // comparing a null nullable int with <= 0 is false.
                if (NewOrder.IAliado == null || NewOrder.IAliado <= 0)
                {
                    _ldato.Parametros.Add("@IALIADO", DBNull.Value);
                }
                else
                {
                    _ldato.Parametros.Add("@IALIADO", NewOrder.IAliado);
                }

                _ldato.Parametros.Add("@IUSUARIO", NewOrder.IUsuario);

                // The requested products string is passed unchanged as @XMLPRODUCTOS.
                _ldato.Parametros.Add("@XMLPRODUCTOS", ProductosSolicitados);

                _ldato.Esquema = GetSchemeResult();

                var _presultados = _ldato.EjecutarReader(new MessageResult(), "USP_DSF_INCORDENDELIVERY", _ldato.Parametros, _ldato.Esquema);

                // Find(x => true) returns the first row of the result list, or the type's default
                // (null for a class) when the procedure returned no rows. The same idiom appears
                // in every method that returns one MessageResult.
                return await Task.FromResult(_presultados.Valor.Find(x => true));
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "CreateOrder", ex.Message);

                throw new Exception("Error CreateOrder.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        /// <summary>
        /// Loads one order header by id, using the extended schema that adds the estimated date,
        /// the finished and cancelled flags, and the creating and modifying users.
        /// </summary>
        public async Task<DeliveryOrderCab> GetOrder(int orderId)
        {
            var _ldato = new SqlData(_connectionString);

            try
            {
                _ldato.Parametros.Add("@IORDENDELIVERY", orderId);

                _ldato.Esquema = GetSchemeOrderCabEstimated();

                var _presultados = _ldato.EjecutarReader(new DeliveryOrderCab(), "USP_DSF_GETORDENDELIVERY", _ldato.Parametros, _ldato.Esquema);

                // Returns the first matching row. When no order has that id the list is empty and
                // the result is null for a class type, not an exception.
                return await Task.FromResult(_presultados.Valor.Find(x => true));
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetOrder", ex.Message);

                throw new Exception("Error GetOrder.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        /// <summary>
        /// Lists the attachment rows stored for one order, each read through the four-column
        /// GetSchemeOrderAttachment mapping.
        /// </summary>
        public async Task<List<DeliveryOrderAttachment>> GetOrderAttachments(int orderId)
        {
            var _ldato = new SqlData(_connectionString);

            try
            {
                _ldato.Parametros.Add("@IORDENDELIVERY", orderId);

                _ldato.Esquema = GetSchemeOrderAttachment();

                var _presultados = _ldato.EjecutarReader(new DeliveryOrderAttachment(), "USP_DSF_CONORDENADJUNTOS", _ldato.Parametros, _ldato.Esquema);

                return await Task.FromResult(_presultados.Valor);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetOrderAttachments", ex.Message);

                throw new Exception("Error GetOrderAttachments.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        /// <summary>
        /// Records an attachment location for an order. The imageUrl string is stored as given, and
        /// the file itself is not touched here.
        /// </summary>
        public async Task<MessageResult> UploadFileToOrder(int orderId, string imageUrl)
        {
            var _ldato = new SqlData(_connectionString);

            try
            {
                _ldato.Parametros.Add("@IORDENDELIVERY", orderId);
                _ldato.Parametros.Add("@VADJUNTO", imageUrl);

                _ldato.Esquema = GetSchemeResult();

                var _presultados = _ldato.EjecutarReader(new MessageResult(), "USP_SITE_INCORDENDELIVERYADJUNTO", _ldato.Parametros, _ldato.Esquema);

                // The procedure's single status row is returned. An empty result yields the
                // default value instead of throwing.
                return await Task.FromResult(_presultados.Valor.Find(x => true));
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "UploadFileToOrder", ex.Message);

                throw new Exception("Error UploadFileToOrder.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        /// <summary>
        /// Removes an attachment by its own id, not by order id, through a procedure that returns
        /// one status row.
        /// </summary>
        public async Task<MessageResult> DeleteAttachment(int attachmentId)
        {
            var _ldato = new SqlData(_connectionString);

            try
            {
                _ldato.Parametros.Add("@IADJUNTO", attachmentId);

                _ldato.Esquema = GetSchemeResult();

                var _presultados = _ldato.EjecutarReader(new MessageResult(), "USP_DSF_ACTORDENDELIVERYADJUNTO", _ldato.Parametros, _ldato.Esquema);

                return await Task.FromResult(_presultados.Valor.Find(x => true));
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "DeleteAttachment", ex.Message);

                throw new Exception("Error DeleteAttachment.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        /// <summary>
        /// Lists the detail lines of one order. Each line is read with GetSchemeOrderDet, which
        /// covers requested and granted quantities, price, tax and discount amounts.
        /// </summary>
        public async Task<List<DeliveryOrderDetail>> GetDetailsByOrder(int orderId)
        {
            var _ldato = new SqlData(_connectionString);

            try
            {
                _ldato.Parametros.Add("@IORDENDELIVERY", orderId);

                _ldato.Esquema = GetSchemeOrderDet();

                var _presultados = _ldato.EjecutarReader(new DeliveryOrderDetail(), "USP_DSF_GETORDENDELIVERYDET", _ldato.Parametros, _ldato.Esquema);

                return await Task.FromResult(_presultados.Valor);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetOrderList", ex.Message);

                throw new Exception("Error GetOrderList.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        /// <summary>
        /// Gets order status rows. Passing no id, or an id of zero or less, sends NULL to the
        /// procedure. A positive id sends that id.
        /// </summary>
        public async Task<List<DeliveryOrderStatus>> GetStatusByOrders(int? orderId = null)
        {
            var _ldato = new SqlData(_connectionString);

            try
            {
                // For example, orderId null or -1 sends @IORDENDELIVERYCAB NULL, and orderId 42
                // sends 42.
                if (orderId == null || orderId <= 0)
                {
                    _ldato.Parametros.Add("@IORDENDELIVERYCAB", DBNull.Value);
                }
                else
                {
                    _ldato.Parametros.Add("@IORDENDELIVERYCAB", orderId);
                }

                _ldato.Esquema = GetSchemeOrderStatus();

                var _presultados = _ldato.EjecutarReader(new DeliveryOrderStatus(), "USP_DSF_GETESTATUSORDEN", _ldato.Parametros, _ldato.Esquema);

                return await Task.FromResult(_presultados.Valor);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetStatusByOrders", ex.Message);

                throw new Exception("Error GetStatusByOrders.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        /// <summary>
        /// Updates an order's status, products, optional attachment and detail in one procedure
        /// call, recording userId as the modifying user. The procedure's single status row is
        /// returned.
        /// </summary>
        public async Task<MessageResult> UpdateOrder(int orderId, int estatusId, string detail, string attachment, string xmlProducts, int userId)
        {
            var _ldato = new SqlData(_connectionString);

            try
            {
                _ldato.Parametros.Add("@IORDENDELIVERY", orderId);
                _ldato.Parametros.Add("@IESTATUS", estatusId);
                // xmlProducts is always sent as given, including when it is empty or null.
                _ldato.Parametros.Add("@XMLPRODUCTOS", xmlProducts);

                if (string.IsNullOrEmpty(attachment))
                {
                    _ldato.Parametros.Add("@VADJUNTO", DBNull.Value);
                }
                else
                {
                    _ldato.Parametros.Add("@VADJUNTO", attachment);
                }

                if (string.IsNullOrEmpty(detail))
                {
                    _ldato.Parametros.Add("@VDETALLE", DBNull.Value);
                }
                else
                {
                    // Detail text is stored upper-cased, as in CreateOrder. Empty detail becomes
                    // NULL, so ToUpper never sees null.
                    _ldato.Parametros.Add("@VDETALLE", detail.ToUpper());
                }

                _ldato.Parametros.Add("@IUSUARIOMOD", userId);

                _ldato.Esquema = GetSchemeResult();

                var _presultados = _ldato.EjecutarReader(new MessageResult(), "USP_DSF_ACTORDENDELIVERY", _ldato.Parametros, _ldato.Esquema);

                return await Task.FromResult(_presultados.Valor.Find(x => true));
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "UpdateOrder", ex.Message);

                throw new Exception("Error UpdateOrder.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        /// <summary>
        /// Lists the log rows for one order. The log schema maps the status description column
        /// VDESCRIPCION onto the name VEstatus.
        /// </summary>
        public async Task<List<DeliveryOrderLog>> GetDeliveryOrderLogs(int orderId)
        {
            var _ldato = new SqlData(_connectionString);

            try
            {
                _ldato.Parametros.Add("@IORDENDELIVERY", orderId);

                _ldato.Esquema = GetSchemeOrderLogCab();

                var _presultados = _ldato.EjecutarReader(new DeliveryOrderLog(), "USP_DSF_CONLOGORDENDELIVERY", _ldato.Parametros, _ldato.Esquema);

                return await Task.FromResult(_presultados.Valor);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetDeliveryOrderLogs", ex.Message);

                throw new Exception("Error GetDeliveryOrderLogs.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        /// <summary>
        /// Runs a seller sales report for a date range and returns the raw DataTable rather than
        /// typed rows. The dates are passed as strings, so their format must be one the procedure
        /// accepts. The four report methods share this parameter set and differ only in the
        /// procedure they call.
        /// </summary>
        public async Task<DataTable> GetVentasXVendedor(string desde, string hasta, string xmlfarmacia = null, string xmlvendedor = null, string grupoUsuario = null)
        {
            var _ldato = new SqlData(_connectionString);

            try
            {
                // Filters are optional. A null or empty filter string becomes NULL, and a
                // non-empty one is upper-cased before sending.
                if (string.IsNullOrEmpty(xmlvendedor))
                {
                    _ldato.Parametros.Add("@XMLVENDEDOR", DBNull.Value);
                }
                else
                {
                    _ldato.Parametros.Add("@XMLVENDEDOR", xmlvendedor.ToUpper());
                }

                if (string.IsNullOrEmpty(xmlfarmacia))
                {
                    _ldato.Parametros.Add("@XMLFARMACIA", DBNull.Value);
                }
                else
                {
                    _ldato.Parametros.Add("@XMLFARMACIA", xmlfarmacia.ToUpper());
                }

                _ldato.Parametros.Add("@DDESDE", desde);
                _ldato.Parametros.Add("@DHASTA", hasta);
                // The cast to object is required because both branches of a conditional expression
                // must share one type, and string and DBNull have none in common.
                _ldato.Parametros.Add("@VGRUPO", !string.IsNullOrEmpty(grupoUsuario) ? (object)grupoUsuario : DBNull.Value);

                _ldato.Esquema = GetSchemeReporteDeliveryXVendedor();

                // Unlike the typed queries, this path truly awaits SqlData's asynchronous
                // DataTable execution. Only the procedure name and parameters are passed.
                var _presultados = await _ldato.EjecutarDataTableAsync("USP_DSF_GETVENTASXVENDEDOR", _ldato.Parametros);

                return _presultados.Valor;
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetVentasXVendedor", ex.Message);

                // The original message is appended to the new exception's text, so callers can see
                // the cause without reading the log.
                throw new Exception("Error GetVentasXVendedor: " + ex.Message);
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        /// <summary>
        /// Same inputs and handling as GetVentasXVendedor, but it runs a different procedure and
        /// returns that procedure's DataTable.
        /// </summary>
        public async Task<DataTable> GetVentasXHora(string desde, string hasta, string xmlfarmacia = null, string xmlvendedor = null, string grupoUsuario = null)
        {
            var _ldato = new SqlData(_connectionString);

            try
            {
                if (string.IsNullOrEmpty(xmlvendedor))
                {
                    _ldato.Parametros.Add("@XMLVENDEDOR", DBNull.Value);
                }
                else
                {
                    _ldato.Parametros.Add("@XMLVENDEDOR", xmlvendedor.ToUpper());
                }

                if (string.IsNullOrEmpty(xmlfarmacia))
                {
                    _ldato.Parametros.Add("@XMLFARMACIA", DBNull.Value);
                }
                else
                {
                    _ldato.Parametros.Add("@XMLFARMACIA", xmlfarmacia.ToUpper());
                }

                _ldato.Parametros.Add("@DDESDE", desde);
                _ldato.Parametros.Add("@DHASTA", hasta);
                _ldato.Parametros.Add("@VGRUPO", !string.IsNullOrEmpty(grupoUsuario) ? (object)grupoUsuario : DBNull.Value);

                _ldato.Esquema = GetSchemeReporteDeliveryXVendedor();

                var _presultados = await _ldato.EjecutarDataTableAsync("USP_DSH_CONORDENDELIVERY", _ldato.Parametros);

                return _presultados.Valor;
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetVentasXHora", ex.Message);

                throw new Exception("Error GetVentasXHora: " + ex.Message);
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        /// <summary>
        /// Same inputs and handling as the other reports. It returns the DataTable produced by the
        /// seller management procedure.
        /// </summary>
        public async Task<DataTable> GetGestionXVendedor(string desde, string hasta, string xmlfarmacia = null, string xmlvendedor = null, string grupoUsuario = null)
        {
            var _ldato = new SqlData(_connectionString);

            try
            {
                if (string.IsNullOrEmpty(xmlvendedor))
                {
                    _ldato.Parametros.Add("@XMLVENDEDOR", DBNull.Value);
                }
                else
                {
                    _ldato.Parametros.Add("@XMLVENDEDOR", xmlvendedor.ToUpper());
                }

                if (string.IsNullOrEmpty(xmlfarmacia))
                {
                    _ldato.Parametros.Add("@XMLFARMACIA", DBNull.Value);
                }
                else
                {
                    _ldato.Parametros.Add("@XMLFARMACIA", xmlfarmacia.ToUpper());
                }

                _ldato.Parametros.Add("@DDESDE", desde);
                _ldato.Parametros.Add("@DHASTA", hasta);
                _ldato.Parametros.Add("@VGRUPO", !string.IsNullOrEmpty(grupoUsuario) ? (object)grupoUsuario : DBNull.Value);

                _ldato.Esquema = GetSchemeReporteDeliveryXVendedor();

                var _presultados = await _ldato.EjecutarDataTableAsync("USP_DSF_GETGESTIONXVENDEDOR", _ldato.Parametros);

                return _presultados.Valor;
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetGestionXVendedor", ex.Message);

                throw new Exception("Error GetGestionXVendedor: " + ex.Message);
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        /// <summary>
        /// Same inputs and handling as the other reports. It returns the DataTable produced by the
        /// per-pharmacy sales procedure.
        /// </summary>
        public async Task<DataTable> GetVentasXFarmacia(string desde, string hasta, string xmlfarmacia = null, string xmlvendedor = null, string grupoUsuario = null)
        {
            var _ldato = new SqlData(_connectionString);

            try
            {
                if (string.IsNullOrEmpty(xmlvendedor))
                {
                    _ldato.Parametros.Add("@XMLVENDEDOR", DBNull.Value);
                }
                else
                {
                    _ldato.Parametros.Add("@XMLVENDEDOR", xmlvendedor.ToUpper());
                }

                if (string.IsNullOrEmpty(xmlfarmacia))
                {
                    _ldato.Parametros.Add("@XMLFARMACIA", DBNull.Value);
                }
                else
                {
                    _ldato.Parametros.Add("@XMLFARMACIA", xmlfarmacia.ToUpper());
                }

                _ldato.Parametros.Add("@DDESDE", desde);
                _ldato.Parametros.Add("@DHASTA", hasta);
                _ldato.Parametros.Add("@VGRUPO", !string.IsNullOrEmpty(grupoUsuario) ? (object)grupoUsuario : DBNull.Value);

                _ldato.Esquema = GetSchemeReporteDeliveryXVendedor();

                var _presultados = await _ldato.EjecutarDataTableAsync("USP_DSF_GETVENTASXFARMACIA", _ldato.Parametros);

                return _presultados.Valor;
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetVentasXFarmacia", ex.Message);

                throw new Exception("Error GetVentasXFarmacia: " + ex.Message);
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        /// <summary>
        /// Lists sellers, optionally limited by a pharmacy filter string. Each seller is read with
        /// the three-column GetSchemeUsuarioVendedor mapping.
        /// </summary>
        public async Task<List<DeliverySeller>> GetVendedores(string xmlfarmacia = null)
        {
            var _ldato = new SqlData(_connectionString);

            try
            {
                if (string.IsNullOrEmpty(xmlfarmacia))
                {
                    _ldato.Parametros.Add("@XMLFARMACIA", DBNull.Value);
                }
                else
                {
                    // The filter is upper-cased only when present. A null or empty filter sends
                    // NULL.
                    _ldato.Parametros.Add("@XMLFARMACIA", xmlfarmacia.ToUpper());
                }

                _ldato.Esquema = GetSchemeUsuarioVendedor();

                // This is a typed read, unlike the reports above. EjecutarReader gets the schema
                // and returns DeliverySeller rows synchronously.
                var _presultados = _ldato.EjecutarReader(new DeliverySeller(), "USP_DSF_GETVENDEDORXDELIVERY", _ldato.Parametros, _ldato.Esquema);

                return await Task.FromResult(_presultados.Valor);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetVendedores", ex.Message);

                throw new Exception("Error GetVendedores: " + ex.Message);
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        #endregion DeliveryRepository methods

        #region DeliveryRepository private methods

        /// <summary>
        /// Each schema builder returns a new dictionary on every call, so one method changing its
        /// Esquema cannot affect another call. This one pairs the three MessageResult names with
        /// the columns the write procedures return.
        /// </summary>
        private Dictionary<string, string> GetSchemeResult()
        {
            var _esquema = new Dictionary<string, string>
            {
                {"Success", "SUCCESS"},
                {"Response", "RESPONSE"},
                {"Type", "TYPE"}
            };

            return _esquema;
        }

        /// <summary>
        /// Mapping for pharmacies carrying a product. Keys are the names on the model side and
        /// values are the result column names. For example, Precio is read from PRECIOBS and
        /// PrecioDolar from PRECIODOLAR.
        /// </summary>
        private Dictionary<string, string> GetSchemePharmacyWithProducts()
        {
            var _esquema = new Dictionary<string, string>
            {
                {"DescripcionFarmacia", "VDESFARM"},
                {"DescripcionProducto", "VDESPROD"},
                {"IProducto", "IPRODUCTO"},
                {"Existencia", "EXISTENCIA"},
                {"Alicuota", "ALICUOTA"},
                {"Precio", "PRECIOBS"},
                {"PrecioDolar", "PRECIODOLAR"},
                {"Telefono", "VTELEFONO"},
                {"NombreEstado", "VDESESTADO"},
                {"NombreCiudad", "VDESCIUDAD"},
                {"FechaActualizacion", "VFECHAACT"},
                {"Direccion", "VDIRECCION"},
                {"BServicio", "BSERVICIO"},
            };

            return _esquema;
        }

        /// <summary>
        /// Mapping for product rows per pharmacy. Cadena is read from ICADENA and Descripcion from
        /// VDESPROD.
        /// </summary>
        private Dictionary<string, string> GetSchemeProductsByPharmacy()
        {
            var _esquema = new Dictionary<string, string>
            {
                {"IProductoCloud", "IPRODUCTOCLOUD"},
                {"Cadena", "ICADENA"},
                {"CodBarra", "VCODBARRA"},
                {"Descripcion", "VDESPROD"},
                {"Precio", "NPRECIO"},
                {"Costo", "NCOSTO"},
                {"FechaSincronizacion", "DFECHASINC"}
            };

            return _esquema;
        }

        /// <summary>
        /// Mapping for new-order product lines, with local and USD amounts kept in separate column
        /// pairs such as NMONTOTOTAL and NMONTOTOTALUSD.
        /// </summary>
        private Dictionary<string, string> GetSchemeProductForNewOrder()
        {
            var _esquema = new Dictionary<string, string>
            {
                {"IProducto", "IPRODUCTO"},
                {"CodigoBarra", "VCODBARRA"},
                {"DescripcionProducto", "VDESCRIPCION"},
                {"Existencia", "IEXISTENCIA"},
                {"Precio", "NPRECIO"},
                {"PrecioUSD", "NPRECIOUSD"},
                {"CantidadProducto", "ICANTIDAD"},
                {"Alicuota", "NALICUOTA"},
                {"AlicuotaUSD", "NALICUOTAUSD"},
                {"Monto", "NMONTO"},
                {"MontoUSD", "NMONTOUSD"},
                {"MontoTotal", "NMONTOTOTAL"},
                {"MontoTotalUSD", "NMONTOTOTALUSD"},
            };

            return _esquema;
        }

        /// <summary>
        /// Order header mapping used by GetOrderList. It is a subset of GetSchemeOrderCabEstimated.
        /// </summary>
        private Dictionary<string, string> GetSchemeOrderCab()
        {
            var _esquema = new Dictionary<string, string>
            {
                {"IOrdenDelivery", "IORDENDELIVERY"},
                {"IFarmacia", "IFARMACIA"},
                {"VFarmaciaDesc", "VFARMACIADESC"},
                {"ICliente", "ICLIENTE"},
                {"VReferencia", "VREFERENCIA"},
                {"VDescripcion", "VDESCRIPCION"},
                {"VTelefono", "VTELEFONO"},
                {"VDireccion", "VDIRECCION"},
                {"VDetalle", "VDETALLE"},
                {"DFecha", "DFECHA"},
                {"NTasa", "NTASA"},
                {"NMontoTotal", "NMONTOTOTAL"},
                {"IEstatus", "IESTATUS"},
                {"VEstatusDesc", "VESTATUSDESC"},
                {"DActReg", "DACTREG"},
                {"DUltSin", "DULTSIN"},
            };

            return _esquema;
        }

        /// <summary>
        /// Full order header mapping used by GetOrder. It adds DFECHAESTIMADA, BFINALIZADO,
        /// BANULADO and the creating and modifying user columns to the list schema.
        /// </summary>
        private Dictionary<string, string> GetSchemeOrderCabEstimated()
        {
            var _esquema = new Dictionary<string, string>
            {
                {"IOrdenDelivery", "IORDENDELIVERY"},
                {"IFarmacia", "IFARMACIA"},
                {"VFarmaciaDesc", "VFARMACIADESC"},
                {"ICliente", "ICLIENTE"},
                {"VReferencia", "VREFERENCIA"},
                {"VDescripcion", "VDESCRIPCION"},
                {"VTelefono", "VTELEFONO"},
                {"VDireccion", "VDIRECCION"},
                {"VDetalle", "VDETALLE"},
                {"DFecha", "DFECHA"},
                {"DFechaEstimada", "DFECHAESTIMADA"},
                {"NTasa", "NTASA"},
                {"NMontoTotal", "NMONTOTOTAL"},
                {"IEstatus", "IESTATUS"},
                {"VEstatusDesc", "VESTATUSDESC"},
                {"BFinalizado", "BFINALIZADO"},
                {"BAnulado", "BANULADO"},
                {"DActReg", "DACTREG"},
                {"DUltSin", "DULTSIN"},
                {"IUsuario", "IUSUARIO"},
                {"VUsuario", "VUSUARIO"},
                {"IUsuarioMod", "IUSUARIOMOD"},
                {"VUsuarioMod", "VUSUARIOMOD"},
            };

            return _esquema;
        }

        /// <summary>
        /// Order detail mapping, with both ICANTIDADSOLICITADA and ICANTIDAD, so requested and
        /// granted quantities can differ per line.
        /// </summary>
        private Dictionary<string, string> GetSchemeOrderDet()
        {
            var _esquema = new Dictionary<string, string>
            {
                {"IOrdenDeliveryDet", "IORDENDELIVERYDET"},
                {"IOrdenDelivery", "IORDENDELIVERY"},
                {"IProducto", "IPRODUCTO"},
                {"VDescripcion", "VDESCRIPCION"},
                {"IDisponibilidad", "IDISPONIBILIDAD"},
                {"ICantidadSolicitada", "ICANTIDADSOLICITADA"},
                {"ICantidad", "ICANTIDAD"},
                {"NPrecio", "NPRECIO"},
                {"NAlicuota", "NALICUOTA"},
                {"NAlicuotaTotal", "NALICUOTATOTAL"},
                {"NDescuentoFicha", "NDESCUENTOFICHA"},
                {"NMonto", "NMONTO"},
                {"NMontoTotal", "NMONTOTOTAL"},
                {"DActReg", "DACTREG"},
                {"DUltSin", "DULTSIN"},
            };

            return _esquema;
        }

        /// <summary>
        /// Status mapping for GetStatusByOrders, including the previous status, time, ordering,
        /// message and icon columns.
        /// </summary>
        private Dictionary<string, string> GetSchemeOrderStatus()
        {
            var _esquema = new Dictionary<string, string>
            {
                {"IOrdenEstatus", "IORDENESTATUS"},
                {"VDescripcion", "VDESCRIPCION"},
                {"DActReg", "DACTREG"},
                {"BPrincipal", "BPRINCIPAL"},
                {"IEstatusAnt", "IESTATUSANT"},
                {"VEstatusAnt", "VESTATUSANT"},
                {"ITiempoOpt", "ITIEMPOOPT"},
                {"IOrden", "IORDEN"},
                {"VMensajeExito", "VMENSAJEEXITO"},
                {"VIcono", "VICONO"},
                {"BFinalizado", "BFINALIZADO"},
            };

            return _esquema;
        }

        /// <summary>
        /// Log mapping. All keys except one match their column names. VEstatus is the exception and
        /// reads the VDESCRIPCION column.
        /// </summary>
        private Dictionary<string, string> GetSchemeOrderLogCab()
        {
            var _esquema = new Dictionary<string, string>
            {
                {"ILogOrdenDeliveryCab", "ILOGORDENDELIVERYCAB"},
                {"IOrdenDeliveryCab", "IORDENDELIVERYCAB"},
                {"IFarmacia", "IFARMACIA"},
                {"ICliente", "ICLIENTE"},
                {"VDetalle", "VDETALLE"},
                {"DFecha", "DFECHA"},
                {"NTasa", "NTASA"},
                {"NMontoTotal", "NMONTOTOTAL"},
                {"IEstatus", "IESTATUS"},
                {"VEstatus", "VDESCRIPCION"},
                {"DUltSin", "DULTSIN"},
                {"BTiempoCumplido", "BTIEMPOCUMPLIDO"},
                {"IUsuario", "IUSUARIO"},
                {"VUsuario", "VUSUARIO"},
                {"IUsuarioMod", "IUSUARIOMOD"},
                {"VUsuarioMod", "VUSUARIOMOD"},
            };

            return _esquema;
        }

        /// <summary>
        /// Attachment mapping for GetOrderAttachments, with the attachment id, its order id, the
        /// stored location and the last sync time.
        /// </summary>
        private Dictionary<string, string> GetSchemeOrderAttachment()
        {
            var _esquema = new Dictionary<string, string>
            {
                {"IOrdenDeliveryAdjunto", "IORDENDELIVERYADJUNTO"},
                {"IOrdenDelivery", "IORDENDELIVERY"},
                {"VAdjunto", "VADJUNTO"},
                {"DUltSin", "DULTSIN"},
            };

            return _esquema;
        }

        /// <summary>
        /// Report mapping, assigned before each DataTable report call.
        /// </summary>
        private Dictionary<string, string> GetSchemeReporteDeliveryXVendedor()
        {
            var _esquema = new Dictionary<string, string>
            {
                {"IUsuario", "IUSUARIO"},
                {"VUsuario", "VUSUARIO"},
                {"ICantidad", "ICANTIDAD"},
                {"IFarmacia", "IFARMACIA"},
                {"VFarmacia", "VFARMACIA"},
                {"Creada", "CREADA"},
                {"Confirmada", "CONFIRMADA"},
                {"Pagada", "PAGADA"},
                {"Despachada", "DESPACHADA"},
                {"Entregada", "ENTREGADA"},
                {"ITiempoFinal", "ITIEMPOFINAL"},
            };

            return _esquema;
        }

        /// <summary>
        /// Seller mapping for GetVendedores: id, name and email columns.
        /// </summary>
        private Dictionary<string, string> GetSchemeUsuarioVendedor()
        {
            var _esquema = new Dictionary<string, string>
            {
                {"IUsuario", "IUSUARIO"},
                {"VUsuario", "VUSUARIO"},
                {"VCorreo", "VCORREO"},
            };

            return _esquema;
        }

        #endregion DeliveryRepository private methods

        #region Dispose

        /// <summary>
        /// Standard dispose pattern. The body only marks the instance as disposed, because each
        /// method already disposes its own SqlData.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {                
            }

            disposedValue = true;
        }

        /// <summary>
        /// Runs the disposing path once, then tells the garbage collector it need not finalize this
        /// instance.
        /// </summary>
        public void Dispose()
        {
            // No cambiar este código. Ponga el código de limpieza en el método 'Dispose(bool disposing)'
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        #endregion Dispose
    }
}
