/*
 * Reads and maintains zones through stored procedures, and each method creates and disposes its
 * own SqlData on the DefaultConnection string captured in the constructor. Reads map rows of
 * USP_SITE_ZONA onto Zone through GetEsquema, asking for one zone by @IZONA or for all zones by
 * sending DBNull. Add, Update and Delete upper-case the description where they send one. They then
 * read back a single MessageResult row, mapped by GetEsquemaResult, so the procedure's reported
 * outcome reaches the caller as data. Exceptions are logged as warnings with their message and
 * replaced by a new generic Exception.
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

namespace Obvaria.Core.FrameWork.Repositories
{
    /// <summary>
    /// Repositorio de zona
    /// </summary>
    public class ZonaRepository : IZona
    {
        #region private variables
        private bool disposedValue;
        private readonly ILogger _logger;
        private readonly IConfiguration _configuration;



        #endregion
        #region private
        private string _connectionString { get; set; }
        #endregion
        #region constructor
        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="ZonaRepository"/>.
        /// </summary>
        /// <param name="configuration">Configuración de la aplicación.</param>
        public ZonaRepository(IConfiguration configuration, ILogger<ZonaRepository> logger)
        {
            this._logger = logger;
            this._configuration = configuration;
            // Read once; every method builds a new SqlData from it and disposes that SqlData in
            // finally, so the repository keeps no connection between calls.
            this._connectionString = this._configuration.GetConnectionString("DefaultConnection");
        }

        /// <summary>
        /// Obtiene la zona por identificador.
        /// </summary>
        /// <param name="IdZona"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public async Task<Zone> ObtenerPorId(long IdZona)
        {
            SqlData _ldato = new SqlData(this._connectionString);
            try
            {
                _ldato.Parametros.Add("@IZONA", IdZona);
                _ldato.Esquema = GetEsquema();
                // Find(x => true) takes the first row, or null when the id matches none, so a
                // missing zone is returned as null rather than raised as an error.
                var result = _ldato.EjecutarReader<Zone>(new Zone(), "USP_SITE_ZONA", _ldato.Parametros, _ldato.Esquema).Valor.Find(x => true);
                return await Task.FromResult(result);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "ObtenerPorId", ex.Message);
                throw new Exception("Error Zona por ObtenerPorId.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        /// <summary>
        /// Obtiene las todas las zonas.
        /// </summary>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public async Task<List<Zone>> ObtenerZonas()
        {
            SqlData _ldato = new SqlData(this._connectionString);
            try
            {
                // Uses the same procedure as ObtenerPorId, with DBNull in place of an id to
                // request the unfiltered list.
                _ldato.Parametros.Add("@IZONA", DBNull.Value);
                _ldato.Esquema = GetEsquema();
                var result = _ldato.EjecutarReader<Zone>(new Zone(), "USP_SITE_ZONA", _ldato.Parametros, _ldato.Esquema).Valor.ToList();
                return await Task.FromResult(result);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "ObtenerZonas", ex.Message);
                throw new Exception("Error en ObtenerZonas");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        public async Task<MessageResult> Add(Zone zona)
        {
            SqlData _ldato = new SqlData(this._connectionString);
            try
            {
                // ToUpper uses the current culture, so "norte" is stored as "NORTE". A null
                // VDescripcion throws here and surfaces as "Error al registrar Zona.".
                _ldato.Parametros.Add("@VDESCRIPCION", zona.VDescripcion.ToUpper());
                _ldato.Esquema = GetEsquemaResult();
                // Only the first MessageResult row is kept; if the procedure returns no row, null
                // is returned.
                var result = _ldato.EjecutarReader<MessageResult>(new MessageResult(), "USP_SITE_ADD_ZONA", _ldato.Parametros, _ldato.Esquema).Valor.Find(x => true);
                return await Task.FromResult(result);

            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "Add", ex.Message);
                throw new Exception("Error al registrar Zona.");
            }
            finally
            {
                _ldato.Dispose();
            }

        }

        public async Task<MessageResult> Update(Zone zona)
        {
            SqlData _ldato = new SqlData(this._connectionString);
            try
            {
                _ldato.Parametros.Add("@IZONA", zona.IZona);
                // Upper-cased the same way as in Add, so descriptions are stored in one case
                // whichever path wrote them.
                _ldato.Parametros.Add("@VDESCRIPCION", zona.VDescripcion.ToUpper());
                _ldato.Esquema = GetEsquemaResult();
                var result = _ldato.EjecutarReader<MessageResult>(new MessageResult(), "USP_SITE_MOD_ZONA", _ldato.Parametros, _ldato.Esquema).Valor.Find(x => true);
                return await Task.FromResult(result);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "Update", ex.Message);
                throw new Exception("Error al modificar Zona.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        public async Task<MessageResult> Delete(long Id)
        {
            SqlData _ldato = new SqlData(this._connectionString);
            try
            {
                _ldato.Parametros.Add("@IZONA", Id);
                _ldato.Esquema = GetEsquemaResult();
                // The outcome comes from the Success, Response and Type columns, so a delete the
                // procedure declines arrives as a MessageResult rather than as an exception.
                var result = _ldato.EjecutarReader<MessageResult>(new MessageResult(), "USP_SITE_DEL_ZONA", _ldato.Parametros, _ldato.Esquema).Valor.Find(x => true);
                return await Task.FromResult(result);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "Delete", ex.Message);
                throw new Exception("Error al eliminar Zona.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }
        #endregion

        #region private  methods
        /// <summary>
        /// Property and column names are identical here. The mapping exists because EjecutarReader
        /// expects an Esquema for every read.
        /// </summary>
        private Dictionary<string, string> GetEsquemaResult()
        {
            return new Dictionary<string, string>
            {
                { "Success", "Success" },
                { "Response", "Response" },
                { "Type", "Type" },
            };
        }


        /// <summary>
        /// Pairs Zone properties with the columns of USP_SITE_ZONA, which ObtenerPorId and
        /// ObtenerZonas both read.
        /// </summary>
        private Dictionary<string, string> GetEsquema()
        {
            return new Dictionary<string, string>
            {
                { "IZona", "IZONA" },
                { "VDescripcion", "VDESCRIPCION" },
                { "BActivo", "BACTIVO" },
            };
        }
        #endregion
        #region Disposable

        /// <summary>
        /// Releases nothing of its own, since each SqlData is disposed where it was created; the
        /// flag only records that Dispose has run.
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
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
