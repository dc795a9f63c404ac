/*
 * Reads and writes Cadena records through stored procedures. Each public method opens its own
 * SqlData helper, fills its Parametros, picks a column mapping and runs EjecutarReader once. Reads
 * use GetEsquema to map result columns onto Cadena and its nested Corporacion. Add, Update and
 * Delete use GetEsquemaResult to read back a single MessageResult row. The only shared state is
 * the connection string read at construction, so calls need no particular order, and each method
 * disposes its helper before returning. Failures are logged as warnings and reach callers as a
 * plain Exception with a fixed message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Obvaria.Core.DataProvider.Data;
using Obvaria.Core.FrameWork.Models;
using Obvaria.Core.FrameWork.Services;

namespace Obvaria.Core.FrameWork.Repositories
{
    public class CadenaRepository : ICadena, IDisposable
    {
        #region Campos privados
        /// <summary>
        /// Read once in the constructor. If the configuration has no DefaultConnection entry,
        /// GetConnectionString yields null, and every SqlData is then built with that null.
        /// </summary>
        private string _connectionString { get; set; }
        private readonly ILogger _logger;
        private readonly IConfiguration _configuration;
        #endregion

        #region Constructor
        public CadenaRepository(IConfiguration configuration, ILogger<CadenaRepository> logger)
        {
            this._logger = logger;
            this._configuration = configuration;
            this._connectionString = _configuration.GetConnectionString("DefaultConnection");
        }
        #endregion

        /// <summary>
        /// Returns the first row the procedure yields for the id, or null when it yields none,
        /// because Find with an always-true predicate picks the first element or the default.
        /// Task.FromResult wraps a result that was already computed synchronously, so the await
        /// does not free the thread while the query runs.
        /// </summary>
        public async System.Threading.Tasks.Task<Cadena> ObtenerPorId(long IdCadena)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                _ldato.Parametros.Add("@ICADENA", IdCadena);
                _ldato.Esquema = GetEsquema();
                return await System.Threading.Tasks.Task.FromResult<Cadena>(_ldato.EjecutarReader(new Cadena(), "USP_SITE_GET_CADENA",
                                                                                _ldato.Parametros, _ldato.Esquema, 30).Valor.Find(x => true));
            }
            catch(Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(ObtenerPorId), ex.Message);
                // Callers see only this fixed text because the original exception is not attached;
                // its detail survives only in the warning logged above.
                throw new Exception("Error Cadena por ObtenerPorId.");
            }
            finally
            {
                // Runs on both success and failure, so each call releases its own helper and none
                // is kept between calls.
                _ldato.Dispose();
            }
        }

        public async System.Threading.Tasks.Task<List<Cadena>> ObtenerCadenas()
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                // Sends a database null for the id to the same procedure ObtenerPorId uses, and
                // the method returns every row the procedure yields as a new list.
                _ldato.Parametros.Add("@ICADENA", System.DBNull.Value);
                _ldato.Esquema = GetEsquema();
                return await System.Threading.Tasks.Task.FromResult<List<Cadena>>(_ldato.EjecutarReader(new Cadena(), "USP_SITE_GET_CADENA",
                                            _ldato.Parametros, _ldato.Esquema, 30).Valor.ToList());
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(ObtenerCadenas), ex.Message);
                throw new Exception("Error en ObtenerCadenas");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        public async System.Threading.Tasks.Task<MessageResult> Add(Cadena cadena)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                // ToUpper uses the current culture. A null Name or Corporacion throws here, and
                // the catch below turns that into the generic exception.
                _ldato.Parametros.Add("@NAME", cadena.Name.ToUpper());
                _ldato.Parametros.Add("@ICORPORACION", cadena.Corporacion.Id);

                _ldato.Esquema = GetEsquemaResult();
                return await System.Threading.Tasks.Task.FromResult<MessageResult>(_ldato.EjecutarReader(new MessageResult(), "USP_SITE_ADD_CADENA",
                                                                        _ldato.Parametros, _ldato.Esquema, 30).Valor.Find(x => true));
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(Add), ex.Message);
                throw new Exception("Error al registrar Cadena.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        public async System.Threading.Tasks.Task<MessageResult> Update(Cadena cadena)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                _ldato.Parametros.Add("@ICADENA", cadena.Id);
                _ldato.Parametros.Add("@ICORPORACION", cadena.Corporacion.Id);
                // The name is upper-cased the same way as in Add, so both write paths send it in
                // the same case.
                _ldato.Parametros.Add("@NAME", cadena.Name.ToUpper());

                _ldato.Esquema = GetEsquemaResult();
                return await System.Threading.Tasks.Task.FromResult<MessageResult>(_ldato.EjecutarReader(new MessageResult(), "USP_SITE_MOD_CADENA",
                                                                        _ldato.Parametros, _ldato.Esquema, 30).Valor.Find(x => true));
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(Update), ex.Message);
                throw new Exception("Error al modificar Cadena.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        public async System.Threading.Tasks.Task<MessageResult> Delete(Int64 Id)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                _ldato.Parametros.Add("@ICADENA", Id);
                _ldato.Esquema = GetEsquemaResult();
                // Like the other writes, this returns the first MessageResult row, or null if the
                // procedure yields none.
                return await System.Threading.Tasks.Task.FromResult<MessageResult>(_ldato.EjecutarReader(new MessageResult(), "USP_SITE_DEL_CADENA",
                                                                        _ldato.Parametros, _ldato.Esquema, 30).Valor.Find(x => true));
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(Delete), ex.Message);
                throw new Exception("Error al eliminar CADENA.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        #region Metodos
        /// <summary>
        /// Maps each MessageResult property to an identically named result column for the write
        /// procedures.
        /// </summary>
        Dictionary<string, string> GetEsquemaResult()
        {
            return new Dictionary<string, string>()
            {
                {"Success", "Success"},
                {"Response", "Response"},
                {"Type", "Type"}
            };
        }

        /// <summary>
        /// Keys are Cadena property paths, including dotted paths into the nested Corporacion, and
        /// values are the column names of the read procedure.
        /// </summary>
        Dictionary<string, string> GetEsquema()
        {
            return new Dictionary<string, string>()
            {
                {"Id", "ICADENA"},
                {"Name", "VDESCRIPCION"},
                {"RegisterDate", "DFECHAREGISTRO"},
                {"Corporacion.Id", "ICORPORACION"},
                {"Corporacion.Name", "NOMBRECORPORACION"},
            };
        }
        #endregion

        #region IDisposable Support
        private bool disposedValue = false; // Para detectar llamadas redundantes

        /// <summary>
        /// Only records that disposal happened. The class holds no disposable resource between
        /// calls, so there is nothing else to release.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        // Código agregado para implementar correctamente el patrón descartable.
        public void Dispose()
        {
            // No cambie este código. Ponga el código de limpieza en el anterior Dispose(bool disposing).
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
