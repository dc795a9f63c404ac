/*
 * Reads the tracking status history of one delivery order by running a stored procedure through
 * SqlData and mapping its rows into DeliveryOrderTrackingEstatus objects using a name-pair schema.
 * The connection string is read once in the constructor. Each call then creates its own SqlData,
 * adds the order id, sets the schema, runs the reader and disposes SqlData in finally. Any failure
 * is logged as a warning with the exception message. It is then replaced by a plain Exception that
 * carries only a fixed text.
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
    public class DeliveryTrackingRepository : IDeliveryTracking, IDisposable
    {
        #region .DEFINITION
        private bool disposedValue;
        private readonly ILogger _logger;
        private readonly IConfiguration _configuration;
        private string _connectionString { get; set; }

        public DeliveryTrackingRepository(IConfiguration configuration, ILogger<DeliveryTrackingRepository> logger)
        {
            _logger = logger;
            _configuration = configuration;
            // GetConnectionString reads "ConnectionStrings:DefaultConnection" a single time, so
            // later changes to the configuration are not seen by this instance.
            _connectionString = _configuration.GetConnectionString("DefaultConnection");
        }

        public async Task<List<DeliveryOrderTrackingEstatus>> GetDeliveryTrackingEstatus(int orderId)
        {
            // A new SqlData is created for each call, so parameters and schema never carry over
            // between calls or between concurrent callers.
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");

            try
            {
                _ldato.Parametros.Add("@IORDENDELIVERY", orderId);

                _ldato.Esquema = GetOrderDeliveryTrackingEstatusEsquema();
                // The blank model instance and the schema are both handed to EjecutarReader, and
                // the call waits at most 30 for the procedure to finish.
                var _order = _ldato.EjecutarReader(new DeliveryOrderTrackingEstatus(), "USP_DSF_CONORDENDELIVERYTRACKINGESTATUS", _ldato.Parametros, _ldato.Esquema, 30);

                // The query has already run synchronously on the calling thread, and
                // Task.FromResult only wraps the finished list, so this await never yields.
                return await Task.FromResult(_order.Valor);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetDeliveryTrackingEstatus", ex.Message);
                // The caller receives only this fixed text. The original message goes to the log
                // and nowhere else.
                throw new Exception("Error GetDeliveryTrackingEstatus.");
            }
            finally
            {
                // The finally block releases SqlData whether the query succeeded or threw.
                _ldato.Dispose();
            }
        }

        /// <summary>
        /// Read esquema OrderDeliveryTrackingEstatus
        /// </summary>
        private Dictionary<string, string> GetOrderDeliveryTrackingEstatusEsquema()
        {
            return new Dictionary<string, string>
            {
                { "IOrdenDelivery", "IORDENDELIVERY" },
                { "DFecha", "DFECHA" },
                { "DFechaEstimada", "DFECHAESTIMADA" },
                { "IEstatus", "IESTATUS" },
                { "VEstatus", "VESTATUS" },
                { "IEstatusAnt", "IESTATUSANT" },
                { "ITiempoOpt", "ITIEMPOOPT" },
                { "ITIempoAcum", "ITIEMPOACUM" },
                { "VMensajeExito", "VMENSAJEEXITO" },
                { "VIcono", "VICONO" },
            };
        }

        /// <summary>
        /// Read esquema Result
        /// </summary>
        private Dictionary<string, string> GetSchemeResult()
        {
            return new Dictionary<string, string>
            {
                { "Success", "SUCCESS" },
                { "Response", "RESPONSE" },
                { "Type", "TYPE" },
            };
        }

        #endregion
        #region .DISPOSE
        /// <summary>
        /// This only sets the flag. The repository holds no per-instance resources, because each
        /// SqlData is created and disposed inside its own method.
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
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
