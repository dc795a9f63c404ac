/*
 * Reads pharmacy sales lines for a date range through one stored procedure and maps each row to
 * Ventas. It follows the same pattern as the other repositories: a new SqlData per call,
 * parameters, a column map, EjecutarReader, and disposal in finally. Errors are logged as warnings
 * and rethrown as a generic exception.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Obvaria.Core.DataProvider.Data;
using Obvaria.Core.FrameWork.Enum;
using Obvaria.Core.FrameWork.Helpers;
using Obvaria.Core.FrameWork.Models;
using Obvaria.Core.FrameWork.Services;

namespace Obvaria.Core.FrameWork.Repositories
{
    public class VentaRepository : IVenta, IDisposable
    {
        private readonly ILogger _logger;
        private readonly IConfiguration _configuration;
        private string _connectionString { get; set; }

        public VentaRepository(IConfiguration configuration, ILogger<VentaRepository> logger)
        {
            _logger = logger;
            _configuration = configuration;
            _connectionString = _configuration.GetConnectionString("DefaultConnection");
        }
        /// <summary>
        /// Returns every mapped row, possibly an empty list. The query runs synchronously and its
        /// result is wrapped by Task.FromResult.
        /// </summary>
        public async Task<List<Ventas>> ObtenerVentas(long Id, string FechaDesde, string FechaHasta)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                _ldato.Parametros.Add("@IDPHARMACY", Id);
                // The dates are passed on as the caller's strings without parsing, so their format
                // must be one the procedure accepts.
                _ldato.Parametros.Add("@FECHAINICIO", FechaDesde);
                _ldato.Parametros.Add("@FECHAFIN", FechaHasta);
                _ldato.Esquema = GetEsquema();
                return await Task.FromResult(_ldato.EjecutarReader(new Ventas(), "USP_SITE_CONVENTAS", _ldato.Parametros, _ldato.Esquema, 30).Valor);
            }
            catch (Exception ex)
            {
                // Only the message is logged, and the thrown exception carries no inner exception.
                _logger.LogWarning("Method: {0}, Message: {1}", "ObtenerVentas", ex.Message);
                throw new Exception("Error en ObtenerVentas.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }
        /// <summary>
        /// Maps lower-case Ventas member names to the procedure's column names; a column missing
        /// here is not copied into the model.
        /// </summary>
        private Dictionary<string, string> GetEsquema()
        {
            return new Dictionary<string, string>()
            {
                { "date", "DFECHA" },
                { "barcode", "VCODBARRA" },
                { "description", "VDESPROD" },
                { "invoice", "IFACTURACLI" },
                { "codecustomer", "ICODCLI" },
                { "price", "NPRECIO" },
                { "cost", "NCOSTO" },
                { "amount", "ICANTIDAD" }
            };
        }

        #region

        private bool disposedValue;

        /// <summary>
        /// Only sets the flag, because the repository holds no disposable field of its own.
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
