/*
 * Fetches one pharmacy's purchase lines within a date range through the USP_SITE_CONCOMPRAS
 * procedure and maps each row to a Compras object. The flow is the same as the other repositories:
 * build a SqlData from DefaultConnection, add parameters and a schema, then run EjecutarReader.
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
    public class CompraRepository : ICompra, IDisposable
    {
        #region Properties, Constructor

        private string _connectionString { get; set; }
        private readonly ILogger _logger;
        private readonly IConfiguration _configuration;
        public CompraRepository(IConfiguration configuration, ILogger<CompraRepository> logger)
        {
            _logger = logger;
            _configuration = configuration;
            _connectionString = _configuration.GetConnectionString("DefaultConnection");
        }

        #endregion

        #region db routines

        /// <summary>
        /// FechaDesde and FechaHasta are passed as strings unchanged, so their format must be one
        /// the procedure can convert. Nothing here checks that they are present or that the start
        /// comes before the end.
        /// </summary>
        public async Task<List<Compras>> ObtenerCompras(long Id, string FechaDesde, string FechaHasta)
        {
            var _ldato = new SqlData(this._connectionString);
            try
            {
                // Id is sent as @IDPHARMACY, so it selects the pharmacy whose purchases are
                // returned.
                _ldato.Parametros.Add("@IDPHARMACY", Id);
                _ldato.Parametros.Add("@FECHAINICIO", FechaDesde);
                _ldato.Parametros.Add("@FECHAFIN", FechaHasta);
                _ldato.Esquema = GetEsquema();
                return await Task.FromResult(_ldato.EjecutarReader(new Compras(), "USP_SITE_CONCOMPRAS", _ldato.Parametros, _ldato.Esquema).Valor);
            }
            catch (Exception ex)
            {
                // Only the exception message is logged. The caller receives a new Exception with
                // fixed text and no inner exception.
                _logger.LogWarning("Method: {0}, Message: {1}", "GetAll", ex.Message);
                throw new Exception("Error to try of get Compra.");
            }
            finally { _ldato.Dispose(); }
        }

        #endregion

        #region besquema

        /// <summary>
        /// Maps the lower-case keys used for Compras to the procedure's columns, for example date
        /// from DFECHA and amount from ICANTIDAD. Each call returns a new dictionary.
        /// </summary>
        private Dictionary<string, string> GetEsquema()
        {
            var _lesq = new Dictionary<string, string>
                {
                    { "date", "DFECHA" },
                    { "barcode", "VCODBARRA" },
                    { "description", "VDESPROD" },
                    { "invoice", "VFACTURA" },
                    { "price", "NPRECIO" },
                    { "cost", "NCOSTO" },
                    { "amount", "ICANTIDAD" },
                    { "proveedor", "VPROVEEDOR" }
                };
            return _lesq;
        }

        #endregion

        #region Cortesia

        private bool disposedValue;
        /// <summary>
        /// Only sets the flag. The class holds no disposable fields, because each SqlData is
        /// disposed in its method's finally block.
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
