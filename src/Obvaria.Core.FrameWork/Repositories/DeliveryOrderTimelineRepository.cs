/*
 * Reads delivery-order data from SQL Server through the SqlData helper, either as one row per
 * pharmacy filtered by optional state and city, or as the orders of a single pharmacy between
 * optional dates. Each public method builds its own SqlData from the connection string read once
 * in the constructor, adds named parameters, attaches a column map from a private builder, runs a
 * stored procedure and disposes the helper in finally. Calls share nothing but the connection
 * string and logger.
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
    /// <summary>
    /// After construction an instance holds only read-only values, so one instance can serve
    /// successive calls, each of which creates and releases its own SqlData.
    /// </summary>
    public class DeliveryOrderTimelineRepository : IDeliveryTimeline, IDisposable
    {
        #region Variables Globales
        private bool disposedValue;
        private readonly ILogger _logger;
        private readonly IConfiguration _configuration;
        #endregion

        #region Constructor
        public DeliveryOrderTimelineRepository(IConfiguration configuration, ILogger<DeliveryOrderTimelineRepository> logger)
        {
            _logger = logger;
            _configuration = configuration;
            // GetConnectionString returns the ConnectionStrings:DefaultConnection entry, or null
            // when that entry is absent; the value stays fixed for the life of the instance.
            _connectionString = _configuration.GetConnectionString("DefaultConnection");
        }
        #endregion

        #region PROPS
        private string _connectionString { get; set; }
        #endregion

        #region Metodos Publicos
        /// <summary>
        /// Returns the rows of USP_DSF_GETCANTORDENDELIVERYPORFARMACIA mapped onto
        /// DeliveryOrderTimelinePharmacy; a missing State or City is sent as SQL NULL rather than
        /// left out.
        /// </summary>
        public async Task<List<DeliveryOrderTimelinePharmacy>> GetOrdersByPharmacies(int? State, int? City)
        {
            // Created before the try, so an exception from the SqlData constructor is neither
            // logged here nor followed by the finally block.
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {

                // DBNull.Value is the ADO.NET marker for SQL NULL. For example, State = 5 and City
                // = null give @IESTADO = 5 and @ICIUDAD = NULL.
                if (State is null)
                {
                    _ldato.Parametros.Add("@IESTADO", DBNull.Value);
                }
                else
                {
                    _ldato.Parametros.Add("@IESTADO", State);
                }
                if (City is null)
                {
                    _ldato.Parametros.Add("@ICIUDAD", DBNull.Value);
                }
                else
                {
                    _ldato.Parametros.Add("@ICIUDAD", City);
                }

                // Esquema is stored on the helper and also passed explicitly to EjecutarReader
                // below; a new dictionary is built on every call.
                _ldato.Esquema = GetOrdersByPharmacies();
                // EjecutarReader runs synchronously, and Task.FromResult only wraps its finished
                // Valor list, so the caller's thread is held for the whole query.
                return await Task.FromResult(_ldato.EjecutarReader<DeliveryOrderTimelinePharmacy>(new DeliveryOrderTimelinePharmacy(), "USP_DSF_GETCANTORDENDELIVERYPORFARMACIA", _ldato.Parametros, _ldato.Esquema, 30).Valor);
            }
            catch (Exception ex)
            {
                // Only ex.Message is logged, at Warning level. The new Exception carries just
                // "Error GetOrdersByPharmacies." with no inner exception, so callers cannot see
                // the original type or stack trace.
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(GetOrdersByPharmacies), ex.Message);
                throw new Exception("Error " + nameof(GetOrdersByPharmacies) + ".");
            }
            finally
            {
                // Runs on both the return path and the throw path, so the helper is disposed
                // whether or not the procedure succeeds.
                _ldato.Dispose();
            }
        }

        public async Task<List<DeliveryOrderTimeline>> GetOrdersByPharmacy(int Pharmacy, DateTime? sinceDate, DateTime? untilDate)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                _ldato.Parametros.Add("@IFARMACIA", Pharmacy);
                if (sinceDate is null)
                {
                    _ldato.Parametros.Add("@DDESDE", DBNull.Value);
                }
                else
                {
                    // A nullable that holds a value is boxed as a plain DateTime, so the parameter
                    // carries the date itself.
                    _ldato.Parametros.Add("@DDESDE", sinceDate);
                }
                if (untilDate is null)
                {
                    _ldato.Parametros.Add("@DHASTA", DBNull.Value);
                }
                else
                {
                    _ldato.Parametros.Add("@DHASTA", untilDate);
                }



                _ldato.Esquema = GetOrdersByPharmacy();
                return await Task.FromResult(_ldato.EjecutarReader<DeliveryOrderTimeline>(new DeliveryOrderTimeline(), "USP_DSF_GETORDENDELIVERYPORFARMACIA", _ldato.Parametros, _ldato.Esquema, 30).Valor);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetOrderByPharmacy", ex.Message);
                throw new Exception("Error " + nameof(GetOrdersByPharmacy) + ".");
            }
            finally
            {
                _ldato.Dispose();
            }
        }
        #endregion

        #region Metodos Privados
        /// <summary>
        /// Column map for the per-pharmacy query. Not every pair differs only in case
        /// (IOrdenesCumplidas pairs with IORDENESOPT), so neither side can be derived from the
        /// other.
        /// </summary>
        private Dictionary<string, string> GetOrdersByPharmacies()
        {
            return new Dictionary<string, string>()
            {
                { "IFarmacia", "IFARMACIA" },
                { "VFarmacia", "VFARMACIA" },
                { "VCorreo", "VCORREO" },
                { "VTelefono", "VTELEFONO" },
                { "IOrdenesCumplidas", "IORDENESOPT" },
                { "IOrdenesFallas", "IORDENESFALLAS" },
                { "ITotalOrdenes", "ITOTALORDENES" },
            };
        }
        /// <summary>
        /// Fifteen-entry map for the per-order query. Only VEstatus/VESTATUSDESC differ beyond
        /// letter case.
        /// </summary>
        private Dictionary<string, string> GetOrdersByPharmacy()
        {
            return new Dictionary<string, string>()
            {
                { "IFarmacia", "IFARMACIA" },
                { "IOrdenDelivery", "IORDENDELIVERY" },
                { "ICumple", "ICUMPLE" },
                { "VReferencia", "VREFERENCIA" },
                { "VCliente", "VCLIENTE" },
                { "VTelefono", "VTELEFONO" },
                { "VDireccion", "VDIRECCION" },
                { "VDetalle", "VDETALLE" },
                { "DFecha", "DFECHA" },
                { "NTasa", "NTASA" },
                { "NMontoTotal", "NMONTOTOTAL" },
                { "IEstatus", "IESTATUS" },
                { "VEstatus", "VESTATUSDESC" },
                { "DActReg", "DACTREG" },
                { "DUltSin", "DULTSIN" }
            };
        }
        private Dictionary<string, string> GetSchemeResult()
        {
            return new Dictionary<string, string>()
            {
                { "Success", "SUCCESS" },
                { "Response", "RESPONSE" },
                { "Type", "TYPE" }
            };
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Records only the first call in disposedValue; nothing else is released, and later calls
        /// have no effect.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
