/*
 * Reads and writes image records through SQL Server stored procedures, with one procedure call per
 * public method. Each method builds a fresh SqlData from the connection string that the
 * constructor read once. It then adds named parameters, attaches a schema dictionary from one of
 * the two private builders, runs EjecutarReader and disposes the SqlData in a finally block. Add,
 * Delete and Update return the first MessageResult row, and the read methods return the whole
 * mapped Image list. On failure, each method logs a warning and throws an exception with a fixed
 * message in its place.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Obvaria.Core.DataProvider.Data;
using Obvaria.Core.FrameWork.Services;
using Obvaria.Core.FrameWork.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Data.SqlClient;

namespace Obvaria.Core.FrameWork.Repositories
{
    public class ImageRepository : IImage, IDisposable
    {
        #region Variables Privada
        /// <summary>
        /// Only Dispose(bool) reads and sets this flag, so any Dispose call after the first changes
        /// nothing.
        /// </summary>
        private bool disposedValue;
        private readonly ILogger _logger;
        private readonly IConfiguration _configuration;
        #endregion
        #region Propiedades
        /// <summary>
        /// Read once from the DefaultConnection entry. If that entry is missing,
        /// GetConnectionString returns null, and every method hands that null on to SqlData.
        /// </summary>
        private string _connectionString { get; set; }
        #endregion

        #region Constructor
        public ImageRepository(IConfiguration configuration, ILogger<ImageRepository> logger)
        {
            _logger = logger;
            _configuration = configuration;
            _connectionString = _configuration.GetConnectionString("DefaultConnection");
        }
        #endregion

        #region Metodos
        public async Task<MessageResult> Add(Image img)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                _ldato.Parametros.Add("@IDFARMACIA", img.IdPharmacy);
                _ldato.Parametros.Add("@CODBARRA", img.IdRelation);
                _ldato.Parametros.Add("@URL", img.URL);
                _ldato.Parametros.Add("@USUARIO", img.UserName);
                _ldato.Esquema = GetSchemeResult();
                // EjecutarReader runs synchronously here, and Task.FromResult only wraps its
                // finished result, so the await completes at once on the calling thread.
                return await Task.FromResult((_ldato.EjecutarReader(new MessageResult(), "USP_SITE_ADD_FARMACIAIMAGEN", _ldato.Parametros, _ldato.Esquema, 30).Valor.Find(x => true)));
            }
            catch (Exception ex)
            {
                // Only the message text reaches the log. The new exception carries a fixed text
                // and does not wrap the original, so callers see only "Error al registrar imagen."
                _logger.LogWarning("Method: {0}, Message: {1}", "Add", ex.Message);
                throw new Exception("Error al registrar imagen.");
            }
            finally { _ldato.Dispose(); }
        }

        public async Task<MessageResult> Delete(long Id)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                _ldato.Parametros.Add("@IDIMAGE", Id);
                _ldato.Esquema = GetSchemeResult();
                return await Task.FromResult((_ldato.EjecutarReader(new MessageResult(), "USP_UFI_DEL_MASTER_IMAGE", _ldato.Parametros, _ldato.Esquema, 30).Valor.Find(x => true)));
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "Delete", ex.Message);
                throw new Exception("Error al eliminar imagen.");
            }
            finally { _ldato.Dispose(); }
        }

        public async Task<MessageResult> Update(Image img)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                _ldato.Parametros.Add("@IDIMAGE", img.Id);
                _ldato.Parametros.Add("@IDRELATION", img.IdRelation);
                _ldato.Parametros.Add("@REFERENCE", img.Reference);
                _ldato.Parametros.Add("@DIMENSION", img.Dimension);
                _ldato.Parametros.Add("@NAME", img.Name);
                _ldato.Esquema = GetSchemeResult();
                return await Task.FromResult((_ldato.EjecutarReader(new MessageResult(), "USP_PHARM_MOD_MASTER_IMAGE", _ldato.Parametros, _ldato.Esquema, 30).Valor.Find(x => true)));
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "Update", ex.Message);
                throw new Exception("Error al modificar imagen.");
            }
            finally { _ldato.Dispose(); }
        }
        /// <summary>
        /// Returns the whole Valor list rather than its first element, with each row mapped through
        /// GetEsquemaImage.
        /// </summary>
        public async Task<List<Image>> GetByProvider(long IdProvider)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                _ldato.Parametros.Add("@IDPROVIDER", IdProvider);
                _ldato.Esquema = GetEsquemaImage();
                return await Task.FromResult(_ldato.EjecutarReader(new Image(), "USP_UFI_GET_MASTER_IMAGE_PROVIDER", _ldato.Parametros, _ldato.Esquema, 30).Valor);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetByProvider", ex.Message);
                throw new Exception("Error to try of get Image by Provider.");
            }
            finally { _ldato.Dispose(); }
        }

        public async Task<List<Image>> GetAllProvider()
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                _ldato.Parametros.Add("@IDPROVIDER", DBNull.Value);
                _ldato.Esquema = GetEsquemaImage();
                return await Task.FromResult(_ldato.EjecutarReader(new Image(), "USP_UFI_GET_MASTER_IMAGE_PROVIDER", _ldato.Parametros, _ldato.Esquema, 30).Valor);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetAllProvider", ex.Message);
                throw new Exception("Error to try of get Image by Provider.");
            }
            finally { _ldato.Dispose(); }
        }

        /// <summary>
        /// The product id is a string and goes to Parametros.Add as given, so a null IdProduct is
        /// passed on as is rather than turned into DBNull as GetAllProducts does.
        /// </summary>
        public async Task<List<Image>> GetByProduct(string IdProduct)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                _ldato.Parametros.Add("@IDPRODUCT", IdProduct);
                _ldato.Esquema = GetEsquemaImage();
                return await Task.FromResult(_ldato.EjecutarReader(new Image(), "USP_PHARM_GET_MASTER_IMAGE", _ldato.Parametros, _ldato.Esquema, 30).Valor);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetByProduct", ex.Message);
                throw new Exception("Error to try of get Image by Product.");
            }
            finally { _ldato.Dispose(); }
        }
        public async Task<List<Image>> GetAllProducts()
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                _ldato.Parametros.Add("@IDPRODUCT", DBNull.Value);
                _ldato.Esquema = GetEsquemaImage();
                return await Task.FromResult(_ldato.EjecutarReader(new Image(), "USP_UFI_GET_MASTER_IMAGE", _ldato.Parametros, _ldato.Esquema, 30).Valor);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetAllProvider", ex.Message);
                throw new Exception("Error to try of get Image by Provider.");
            }
            finally { _ldato.Dispose(); }
        }

        public async Task<List<Image>> GetAllBanners()
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                _ldato.Parametros.Add("@IDBANNER", DBNull.Value);
                _ldato.Esquema = GetEsquemaImage();
                return await Task.FromResult(_ldato.EjecutarReader(new Image(), "USP_UFI_GET_MASTER_IMAGE_BANNERS", _ldato.Parametros, _ldato.Esquema, 30).Valor);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetAllBanners", ex.Message);
                throw new Exception("Error to try of get Image by Banner.");
            }
            finally { _ldato.Dispose(); }
        }

        public async Task<List<Image>> GetAllContents()
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                _ldato.Parametros.Add("@IDCONTENT", DBNull.Value);
                _ldato.Esquema = GetEsquemaImage();
                return await Task.FromResult(_ldato.EjecutarReader(new Image(), "USP_UFI_GET_MASTER_IMAGE_CONTENTS", _ldato.Parametros, _ldato.Esquema, 30).Valor);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetAllContents", ex.Message);
                throw new Exception("Error to try of get Image by Content.");
            }
            finally { _ldato.Dispose(); }
        }

        /// <summary>
        /// Returns a new dictionary on each call, so no two SqlData instances share one schema
        /// object. The keys are the Image property names that Update uses, and each is paired with
        /// an upper-case name for EjecutarReader.
        /// </summary>
        private Dictionary<string, string> GetEsquemaImage()
        {
            return new Dictionary<string, string>

            {
                {"Id","IDIMAGE"},
                {"IdRelation","IDRELATION"},
                {"Reference","REFERENCE"},
                {"Dimension","DIMENSION"},
                {"Name","NAME"},
            };
        }
        /// <summary>
        /// Pairs each MessageResult name with the identical name. This is the reader schema that
        /// Add, Delete and Update share.
        /// </summary>
        private Dictionary<string, string> GetSchemeResult()
        {
            return new Dictionary<string, string>
            {
                    {"Success","Success"},
                    {"Response","Response"},
                    {"Type","Type"},
            };
        }
        #endregion

        #region IDisposable
        /// <summary>
        /// Sets disposedValue the first time it is called and does not read the disposing argument.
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
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
