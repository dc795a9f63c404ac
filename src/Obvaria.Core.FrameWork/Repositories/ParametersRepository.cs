/*
 * Wraps stored procedures for configuration parameters and exchange rates, using the same per-call
 * pattern for every method. Each method creates a SqlData from the DefaultConnection string
 * captured in the constructor, adds its parameters, sets one of four column maps, runs
 * EjecutarReader and disposes the SqlData in finally. Single-row reads and the writes return the
 * first row of the result list, and GetAll returns the whole list. Results come back synchronously
 * inside Task.FromResult. Errors are logged as warnings with their message and rethrown as a plain
 * Exception with a fixed text, while disposing the repository only sets a flag.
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
    public class ParametersRepository : IParameters, IDisposable
    {
        /// <summary>
        /// Set by Dispose(bool) on its first call and read only by that method's check.
        /// </summary>
        private bool disposedValue;

        private readonly ILogger _logger;
        private readonly IConfiguration _configuration;
        /// <summary>
        /// Captured once in the constructor and reused by every method to build its own SqlData.
        /// </summary>
        private string _connectionString { get; set; }

        public ParametersRepository(IConfiguration configuration, ILogger<ParametersRepository> logger)
        {
            _logger = logger;
            _configuration = configuration;
            _connectionString = _configuration.GetConnectionString("DefaultConnection");
        }

        public async Task<CurrencyRate> GetDollarRate()
        {
            // This method adds no parameters before calling EjecutarReader and reads with the
            // single-entry currency map.
            var _ldato = new SqlData(_connectionString);
            try
            {
                _ldato.Esquema = GetEsquemaCurrencyRate();
                // Only the first row is kept. With no row, the caller gets the default value.
                return await Task.FromResult(_ldato.EjecutarReader(new CurrencyRate(), "USP_DSF_CONTASADOLAR", _ldato.Parametros, _ldato.Esquema).Valor.Find(x => true));
            }
            catch (Exception e)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(GetDollarRate), e.Message);
                throw new Exception("Error to try of get dollar rate.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        public async Task<List<Parameter>> GetAll()
        {
            var _ldato = new SqlData(_connectionString);
            try
            {
                // GetAll and GetByName call the same procedure. DBNull here versus a concrete name
                // there is the only difference in the call, and GetAll keeps all rows instead of
                // the first.
                _ldato.Parametros.Add("@NAME", DBNull.Value);
                _ldato.Esquema = GetEsquema();
                return await Task.FromResult(_ldato.EjecutarReader(new Parameter(), "USP_PHARM_GET_ITEMS_GEN_CONFIGURATION", _ldato.Parametros, _ldato.Esquema).Valor);
            }
            catch (Exception e)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(GetAll), e.Message);
                throw new Exception("Error to try of get Social Media .");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        public async Task<Parameter> GetByName(string parameterName)
        {
            var _ldato = new SqlData(_connectionString);
            try
            {
                // The name is added as given, so a null argument is not turned into DBNull the way
                // GetAll does explicitly.
                _ldato.Parametros.Add("@NAME", parameterName);
                _ldato.Esquema = GetEsquema();
                return await Task.FromResult(_ldato.EjecutarReader(new Parameter(), "USP_PHARM_GET_ITEMS_GEN_CONFIGURATION", _ldato.Parametros, _ldato.Esquema).Valor.Find(x => true));
            }
            catch (Exception e)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(GetByName), e.Message);
                throw new Exception($"Error to try of get Parameter All.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        public async Task<RatePharmacy> GetRateByPharmacy(long IdPharmacy)
        {
            var _ldato = new SqlData(_connectionString);
            try
            {
                _ldato.Parametros.Add("@IDPHARMACY", IdPharmacy);
                _ldato.Esquema = GetEsquemaRate();
                // Read with GetEsquemaRate, whose column names differ from the member names. Only
                // the first row is returned.
                return await Task.FromResult(_ldato.EjecutarReader(new RatePharmacy(), "USP_PHARM_GET_ITEM_FARMACIATASA", _ldato.Parametros, _ldato.Esquema).Valor.Find(x => true));
            }
            catch (Exception e)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(GetRateByPharmacy), e.Message);
                throw new Exception($"Error to try of get Parameter All.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        public async Task<Parameter> GetById(long IdParameter)
        {
            var _ldato = new SqlData(_connectionString);
            try
            {
                _ldato.Parametros.Add("@IDPARAMETER", IdParameter);
                _ldato.Esquema = GetEsquema();
                // Uses a separate by-id procedure but the same five-entry map as the name lookups.
                return await Task.FromResult(_ldato.EjecutarReader(new Parameter(), "USP_PHARM_GET_ITEMS_GEN_CONFIGURATION_BY_ID", _ldato.Parametros, _ldato.Esquema).Valor.Find(x => true));
            }
            catch (Exception e)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(GetById), e.Message);
                throw new Exception("Error to try of get parameter by Id .");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        public async Task<MessageResult> Add(Parameter parameter)
        {
            var _ldato = new SqlData(_connectionString);
            try
            {
                // Add sends these four values and no id. Update sends the same four plus
                // @IDPARAMETER.
                _ldato.Parametros.Add("@NAME", parameter.Name);
                _ldato.Parametros.Add("@DESCRIPTION", parameter.Description);
                _ldato.Parametros.Add("@TYPEVALUE", parameter.Type);
                _ldato.Parametros.Add("@VALUE", parameter.Value);
                _ldato.Esquema = GetEsquemaResult();
                return await Task.FromResult(_ldato.EjecutarReader(new MessageResult(), "USP_PHARM_ADD_GEN_CONFIGURATION", _ldato.Parametros, _ldato.Esquema).Valor.Find(x => true));
            }
            catch (Exception e)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(Add), e.Message);
                throw new Exception("Error al registrar parameter.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        public async Task<MessageResult> AddRatePharmacy(long IdPharmacy, decimal RateValue, string Descripcion)
        {
            var _ldato = new SqlData(_connectionString);
            try
            {
                // RateValue goes to @VALUE and Descripcion to @DESCRIPTION, the names Add also
                // uses, but against a different procedure.
                _ldato.Parametros.Add("@IDPHARMACY", IdPharmacy);
                _ldato.Parametros.Add("@DESCRIPTION", Descripcion);
                _ldato.Parametros.Add("@VALUE", RateValue);
                _ldato.Esquema = GetEsquemaResult();
                return await Task.FromResult(_ldato.EjecutarReader(new MessageResult(), "USP_PHARM_ADD_FARMACIATASA", _ldato.Parametros, _ldato.Esquema).Valor.Find(x => true));
            }
            catch (Exception e)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(AddRatePharmacy), e.Message);
                throw new Exception("Error al registrar Rate Pharmacy.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        public async Task<MessageResult> Delete(long IdParameter)
        {
            var _ldato = new SqlData(_connectionString);
            try
            {
                _ldato.Parametros.Add("@IDPARAMETER", IdParameter);
                _ldato.Esquema = GetEsquemaResult();
                // Like the other writes, the outcome is the first MessageResult row of the reply.
                return await Task.FromResult(_ldato.EjecutarReader(new MessageResult(), "USP_PHARM_DEL_GEN_CONFIGURATION", _ldato.Parametros, _ldato.Esquema).Valor.Find(x => true));
            }
            catch (Exception e)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(Delete), e.Message);
                throw new Exception("Error al eliminar parameter.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        public async Task<MessageResult> Update(Parameter parameter)
        {
            var _ldato = new SqlData(_connectionString);
            try
            {
                _ldato.Parametros.Add("@IDPARAMETER", parameter.Id);
                _ldato.Parametros.Add("@NAME", parameter.Name);
                _ldato.Parametros.Add("@DESCRIPTION", parameter.Description);
                _ldato.Parametros.Add("@TYPEVALUE", parameter.Type);
                _ldato.Parametros.Add("@VALUE", parameter.Value);
                _ldato.Esquema = GetEsquemaResult();
                return await Task.FromResult(_ldato.EjecutarReader(new MessageResult(), "USP_PHARM_MOD_GEN_CONFIGURATION", _ldato.Parametros, _ldato.Esquema).Valor.Find(x => true));
            }
            catch (Exception e)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(Update), e.Message);
                throw new Exception("Error al modificar parameter.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        /// <summary>
        /// Same three members as the status map in NotificationRepository, but here each column
        /// name is identical to its key.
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
        /// Identity map in which each member reads the column of the same name. GetAll, GetByName
        /// and GetById share it.
        /// </summary>
        private Dictionary<string, string> GetEsquema()
        {
            return new Dictionary<string, string>
            {
                { "Id", "Id" },
                { "Name", "Name" },
                { "Description", "Description" },
                { "Value", "Value" },
                { "Type", "Type" },
            };
        }

        /// <summary>
        /// Maps the five RatePharmacy members to the upper-case columns of the pharmacy rate
        /// procedure.
        /// </summary>
        private Dictionary<string, string> GetEsquemaRate()
        {
            return new Dictionary<string, string>
            {
                { "Id", "IFARMACIATASA" },
                { "IdPharmacy", "IFARMACIA" },
                { "Description", "VDESCRIPCION" },
                { "Value", "NVALOR" },
                { "Active", "IESTATUS" },
            };
        }
        /// <summary>
        /// A single entry: Rate is read from the TASA column.
        /// </summary>
        private Dictionary<string, string> GetEsquemaCurrencyRate()
        {
            return new Dictionary<string, string>
            {
                { "Rate", "TASA" }
            };
        }

        /// <summary>
        /// Only marks the instance as disposed, and a later call finds the flag set and does
        /// nothing more.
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
            // No cambie este código. Coloque el código de limpieza en el método "Dispose(bool disposing)".
            Dispose(disposing: true);
            // Tells the runtime not to run a finalizer for this instance once it has been disposed
            // explicitly, as the standard dispose pattern does.
            GC.SuppressFinalize(this);
        }
    }
}
