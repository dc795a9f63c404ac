/*
 * Reads and writes password-recovery tokens through stored procedures in the SECURITY schema. Each
 * method creates its own SqlData on the connection string read at construction, fills its
 * Parametros and runs one procedure. The database call runs synchronously and its result is
 * wrapped in Task.FromResult, so awaiting these methods never yields. Failures are logged as a
 * warning and rethrown as a new Exception that keeps the original as its inner exception.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Obvaria.Core.DataProvider.Data;
using Obvaria.Core.FrameWork.Models.Security;
using Obvaria.Core.FrameWork.Services.Security;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Obvaria.Core.FrameWork.Repositories.Security
{
    /// <summary>
    /// Stores password-recovery tokens through procedures in the SECURITY schema.
    /// </summary>
    public class RecoverPasswordRepository : IRecoverPassword, IDisposable
    {
        private readonly ILogger _logger;
        private readonly IConfiguration _configuration;
        private string _connectionString { get; set; }
        private bool disposedValue;
        public RecoverPasswordRepository(IConfiguration configuration, ILogger<RecoverPasswordRepository> logger)
        {
            _logger = logger;
            _configuration = configuration;
            // GetConnectionString returns null when "DefaultConnection" is absent, and that null
            // is then passed to every SqlData this class creates.
            _connectionString = _configuration.GetConnectionString("DefaultConnection");
        }

        public async Task<int> Add(RecoverPassword recoverPassword)
        {
            using SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                // The Guid is stored as given, so GetByGuid finds it only with the same string.
                _ldato.Parametros.Add("@Guid", recoverPassword.Guid);
                // recoverPassword.User must not be null, because its UserId is what ties the token
                // to an account.
                _ldato.Parametros.Add("@UserId", recoverPassword.User.UserId);
                _ldato.Parametros.Add("@ExpirationDate", recoverPassword.ExpirationDate);
                // This returns the CodigoRetorno of the procedure unchanged.
                return await Task.FromResult(_ldato.EjecutarNonQuery("SECURITY.USP_SEC_ADD_RECOVERPASSWORD", _ldato.Parametros, 30).CodigoRetorno);
            }
            catch (Exception ex)
            {
                // Only ex.Message is logged, but the wrapping exception below carries the full
                // original exception for callers.
                _logger?.LogWarning("Method: {0}, Message: {1}", "AddRecoverPassword", ex.Message);
                throw new Exception("Error al registrar la recuperacion de clave.", ex);
            }
        }

        public async Task<RecoverPassword> GetByGuid(string guid)
        {
            using SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                // This looks up the token by its exact string. It gives null when no row matches.
                _ldato.Parametros.Add("@Guid", guid);
                // Esquema must be set before the reader runs, because it tells EjecutarReader
                // which column fills which RecoverPassword property.
                _ldato.Esquema = GetSchema();
                // FirstOrDefault keeps the first mapped row when the procedure returns more than
                // one.
                return await Task.FromResult(_ldato.EjecutarReader<RecoverPassword>(new RecoverPassword(), "SECURITY.USP_SEC_GET_RECOVERPASSWORD", _ldato.Parametros, _ldato.Esquema, 30).Valor.FirstOrDefault());
            }
            catch (Exception ex)
            {
                _logger?.LogWarning("Method: {0}, Message: {1}", nameof(GetByGuid), ex.Message);
                throw new Exception("Error to try of get recover password.", ex);
            }
        }

        public async Task<bool> Update(RecoverPassword recoverPassword)
        {
            using SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                // Only the id is sent, so which columns change is decided by the procedure.
                _ldato.Parametros.Add("@RecoverPasswordId", recoverPassword.RecoverPasswordId);
                // The return code is discarded, so a procedure that reports failure through its
                // code still yields true.
                _ = _ldato.EjecutarNonQuery("SECURITY.USP_SEC_MOD_RECOVERPASSWORD", _ldato.Parametros, 30);
                // True here means only that no exception was thrown.
                return await Task.FromResult(true);
            }
            catch (Exception ex)
            {
                _logger?.LogWarning("Method: {0}, Message: {1}", "UpdateRecoverPassword", ex.Message);
                throw new Exception("Error al modificar la recuperacion de clave.", ex);
            }
        }

        /// <summary>
        /// Keys are property paths on RecoverPassword and values are column names, and a new
        /// dictionary is built on each call.
        /// </summary>
        private static Dictionary<string, string> GetSchema()
        {
            // The "User.UserId" key maps the UserId column onto the nested User object, not onto a
            // top-level property.
            return new Dictionary<string, string>()
            {
                {"RecoverPasswordId","RecoverPasswordId" },
                {"Guid", "Guid" },
                {"User.UserId","UserId" },
                {"ExpirationDate","ExpirationDate" },
                {"Active","Active" }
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
        /// Each SqlData is already disposed by its own using block, so this only marks the instance
        /// as disposed and suppresses finalization.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }
}
