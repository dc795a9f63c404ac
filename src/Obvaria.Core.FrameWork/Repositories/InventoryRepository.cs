/*
 * Fetches inventory rows for one pharmacy over a date range from a single stored procedure and
 * maps them into Inventory objects. The constructor reads the connection string once.
 * ObtenerInventario fills in missing dates, builds a fresh SqlData, adds the pharmacy id and both
 * dates, and attaches the GetEsquema mapping before running the reader. The SqlData is disposed in
 * a finally block whether the call succeeds or fails.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Obvaria.Core.DataProvider.Data;
using Obvaria.Core.FrameWork.Services;
using Obvaria.Core.FrameWork.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Obvaria.Core.FrameWork.Repositories
{
    public class InventoryRepository : IInventory, IDisposable
    {
        #region Variables Privada
        private bool disposedValue;
        private readonly ILogger _logger;
        private readonly IConfiguration _configuration;
        #endregion
        #region Propiedades
        private string _connectionString { get; set; }
        #endregion

        #region Constructor
        public InventoryRepository(IConfiguration configuration, ILogger<InventoryRepository> logger)
        {
            _logger = logger;
            _configuration = configuration;
            _connectionString = _configuration.GetConnectionString("DefaultConnection");
        }
        #endregion

        #region Metodos
        /// <summary>
        /// Only null dates are replaced, and an empty or malformed string goes to the procedure
        /// unchanged. When both dates are null, the range runs from midnight 30 days ago to
        /// midnight today, and both ends are sent as text.
        /// </summary>
        public async Task<List<Inventory>> ObtenerInventario(long Id, string FechaDesde, string FechaHasta)
        {
            // The "/" in this custom format becomes the current culture's date separator, so the
            // exact text sent depends on the thread's culture.
            if (FechaDesde == null)
                FechaDesde = DateTime.Now.Date.AddDays(-30).ToString("yyyy/MM/dd");

            if (FechaHasta == null)
                FechaHasta = DateTime.Now.Date.ToString("yyyy/MM/dd");

           
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                _ldato.Parametros.Add("@IDPHARMACY", Id);
                _ldato.Parametros.Add("@FECHAINICIO", FechaDesde);
                _ldato.Parametros.Add("@FECHAFIN", FechaHasta);
                _ldato.Esquema = GetEsquema();
                return await Task.FromResult(_ldato.EjecutarReader(new Inventory(), "USP_SITE_CONINVENTARIO", _ldato.Parametros, _ldato.Esquema, 30).Valor);
            }
            catch (Exception ex)
            {
                // Logs only the exception message, then throws a new exception with a fixed text
                // that does not wrap the original error.
                _logger.LogWarning("Method: {0}, Message: {1}", "GetAll", ex.Message);
                throw new Exception("Error to try of get Compra.");
            }
            finally { _ldato.Dispose(); }
        }
        /// <summary>
        /// Pairs each lower-case Inventory name with a prefixed upper-case name. A new dictionary
        /// is returned on each call.
        /// </summary>
        private Dictionary<string, string> GetEsquema()
        {
            return new Dictionary<string, string>

            {
                {"date","DFECHA"},
                {"barcode","VCODBARRA"},
                {"description","VDESPROD" },
                {"price","NPRECIO" },
                {"cost","NCOSTO" },
                {"amount","ICANTIDAD" },
            };
        }
        #endregion

        #region IDisposable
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
