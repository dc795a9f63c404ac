/*
 * Reads the cities of one state through the USP_SITE_CONCIUDAD procedure. A SqlData is built from
 * the DefaultConnection string and given the state id and a column schema, and EjecutarReader
 * returns the mapped City list.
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
    public class CityRepository : ICity, IDisposable
    {
        #region Properties, Constructor

        private string _connectionString { get; set; }
        private readonly ILogger _logger;
        private readonly IConfiguration _configuration;
        public CityRepository(IConfiguration configuration, ILogger<CityRepository> logger)
        {
            _logger = logger;
            _configuration = configuration;
            _connectionString = _configuration.GetConnectionString("DefaultConnection");
        }

        #endregion

        #region db routines

        /// <summary>
        /// Returns the procedure's full Valor list, which may be empty. Any failure is logged and
        /// replaced by a new Exception whose text leaves out the cause.
        /// </summary>
        public async Task<List<City>> ObtenerCiudades(long IdState)
        {
            var _ldato = new SqlData(this._connectionString);
            try
            {
                _ldato.Parametros.Add("@IdState", IdState);
                _ldato.Esquema = GetEsquema();
                return await Task.FromResult(_ldato.EjecutarReader(new City(), "USP_SITE_CONCIUDAD", _ldato.Parametros, _ldato.Esquema).Valor);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetAll", ex.Message);
                throw new Exception("Error to try of get City.");
            }
            finally { _ldato.Dispose(); }
        }

        #endregion

        #region besquema

        /// <summary>
        /// This is static because it touches no instance state. State.Id fills the Id of a nested
        /// State object from IESTADO, while ICIUDAD and VDESCRIPCION give the city's Id and Name.
        /// </summary>
        private static Dictionary<string, string> GetEsquema()
        {
            var _lesq = new Dictionary<string, string>
                {
                    { "Id", "ICIUDAD" },
                    { "Name", "VDESCRIPCION" },
                    { "State.Id", "IESTADO" }
                };
            return _lesq;
        }

        #endregion

        #region Cortesia

        private bool disposedValue;
        /// <summary>
        /// Only sets the flag. The SqlData used by ObtenerCiudades is already disposed in its
        /// finally block.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue) { }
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
