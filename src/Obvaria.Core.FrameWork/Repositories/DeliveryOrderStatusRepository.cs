/*
 * Runs create, read, update and delete of delivery order statuses through stored procedures, using
 * a SqlData helper built from the "DefaultConnection" connection string. Each public method
 * follows the same steps: open a new SqlData, add the procedure parameters, choose a column map,
 * run the reader and return its first mapped row. Writes and deletes read back a MessageResult,
 * while the read returns a DeliveryOrderStatus. No state is shared between calls except the
 * connection string, so the methods can run in any order.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Obvaria.Core.DataProvider.Data;
using Obvaria.Core.FrameWork.Models;
using Obvaria.Core.FrameWork.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Obvaria.Core.FrameWork.Repositories
{
    public class DeliveryOrderStatusRepository : IDeliveryOrderStatus, IDisposable
    {
        #region Variables
        private bool disposedValue;
        private readonly ILogger _logger;
        private readonly IConfiguration _configuration;
        /// <summary>
        /// Read once in the constructor and reused by every call, so a change to configuration only
        /// takes effect in a new instance.
        /// </summary>
        private string _connectionString { get; set; }
        #endregion Variables

        #region Constructor
        public DeliveryOrderStatusRepository(IConfiguration configuration, ILogger<DeliveryOrderStatusRepository> logger)
        {
            _logger = logger;
            _configuration = configuration;
            _connectionString = _configuration.GetConnectionString("DefaultConnection");
        }
        #endregion Constructor

        #region Order-Status
        public async Task<MessageResult> CreateOrderStatus(DeliveryOrderStatus orderStatus)
        {
            // Each call gets its own SqlData, and the finally block disposes it, so no connection
            // outlives the call.
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                _ldato.Parametros.Add("@ITIEMPOOPT", orderStatus.ITiempoOpt);
                _ldato.Parametros.Add("@BPRINCIPAL", orderStatus.BPrincipal);
                _ldato.Parametros.Add("@BFINALIZADO", orderStatus.BFinalizado);
                // A null or empty string becomes DBNull, so the database stores NULL in both
                // cases; for example "" and null give the same row.
                if (string.IsNullOrEmpty(orderStatus.VDescripcion))
                {
                    _ldato.Parametros.Add("@VDESCRIPCION", DBNull.Value);
                }
                else
                {
                    _ldato.Parametros.Add("@VDESCRIPCION", orderStatus.VDescripcion);
                }
                if (string.IsNullOrEmpty(orderStatus.VMensajeExito))
                {
                    _ldato.Parametros.Add("@VMENSAJE", DBNull.Value);
                }
                else
                {
                    _ldato.Parametros.Add("@VMENSAJE", orderStatus.VMensajeExito);
                }
                if (string.IsNullOrEmpty(orderStatus.VIcono))
                {
                    _ldato.Parametros.Add("@VICONO", DBNull.Value);
                }
                else
                {
                    _ldato.Parametros.Add("@VICONO", orderStatus.VIcono);
                }
                // Zero counts as "no previous status" and is sent as NULL, so a real previous
                // status with id 0 cannot be stored.
                if (orderStatus.IEstatusAnt == 0)
                {
                    _ldato.Parametros.Add("@IESTATUSANT", DBNull.Value);
                }
                else
                {
                    _ldato.Parametros.Add("@IESTATUSANT", orderStatus.IEstatusAnt);
                }
                // The result map is set on Esquema and also passed to EjecutarReader on the next
                // line.
                _ldato.Esquema = GetSchemeResult();
                // EjecutarReader runs synchronously, so Task.FromResult only wraps a finished
                // value and the await never yields. Find(x => true) picks the first mapped row and
                // ignores any later rows.
                return await Task.FromResult(_ldato.EjecutarReader<MessageResult>(new MessageResult(), "USP_DSF_INCORDENESTATUSDELIVERY", _ldato.Parametros, _ldato.Esquema).Valor.Find(x => true));
            }
            catch (Exception ex)
            {
                // Only the message is logged, and the original exception is not attached to the
                // one thrown next.
                _logger.LogWarning("Method: {0}, Message: {1}", "CreateOrderStatus", ex.Message);
                // Callers get a generic Exception that names only the method; the real cause is in
                // the warning log alone.
                throw new Exception("Error CreateOrderStatus.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        /// <summary>
        /// Takes its column map from GetSchemeOrderStatus instead of GetSchemeResult, because this
        /// procedure returns status rows rather than a success or response result.
        /// </summary>
        public async Task<DeliveryOrderStatus> GetOrderStatus(int iOrderStatus)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                _ldato.Parametros.Add("@IORDENESTATUS", iOrderStatus);
                _ldato.Esquema = GetSchemeOrderStatus();
                // If several rows match, only the first is returned.
                return await Task.FromResult(_ldato.EjecutarReader<DeliveryOrderStatus>(new DeliveryOrderStatus(), "USP_DSF_CONORDENESTATUSDELIVERY", _ldato.Parametros, _ldato.Esquema).Valor.Find(x => true));
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetOrderStatus", ex.Message);
                throw new Exception("Error GetOrderStatus.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        public async Task<MessageResult> UpdateOrderStatus(DeliveryOrderStatus orderStatus)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                // Unlike CreateOrderStatus, this method identifies the target row and its order,
                // so the caller must fill in IOrdenEstatus and IOrden.
                _ldato.Parametros.Add("@IORDENESTATUS", orderStatus.IOrdenEstatus);
                _ldato.Parametros.Add("@IORDEN", orderStatus.IOrden);
                _ldato.Parametros.Add("@ITIEMPOOPT", orderStatus.ITiempoOpt);
                _ldato.Parametros.Add("@BPRINCIPAL", orderStatus.BPrincipal);
                _ldato.Parametros.Add("@BFINALIZADO", orderStatus.BFinalizado);
                if (string.IsNullOrEmpty(orderStatus.VDescripcion))
                {
                    _ldato.Parametros.Add("@VDESCRIPCION", DBNull.Value);
                }
                else
                {
                    _ldato.Parametros.Add("@VDESCRIPCION", orderStatus.VDescripcion);
                }
                if (string.IsNullOrEmpty(orderStatus.VMensajeExito))
                {
                    _ldato.Parametros.Add("@VMENSAJE", DBNull.Value);
                }
                else
                {
                    _ldato.Parametros.Add("@VMENSAJE", orderStatus.VMensajeExito);
                }
                if (string.IsNullOrEmpty(orderStatus.VIcono))
                {
                    _ldato.Parametros.Add("@VICONO", DBNull.Value);
                }
                else
                {
                    _ldato.Parametros.Add("@VICONO", orderStatus.VIcono);
                }
                // Same zero-to-NULL rule as in CreateOrderStatus: passing 0 clears the previous
                // status rather than leaving it unchanged.
                if (orderStatus.IEstatusAnt == 0)
                {
                    _ldato.Parametros.Add("@IESTATUSANT", DBNull.Value);
                }
                else
                {
                    _ldato.Parametros.Add("@IESTATUSANT", orderStatus.IEstatusAnt);
                }
                _ldato.Esquema = GetSchemeResult();
                return await Task.FromResult(_ldato.EjecutarReader<MessageResult>(new MessageResult(), "USP_DSF_ACTORDENESTATUSDELIVERY", _ldato.Parametros, _ldato.Esquema).Valor.Find(x => true));
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "UpdateOrderStatus", ex.Message);
                throw new Exception("Error UpdateOrderStatus.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        /// <summary>
        /// Sends only the status id and reads the procedure's outcome through the same result map
        /// as create and update.
        /// </summary>
        public async Task<MessageResult> DeleteOrderStatus(int iOrderStatus)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                _ldato.Parametros.Add("@IORDENESTATUS", iOrderStatus);
                _ldato.Esquema = GetSchemeResult();
                return await Task.FromResult(_ldato.EjecutarReader<MessageResult>(new MessageResult(), "USP_DSF_ELIORDENESTATUSDELIVERY", _ldato.Parametros, _ldato.Esquema).Valor.Find(x => true));
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "DeleteOrderStatus", ex.Message);
                throw new Exception("Error DeleteOrderStatus.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }
        #endregion Order-Status

        #region Private Methods
        /// <summary>
        /// Builds a new map on each call, pairing MessageResult property names with the upper-case
        /// column names the write procedures return.
        /// </summary>
        private Dictionary<string, string> GetSchemeResult()
        {
            return new Dictionary<string, string>
            {
                {"Success","SUCCESS" },
                {"Response","RESPONSE" },
                {"Type","TYPE" }
            };
        }

        private Dictionary<string, string> GetSchemeOrderStatus()
        {
            return new Dictionary<string, string>
            {
                {"IOrdenEstatus","IORDENESTATUS" },
                {"VDescripcion","VDESCRIPCION" },
                {"DActReg","DACTREG" },
                {"BPrincipal","BPRINCIPAL" },
                {"IEstatusAnt","IESTATUSANT" },
                {"ITiempoOpt","ITIEMPOOPT" },
                {"IOrden","IORDEN" },
                {"VMensajeExito","VMENSAJEEXITO" },
                {"VIcono","VICONO" },
                {"BFinalizado","BFINALIZADO" }
            };
        }
        #endregion Private Methods

        /// <summary>
        /// Only marks the instance as disposed. The repository holds no connection of its own,
        /// because every method disposes its SqlData before returning.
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
            // No cambie este código. Coloque el código de limpieza en el método "Dispose(bool disposing)".
            Dispose(disposing: true);
            // Keeps the standard dispose pattern so that subclasses overriding Dispose(bool) are
            // handled the same way.
            GC.SuppressFinalize(this);
        }
    }
}
