/*
 * Reads pharmacy indicator data through stored procedures and returns it as lists of Indicador,
 * MonthIndicator, WeekIndicator or DayIndicator. Each public method builds a fresh SqlData from
 * the connection string read in the constructor, adds its parameters, and assigns a column schema
 * from one of the private GetEsquema builders. It then calls EjecutarReader with an empty model
 * instance, the procedure name, those parameters and schema, and 30, and returns the Valor of the
 * result. The month, week and day methods share one procedure and differ only in the @FRECUENCY
 * value, schema and model type. Any failure is logged as a warning and replaced by a new exception
 * with fixed text.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Obvaria.Core.DataProvider.Data;
using Obvaria.Core.FrameWork.Enum;
using Obvaria.Core.FrameWork.Services;
using Obvaria.Core.FrameWork.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Obvaria.Core.FrameWork.Repositories
{
    /// <summary>
    /// Follows the same pattern as the image repository: one SqlData per call, disposed in finally,
    /// with a synchronous query behind an already completed task.
    /// </summary>
    public class IndicadorRepository : IIndicador, IDisposable
    {
        #region Variables Privada
        /// <summary>
        /// Guards Dispose(bool), so a second Dispose call changes nothing further.
        /// </summary>
        private bool disposedValue;
        private readonly ILogger _logger;
        private readonly IConfiguration _configuration;
        #endregion
        #region Propiedades
        /// <summary>
        /// Read once at construction, so a configuration change is not seen by an existing
        /// instance.
        /// </summary>
        private string _connectionString { get; set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Both dependencies are supplied by the caller, and only the "DefaultConnection" entry is
        /// read from configuration.
        /// </summary>
        public IndicadorRepository(IConfiguration configuration, ILogger<IndicadorRepository> logger)
        {
            _logger = logger;
            _configuration = configuration;
            _connectionString = _configuration.GetConnectionString("DefaultConnection");
        }
        #endregion

        #region Metodos
        public async Task<List<Indicador>> GetAll()
        {
            // A local instance per call means Parametros and Esquema are never shared between
            // concurrent calls on the same repository.
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                _ldato.Esquema = GetEsquema();
                // No parameter is added here, so the same procedure as GetAllByPharmacy runs
                // without @IDPHARMACY. What it returns in that case is decided by the procedure.
                return await Task.FromResult(_ldato.EjecutarReader(new Indicador(), "USP_UFI_GET_ITEMS_INDICADORES", _ldato.Parametros, _ldato.Esquema, 30).Valor);
            }
            catch (Exception ex)
            {
                // Only the exception message is logged, and at warning level, not the stack trace
                // or the exception object.
                _logger.LogWarning("Method: {0}, Message: {1}", "GetAll", ex.Message);
                // The caller gets a plain Exception with this fixed text. The original exception
                // is not attached as its inner exception.
                throw new Exception("Error to try of get products review by Pharmacy.");
            }
            finally { _ldato.Dispose(); }
        }
        public async Task<List<Indicador>> GetAllByPharmacy(long IdPharmacy)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                // The parameter name must match the procedure's declared parameter, or the call
                // fails and surfaces as the generic exception below.
                _ldato.Parametros.Add("@IDPHARMACY", IdPharmacy);
                _ldato.Esquema = GetEsquema();
                return await Task.FromResult(_ldato.EjecutarReader(new Indicador(), "USP_UFI_GET_ITEMS_INDICADORES", _ldato.Parametros, _ldato.Esquema, 30).Valor);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetAllByPharmacy", ex.Message);
                throw new Exception("Error to try of get Indicador by Pharmacy.");
            }
            finally { _ldato.Dispose(); }
        }

        /// <summary>
        /// The three period methods share USP_PHARM_GET_USP_PRODUCT_INDICADOR_BY_PHARMACY. Changing
        /// that procedure's output for one frequency must be mirrored in the matching schema
        /// builder.
        /// </summary>
        public async Task<List<MonthIndicator>> GetProductEstadisticByMonth(long IdPharmacy)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                _ldato.Parametros.Add("@IDPHARMACY", IdPharmacy);
                // 2 selects months and must stay paired with GetEsquemaMonth.
                _ldato.Parametros.Add("@FRECUENCY", (int)EnumTypeFrecuency.Month);
                // The schema is assigned after both parameters. EjecutarReader receives Parametros
                // and Esquema explicitly, so all must be set before that call.
                _ldato.Esquema = GetEsquemaMonth();
                return await Task.FromResult(_ldato.EjecutarReader(new MonthIndicator(), "USP_PHARM_GET_USP_PRODUCT_INDICADOR_BY_PHARMACY", _ldato.Parametros, _ldato.Esquema, 30).Valor);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetProductEstadisticByMonth", ex.Message);
                throw new Exception("Error to try of get Indicador Product by Pharmacy.");
            }
            finally { _ldato.Dispose(); }
        }
        /// <summary>
        /// Mirrors the month method. Only the enum value, GetEsquemaDay and the DayIndicator model
        /// differ.
        /// </summary>
        public async Task<List<DayIndicator>> GetProductEstadisticByDay(long IdPharmacy)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                _ldato.Parametros.Add("@IDPHARMACY", IdPharmacy);
                // 0 selects days and must stay paired with GetEsquemaDay.
                _ldato.Parametros.Add("@FRECUENCY", (int)EnumTypeFrecuency.Day);
                _ldato.Esquema = GetEsquemaDay();
                return await Task.FromResult(_ldato.EjecutarReader(new DayIndicator(), "USP_PHARM_GET_USP_PRODUCT_INDICADOR_BY_PHARMACY", _ldato.Parametros, _ldato.Esquema, 30).Valor);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetProductEstadisticByDay", ex.Message);
                throw new Exception("Error to try of get Indicador Product by Pharmacy.");
            }
            finally { _ldato.Dispose(); }
        }

        /// <summary>
        /// Mirrors the month method, with Week, GetEsquemaWeek and WeekIndicator.
        /// </summary>
        public async Task<List<WeekIndicator>> GetProductEstadisticByWeek(long IdPharmacy)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                _ldato.Parametros.Add("@IDPHARMACY", IdPharmacy);
                // 1 selects weeks and must stay paired with GetEsquemaWeek.
                _ldato.Parametros.Add("@FRECUENCY", (int)EnumTypeFrecuency.Week);
                _ldato.Esquema = GetEsquemaWeek();
                return await Task.FromResult(_ldato.EjecutarReader(new WeekIndicator(), "USP_PHARM_GET_USP_PRODUCT_INDICADOR_BY_PHARMACY", _ldato.Parametros, _ldato.Esquema, 30).Valor);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetProductEstadisticByWeek", ex.Message);
                throw new Exception("Error to try of get Indicador Product by Pharmacy.");
            }
            finally { _ldato.Dispose(); }
        }

        /// <summary>
        /// Reuses GetEsquema, so this review procedure must return the same five columns as
        /// USP_UFI_GET_ITEMS_INDICADORES.
        /// </summary>
        public async Task<List<Indicador>> GetIndicadorPharmacyReview(long IdPharmacy)
        {
            // Same flow as GetAllByPharmacy, but against the review procedure, with its own error
            // text.
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                _ldato.Parametros.Add("@IDPHARMACY", IdPharmacy);
                _ldato.Esquema = GetEsquema();
                return await Task.FromResult(_ldato.EjecutarReader(new Indicador(), "USP_PHARM_GET_INDICADOR_PHARMACY_PRODUCT_REVIEW", _ldato.Parametros, _ldato.Esquema, 30).Valor);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetIndicadorPharmacyReview", ex.Message);
                throw new Exception("Error to try of get pharmacy review.");
            }
            finally { _ldato.Dispose(); }
        }

        /// <summary>
        /// Shared by GetAll, GetAllByPharmacy and GetIndicadorPharmacyReview, so changing an entry
        /// affects all three. Keys and values are identical.
        /// </summary>
        private Dictionary<string, string> GetEsquema()
        {
            // A new dictionary on every call, so a change made through one SqlData's Esquema
            // cannot leak into another call.
            return new Dictionary<string, string>

            {
                {"Id","Id"},
                {"Name","Name"},
                {"Frecuencia","Frecuencia"},
                {"Porcentaje","Porcentaje"},
                {"Valor","Valor"},
            };
        }

        /// <summary>
        /// Month rows carry Year, since a month number alone repeats every year.
        /// </summary>
        private Dictionary<string, string> GetEsquemaMonth()
        {
            // Type, Value and Percent are common to the month, week and day schemas. Only the
            // period columns differ.
            return new Dictionary<string, string>

            {
                {"Type","Type"},
                {"Value","Value"},
                {"Percent","Percent"},
                {"Month","Month"},
                {"Year","Year"},
            };
        }

        /// <summary>
        /// Four entries, against five for month and day, because no year or month column
        /// accompanies Week.
        /// </summary>
        private Dictionary<string, string> GetEsquemaWeek()
        {
            return new Dictionary<string, string>

            {
                {"Type","Type"},
                {"Value","Value"},
                {"Percent","Percent"},
                {"Week","Week"}
            };
        }
        /// <summary>
        /// A day number alone repeats every month, so Day rows also carry Month. Week rows carry
        /// only Week.
        /// </summary>
        private Dictionary<string, string> GetEsquemaDay()
        {
            // The procedure's day rows must return both Day and Month, or the columns named here
            // have nothing to read.
            return new Dictionary<string, string>

            {
                {"Type","Type"},
                {"Value","Value"},
                {"Percent","Percent"},
                {"Day","Day"},
                {"Month","Month"}
            };
        }
        #endregion

        #region IDisposable
        /// <summary>
        /// Only sets the flag. Each call already disposes its own SqlData.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Without this check, later overrides would repeat their cleanup on every Dispose
            // call.
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            // Passing true marks a call from user code, as opposed to a finalizer, following the
            // standard dispose pattern so a derived class can extend Dispose(bool).
            Dispose(disposing: true);
            // Tells the runtime not to run a finalizer for this object, since disposal has already
            // happened.
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
