/*
 * Reads and writes pharmacy social media records through SQL Server stored procedures, using the
 * connection string read once from "DefaultConnection". Each query method creates its own SqlData,
 * adds named parameters, sets a column map, runs EjecutarReader and disposes the SqlData in its
 * finally block, so calls share no connection state. Reads map rows onto SocialMediaPharmacy with
 * GetEsquema. Add, Update and Delete map the single row the procedure returns onto MessageResult
 * with GetEsquemaResult. Any failure is logged as a warning with the method name and rethrown as a
 * new Exception carrying a fixed message.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Obvaria.Core.DataProvider.Data;
using Obvaria.Core.FrameWork.Models;
using Obvaria.Core.FrameWork.Services;
using System.Collections.Generic;
using System.Threading.Tasks;


using System;
using System.Data.Common;
using System.Data.SqlClient;
using Microsoft.AspNetCore.Http.Features;

namespace Obvaria.Core.FrameWork.Repositories
{
    public class SocialMediaRepository : ISocialMedia
    {
        /// <summary>
        /// Read only by Dispose(bool). It becomes true on the first Dispose call and stays true.
        /// </summary>
        private bool disposedValue;
        private readonly ILogger _logger;
        private readonly IConfiguration _configuration;
        /// <summary>
        /// Read once in the constructor, so a configuration change made after the repository is
        /// built does not reach later calls.
        /// </summary>
        private string _connectionString { get; set; }
        public SocialMediaRepository(IConfiguration configuration, ILogger<SocialMediaRepository> logger)
        {
            _logger = logger;
            _configuration = configuration;
            _connectionString = _configuration.GetConnectionString("DefaultConnection");
        }
        public async Task<List<SocialMediaPharmacy>> GetAll()
        {
            var _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                _ldato.Parametros.Add("@IDPHARMACY", DBNull.Value);
                _ldato.Parametros.Add("@IDRED", DBNull.Value);
                _ldato.Esquema = GetEsquema();
                // Task.FromResult wraps a result that is already computed, so the query runs
                // synchronously before the caller awaits.
                return await Task.FromResult(_ldato.EjecutarReader(new SocialMediaPharmacy(), "USP_PHARM_GET_PHARMACY_SOCIALMEDIA_ALL", _ldato.Parametros, _ldato.Esquema, 30).Valor);
            }
            catch (Exception e)
            {
                // Only the message text is logged. The caller receives a new Exception with the
                // fixed text below, and the original exception is not attached to it.
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(GetAll), e.Message);
                throw new Exception("Error to try of get Social Media .");
            }
            finally { _ldato.Dispose(); }
        }

        /// <summary>
        /// Uses a different procedure keyed on the client id alone. It still maps rows with the
        /// GetEsquema column map, so the rows come back as SocialMediaPharmacy.
        /// </summary>
        public async Task<List<SocialMediaPharmacy>> GetAllFavorites(long IdClient)
        {
            var _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                _ldato.Parametros.Add("@IDCLIENT", IdClient);
                _ldato.Esquema = GetEsquema();
                return await Task.FromResult(_ldato.EjecutarReader(new SocialMediaPharmacy(), "USP_UFI_GET_PHARMACY_SOCIALMEDIA_FAVORITES", _ldato.Parametros, _ldato.Esquema, 30).Valor);
            }
            catch (Exception e)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(GetAllFavorites), e.Message);
                throw new Exception("Error to try of get Social Media Favotire by Client.");
            }
            finally { _ldato.Dispose(); }
        }

        public async Task<List<SocialMediaPharmacy>> GetByPharmacy(long IdPharmacy)
        {
            var _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                _ldato.Parametros.Add("@IDPHARMACY", IdPharmacy);
                _ldato.Parametros.Add("@IDRED", DBNull.Value);
                _ldato.Esquema = GetEsquema();
                return await Task.FromResult(_ldato.EjecutarReader(new SocialMediaPharmacy(), "USP_PHARM_GET_PHARMACY_SOCIALMEDIA_ALL", _ldato.Parametros, _ldato.Esquema, 30).Valor);
            }
            catch (Exception e)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(GetByPharmacy), e.Message);
                throw new Exception("Error to try of get Social Media by pharmacy.");
            }
            finally { _ldato.Dispose(); }
        }
        public async Task<SocialMediaPharmacy> GetById(long Id)
        {
            var _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                _ldato.Parametros.Add("@IDPHARMACY", DBNull.Value);
                _ldato.Parametros.Add("@IDRED", Id);
                _ldato.Esquema = GetEsquema();
                return await Task.FromResult(_ldato.EjecutarReader(new SocialMediaPharmacy(), "USP_PHARM_GET_PHARMACY_SOCIALMEDIA_ALL", _ldato.Parametros, _ldato.Esquema, 30).Valor.Find(x => true));
            }
            catch (Exception e)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(GetById), e.Message);
                throw new Exception("Error al consultar Social Media .");
            }
            finally { _ldato.Dispose(); }
        }
        public async Task<MessageResult> Add(SocialMediaPharmacy Red)
        {
            var _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                _ldato.Parametros.Add("@IDPHARMACY", Red.IdPharmacy);
                _ldato.Parametros.Add("@NAME", Red.NameRed);
                _ldato.Parametros.Add("@LINK", Red.Link);
                _ldato.Parametros.Add("@REFERENCE", Red.Reference);
                // The write methods switch to the result map because their rows are read into
                // MessageResult, not SocialMediaPharmacy.
                _ldato.Esquema = GetEsquemaResult();
                return await Task.FromResult(_ldato.EjecutarReader(new MessageResult(), "USP_PHARM_ADD_DETAIL_PHARMACY_SOCIALMEDIA", _ldato.Parametros, _ldato.Esquema, 30).Valor.Find(x => true));
            }
            catch (Exception e)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(Add), e.Message);
                throw new Exception("Error al registrar Social Media.");
            }
            finally { _ldato.Dispose(); }
        }
        /// <summary>
        /// Identifies the record by its social media id alone; no pharmacy id is sent.
        /// </summary>
        public async Task<MessageResult> Delete(long Id)
        {
            var _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                _ldato.Parametros.Add("@IDRED", Id);
                _ldato.Esquema = GetEsquemaResult();
                return await Task.FromResult(_ldato.EjecutarReader(new MessageResult(), "USP_PHARM_DEL_DETAIL_PHARMACY_SOCIALMEDIA", _ldato.Parametros, _ldato.Esquema, 30).Valor.Find(x => true));
            }
            catch (Exception e)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(Delete), e.Message);
                throw new Exception("Error al eliminar Social Media.");
            }
            finally { _ldato.Dispose(); }
        }
        public async Task<MessageResult> Update(SocialMediaPharmacy Red)
        {
            var _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                _ldato.Parametros.Add("@IDRED", Red.IdRed);
                _ldato.Parametros.Add("@IDPHARMACY", Red.IdPharmacy);
                _ldato.Parametros.Add("@NAME", Red.NameRed);
                _ldato.Parametros.Add("@LINK", Red.Link);
                _ldato.Parametros.Add("@REFERENCE", Red.Reference);
                _ldato.Esquema = GetEsquemaResult();
                return await Task.FromResult(_ldato.EjecutarReader(new MessageResult(), "USP_PHARM_MOD_DETAIL_PHARMACY_SOCIALMEDIA", _ldato.Parametros, _ldato.Esquema, 30).Valor.Find(x => true));
            }
            catch (Exception e)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(Update), e.Message);
                throw new Exception("Error al modificar Social Media.");
            }
            finally { _ldato.Dispose(); }
        }
        /// <summary>
        /// Pairs each MessageResult property with a column of the same name. A new dictionary is
        /// built on every call, so no caller sees another's changes.
        /// </summary>
        private Dictionary<string, string> GetEsquemaResult()
        {
            Dictionary<string, string> _resultSchema = new Dictionary<string, string> {
                {"Success","Success"},
                {"Response","Response"},
                {"Type","Type"}
            };
            return _resultSchema;
        }
        /// <summary>
        /// Keys are SocialMediaPharmacy property names, such as IdPharmacy, NameRed, Link and
        /// Reference, which the write methods also read from Red. Values are the upper-case column
        /// names paired with them.
        /// </summary>
        private Dictionary<string, string> GetEsquema()
        {
            Dictionary<string, string> _esquema = new Dictionary<string, string> {
                {"IdPharmacy","IDPHARMACY"},
                {"IdRed","IDRED"},
                {"NameRed","NAME"},
                {"Link","LINK"},
                {"Message","MESSAGE"},
                {"Reference","REFERENCE"}
            };
            return _esquema;
        }

        /// <summary>
        /// Holds nothing of its own to release, because each method already disposes its SqlData in
        /// finally.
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
