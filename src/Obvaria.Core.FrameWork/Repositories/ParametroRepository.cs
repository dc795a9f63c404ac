/*
 * Reads parameter rows from SQL Server through the stored procedure USP_DSH_CONPARAMETRO, filtered
 * by an optional code and module. Each public method creates its own SqlData helper from the
 * connection string taken in the constructor, binds both filters, attaches the column map from
 * GetParameterScheme, runs the reader and disposes the helper in finally. GetParameter returns
 * only the first mapped row and GetParameters the whole list. Both log the error message as a
 * warning and then throw a generic exception.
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
    public class ParametroRepository : IParametro
    {
        private bool disposedValue;
        private readonly ILogger _logger;
        private readonly IConfiguration _configuration;
        private string _connectionString { get; set; }

        public ParametroRepository(IConfiguration configuration, ILogger<ParametroRepository> logger)
        {
            _logger = logger;
            _configuration = configuration;
            // Read once from the ConnectionStrings section under "DefaultConnection", so a config
            // change after construction is not picked up; a missing entry yields null.
            _connectionString = _configuration.GetConnectionString("DefaultConnection");
        }

        /// <summary>
        /// Method to retrieve the parameter.
        /// </summary>
        public async Task<Parametro> GetParameter(string code = null, string module = null)
        {
            // A fresh helper per call means no connection state is shared between calls; finally
            // disposes it on success and on failure.
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                // A null filter is bound as DBNull.Value so the procedure gets SQL NULL; both
                // parameters are added on every call, code first, then module.
                if (code == null) _ldato.Parametros.Add("@VCODIGO", DBNull.Value); else _ldato.Parametros.Add("@VCODIGO", code);
                if (module == null) _ldato.Parametros.Add("@VMODULO", DBNull.Value); else _ldato.Parametros.Add("@VMODULO", module);
                _ldato.Esquema = GetParameterScheme();
                // Task.FromResult wraps a result that is already computed, so the query runs
                // synchronously on the caller's thread; FirstOrDefault yields null when no row
                // matches, and 30 is passed through as the timeout argument.
                return await Task.FromResult(_ldato.EjecutarReader(new Parametro(), "USP_DSH_CONPARAMETRO", _ldato.Parametros, _ldato.Esquema, 30).Valor.FirstOrDefault());
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetParameter", ex.Message);
                // The caught exception is not attached as inner, so callers see only this text and
                // the cause survives only in the warning log.
                throw new Exception("Error to try of get a parameter.");
            }
            finally { _ldato.Dispose(); }
        }

        /// <summary>
        /// Method to retrieve the collection of parameters.
        /// </summary>
        public async Task<List<Parametro>> GetParameters(string code = null, string module = null)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                if (code == null) _ldato.Parametros.Add("@VCODIGO", DBNull.Value); else _ldato.Parametros.Add("@VCODIGO", code);
                if (module == null) _ldato.Parametros.Add("@VMODULO", DBNull.Value); else _ldato.Parametros.Add("@VMODULO", module);
                _ldato.Esquema = GetParameterScheme();
                // Same procedure and filters as GetParameter, but the whole mapped list is
                // returned instead of its first element.
                return await Task.FromResult(_ldato.EjecutarReader(new Parametro(), "USP_DSH_CONPARAMETRO", _ldato.Parametros, _ldato.Esquema, 30).Valor);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetParameters", ex.Message);
                throw new Exception("Error to try of get parameters.");
            }
            finally { _ldato.Dispose(); }
        }

        /// <summary>
        /// Method for define the column alias, it is compulsory to use the entities with the database to apply the function SqlData.EjecutarReader.
        /// </summary>
        private Dictionary<string, string> GetParameterScheme()
        {
            // Keys are the entity member names and values the uppercase column aliases; a new
            // dictionary is built per call, so no instance is shared between readers.
            Dictionary<string, string> _lkeyvalue = new Dictionary<string, string>
            {
                { "IParametro", "IPARAMETRO" },
                { "Codigo", "CODIGO" },
                { "Descripcion", "DESCRIPCION" },
                { "TipoDato", "TIPODATO" },
                { "LongitudDato", "LONGITUDDATO" },
                { "Valor", "VALOR" },
                { "Requerido", "REQUERIDO" },
                { "Editable", "EDITABLE" },
                { "Modulo", "MODULO" }
            };
            return _lkeyvalue;
        }
    }
}
