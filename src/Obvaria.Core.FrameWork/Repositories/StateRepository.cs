/*
 * Loads states from the USP_SITE_CONESTADO procedure, either all of them or one by id, mapping the
 * IESTADO and VDESCRIPCION columns onto State's Id and Name. Each call builds its own SqlData from
 * the "DefaultConnection" string and disposes it in finally. Failures are logged as warnings and
 * rethrown as a new Exception with a fixed message.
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
    public class StateRepository : IState
    {
        private bool disposedValue;
        private readonly ILogger _logger;
        private readonly IConfiguration _configuration;
        private string _connectionString { get; set; }
        public StateRepository(IConfiguration configuration, ILogger<StateRepository> logger)
        {
            _logger = logger;
            _configuration = configuration;
            _connectionString = _configuration.GetConnectionString("DefaultConnection");
        }

        public async Task<List<State>> ObtenerEstados()
        {
            var _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                _ldato.Esquema = GetEsquema();
                return await Task.FromResult(_ldato.EjecutarReader(new State(), "USP_SITE_CONESTADO", _ldato.Parametros, _ldato.Esquema, 30).Valor);
            }
            catch (Exception e)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetAll", e.Message);
                throw new Exception("Error to try of get State.");
            }
            finally { _ldato.Dispose(); }
        }

        public async Task<State> ObtenerEstadoPorId(long Id)
        {
            var _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                _ldato.Parametros.Add("@IESTADO", Id);
                _ldato.Esquema = GetEsquema();
                // The result is the first row the procedure returns, or null when it returns none.
                return await Task.FromResult(_ldato.EjecutarReader(new State(), "USP_SITE_CONESTADO", _ldato.Parametros, _ldato.Esquema, 30).Valor.FirstOrDefault());
            }
            catch (Exception e)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetById", e.Message);
                throw new Exception("Error to try of get State.");
            }
            finally { _ldato.Dispose(); }
        }

        /// <summary>
        /// Both methods share this map, so renaming either column affects both of them. A new
        /// dictionary is returned on each call.
        /// </summary>
        private Dictionary<string, string> GetEsquema()
        {
            Dictionary<string, string> _esquema = new Dictionary<string, string> {
                {"Id","IESTADO"},
                {"Name","VDESCRIPCION"}
            };
            return _esquema;
        }

        /// <summary>
        /// Only records that disposal happened; each query has already released its SqlData in its
        /// own finally block.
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
    }
}
