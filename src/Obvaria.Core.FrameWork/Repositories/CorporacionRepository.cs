/*
 * Reads, adds, updates and deletes Corporacion records through stored procedures, each call using
 * its own SqlData object built from the "DefaultConnection" string. Every method follows the same
 * pattern: fill Parametros, set Esquema, call EjecutarReader, take the rows from Valor, and
 * dispose the SqlData in finally. Reads use GetEsquema, whose keys are Corporacion members such as
 * Id and Name and whose values are column names; writes use GetEsquemaResult for a MessageResult
 * row. Failures are logged with the exception message and rethrown as a plain Exception carrying
 * fixed text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Obvaria.Core.DataProvider.Data;
using Obvaria.Core.FrameWork.Models;
using Obvaria.Core.FrameWork.Services;

namespace Obvaria.Core.FrameWork.Repositories
{
    public class CorporacionRepository : ICorporacion, IDisposable
    {
        private bool disposedValue;
        private readonly ILogger _logger;
        private readonly IConfiguration _configuration;

        /// <summary>
        /// Read once in the constructor and shared by every call; GetConnectionString returns null
        /// when "DefaultConnection" is absent from configuration.
        /// </summary>
        private string _connectionString { get; set; }

        public CorporacionRepository(IConfiguration configuration, ILogger<CorporacionRepository> logger)
        {
            _logger = logger;
            _configuration = configuration;
            _connectionString = _configuration.GetConnectionString("DefaultConnection");
        }

        public async Task<Corporacion> ObtenerPorId(long IdCorporacion)
        {
            // A new SqlData per call keeps calls independent; nothing but the connection string is
            // shared between methods.
            SqlData _ldato = new(_connectionString, "Microsoft.Data.SqlClient");

            try
            {

                _ldato.Parametros.Add("@ICORPORACION", IdCorporacion);
                _ldato.Esquema = GetEsquema();

                // Find(x => true) yields the first row, or the type's default when no row comes
                // back. The work runs synchronously, and Task.FromResult only wraps the result.
                return await Task.FromResult(_ldato.EjecutarReader(new Corporacion(), "USP_SITE_GET_CORPORACION", _ldato.Parametros, _ldato.Esquema, 30).Valor.Find(x => true));

            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(ObtenerPorId), ex.Message);
                // The original exception is not attached, so callers see only this fixed text and
                // the details exist only in the warning log.
                throw new Exception("Error ObtenerPorId.");
            }
            finally
            {
                // Runs after the catch has thrown as well, so the SqlData is released on both
                // success and failure.
                _ldato.Dispose();
            }
        }

        public async Task<List<Corporacion>> ObtenerCorporaciones()
        {
            SqlData _ldato = new(_connectionString, "Microsoft.Data.SqlClient");

            try
            {
                // Passes DBNull rather than leaving the parameter out, so the same procedure as
                // ObtenerPorId receives @ICORPORACION as SQL NULL.
                _ldato.Parametros.Add("@ICORPORACION", DBNull.Value);
                _ldato.Esquema = GetEsquema();

                // Unlike ObtenerPorId, this keeps every row, so a result with no rows gives an
                // empty list.
                return await Task.FromResult(_ldato.EjecutarReader(new Corporacion(), "USP_SITE_GET_CORPORACION", _ldato.Parametros, _ldato.Esquema, 30).Valor.ToList());

            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(ObtenerCorporaciones), ex.Message);
                throw new Exception("Error en ObtenerCorporaciones");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        public async Task<MessageResult> Add(Corporacion corporacion)
        {
            SqlData _ldato = new(_connectionString, "Microsoft.Data.SqlClient");

            try
            {
                // Names are stored in upper case: "Norte" becomes "NORTE". A null Name throws
                // inside try and surfaces as "Error al registrar Corporacion.".
                _ldato.Parametros.Add("@NAME", corporacion.Name.ToUpper());

                _ldato.Esquema = GetEsquemaResult();

                // Only the first MessageResult row is returned; any further rows are ignored.
                return await Task.FromResult(_ldato.EjecutarReader(new MessageResult(), "USP_SITE_ADD_CORPORACION", _ldato.Parametros, _ldato.Esquema, 30).Valor.Find(x => true));

            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(Add), ex.Message);
                throw new Exception("Error al registrar Corporacion.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        public async Task<MessageResult> Update(Corporacion corporacion)
        {
            SqlData _ldato = new(_connectionString, "Microsoft.Data.SqlClient");

            try
            {
                // Update needs both the Id and the Name; the Name gets the same upper-casing as in
                // Add.
                _ldato.Parametros.Add("@ICORPORACION", corporacion.Id);
                _ldato.Parametros.Add("@NAME", corporacion.Name.ToUpper());

                _ldato.Esquema = GetEsquemaResult();

                return await Task.FromResult(_ldato.EjecutarReader(new MessageResult(), "USP_SITE_MOD_CORPORACION", _ldato.Parametros, _ldato.Esquema, 30).Valor.Find(x => true));

            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(Update), ex.Message);
                throw new Exception("Error al modificar corporacion.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        public async Task<MessageResult> Delete(long Id)
        {
            SqlData _ldato = new(_connectionString, "Microsoft.Data.SqlClient");

            try
            {
                _ldato.Parametros.Add("@ICORPORACION", Id);

                _ldato.Esquema = GetEsquemaResult();

                return await Task.FromResult(_ldato.EjecutarReader(new MessageResult(), "USP_SITE_DEL_CORPORACION", _ldato.Parametros, _ldato.Esquema, 30).Valor.Find(x => true));

            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(Delete), ex.Message);
                throw new Exception("Error al eliminar CORPORACION.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        /// <summary>
        /// Each key equals its column name, which matches the Success, Response and Type columns of
        /// the MessageResult row.
        /// </summary>
        private Dictionary<string, string> GetEsquemaResult()
        {
            return new()
            {
                { "Success", "Success" },
                { "Response", "Response" },
                { "Type", "Type" }
            };
        }

        /// <summary>
        /// A fresh dictionary on every call, so a caller that changes Esquema cannot affect other
        /// calls.
        /// </summary>
        private Dictionary<string, string> GetEsquema()
        {
            return new()
            {
                { "Id", "ICORPORACION" },
                { "Name", "VDESCRIPCION" },
                { "RegisterDate", "DFECHAREGISTRO" }
            };
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
            }

            disposedValue = true;
        }

        /// <summary>
        /// Dispose(bool) only sets disposedValue, since the repository holds no SqlData between
        /// calls.
        /// </summary>
        public void Dispose()
        {
            // No cambie este código. Coloque el código de limpieza en el método "Dispose(bool disposing)".
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

    }
}
