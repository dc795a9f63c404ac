/*
 * Stores and reads delivery resources through stored procedures run by the SqlData helper:
 * categories, messages that carry a category id, and images that carry a message id. Each public
 * method follows one pattern: create a SqlData from the connection string read in the constructor,
 * add named parameters, pick a column map from a private builder, run EjecutarReader, then dispose
 * the helper in finally. Writes map their result through GetSchemeResult into MessageResult and
 * return its first row. Single-item reads also return the first row, while list reads return the
 * whole list. Failures are logged and replaced by a generic Exception that names the method.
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
    /// <summary>
    /// Holds only the logger, configuration and connection string after construction; every call
    /// creates and disposes its own SqlData, so calls share no open database state.
    /// </summary>
    public class DeliveryResourceRepository : IDeliveryResource, IDisposable
    {
        #region Variables Globales
        private bool disposedValue;
        private readonly ILogger _logger;
        private readonly IConfiguration _configuration;
        #endregion

        #region Constructor
        public DeliveryResourceRepository(IConfiguration configuration, ILogger<DeliveryResourceRepository> logger)
        {
            _logger = logger;
            _configuration = configuration;
            // The DefaultConnection entry is read once; if it is absent the stored value is null,
            // and each SqlData is built from that null.
            _connectionString = _configuration.GetConnectionString("DefaultConnection");
        }
        #endregion

        #region PROPS
        private string _connectionString { get; set; }
        #endregion

        #region Metodos Publicos
        public async Task<MessageResult> AddCategory(DeliveryResourceCategory Categoria)
        {
            // Built outside the try, so an exception from the SqlData constructor skips the
            // logging and the finally block.
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                _ldato.Parametros.Add("@VCATEGORIA", Categoria.VDescripcion);
                _ldato.Esquema = GetSchemeResult();
                // Find(x => true) yields the first element, or the default value of MessageResult
                // when the procedure returns no rows, so an empty result does not throw here.
                return await Task.FromResult(_ldato.EjecutarReader<MessageResult>(new MessageResult(), "USP_DSF_INCRECURSOCATEGORIA", _ldato.Parametros, _ldato.Esquema, 30).Valor.Find(x => true));
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(AddCategory), ex.Message);
                throw new Exception("Error " + nameof(AddCategory) + ".");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        public async Task<DeliveryResourceCategory> GetResourceCategory(int ICategoria, string VDescripcion = null)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                _ldato.Parametros.Add("@ICATEGORIA", ICategoria);
                // The description defaults to null, so a lookup by id alone sends SQL NULL. For
                // example, GetResourceCategory(3) sends @ICATEGORIA = 3 and @VDESCRIPCION = NULL.
                if (VDescripcion == null)
                {
                    _ldato.Parametros.Add("@VDESCRIPCION", DBNull.Value);
                }
                else
                {
                    _ldato.Parametros.Add("@VDESCRIPCION", VDescripcion);
                }
                _ldato.Esquema = GetEsquemaCategoria();
                return await Task.FromResult(_ldato.EjecutarReader<DeliveryResourceCategory>(new DeliveryResourceCategory(), "USP_DSF_CONRECURSOCATEGORIA", _ldato.Parametros, _ldato.Esquema, 30).Valor.Find(x => true));
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(GetResourceCategory), ex.Message);
                throw new Exception("Error " + nameof(GetResourceCategory) + ".");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        public async Task<List<DeliveryResourceCategory>> GetResourceCategories(string VDescripcion = null)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                if (VDescripcion == null)
                {
                    _ldato.Parametros.Add("@VDESCRIPCION", DBNull.Value);
                }
                else
                {
                    _ldato.Parametros.Add("@VDESCRIPCION", VDescripcion);
                }
                _ldato.Esquema = GetEsquemaCategoria();
                return await Task.FromResult(_ldato.EjecutarReader<DeliveryResourceCategory>(new DeliveryResourceCategory(), "USP_DSF_CONRECURSOCATEGORIA", _ldato.Parametros, _ldato.Esquema, 30).Valor);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(GetResourceCategories), ex.Message);
                throw new Exception("Error " + nameof(GetResourceCategories) + ".");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        /// <summary>
        /// Sends both the id and the new description; the first result row is read through the same
        /// Success/Response/Type map as the other writes.
        /// </summary>
        public async Task<MessageResult> EditCategory(DeliveryResourceCategory Categoria)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                _ldato.Parametros.Add("@ICATEGORIA", Categoria.ICategoria);
                _ldato.Parametros.Add("@VCATEGORIA", Categoria.VDescripcion);
                _ldato.Esquema = GetSchemeResult();
                return await Task.FromResult(_ldato.EjecutarReader<MessageResult>(new MessageResult(), "USP_DSF_ACTRECURSOCATEGORIA", _ldato.Parametros, _ldato.Esquema, 30).Valor.Find(x => true));
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(EditCategory), ex.Message);
                throw new Exception("Error " + nameof(EditCategory) + ".");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        public async Task<MessageResult> DeleteCategory(int ICategoria)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                _ldato.Parametros.Add("@ICATEGORIA", ICategoria);
                _ldato.Esquema = GetSchemeResult();
                return await Task.FromResult(_ldato.EjecutarReader<MessageResult>(new MessageResult(), "USP_DSF_DELRECURSOCATEGORIA", _ldato.Parametros, _ldato.Esquema, 30).Valor.Find(x => true));
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(DeleteCategory), ex.Message);
                throw new Exception("Error " + nameof(DeleteCategory) + ".");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        public async Task<MessageResult> AddMessage(DeliveryResourceMessage Message)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                _ldato.Parametros.Add("@ICATEGORIA", Message.ICategoria);
                _ldato.Parametros.Add("@VMENSAJE", Message.VDescripcion);
                _ldato.Esquema = GetSchemeResult();
                return await Task.FromResult(_ldato.EjecutarReader<MessageResult>(new MessageResult(), "USP_DSF_INCRECURSOMENSAJE", _ldato.Parametros, _ldato.Esquema, 30).Valor.Find(x => true));
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(AddMessage), ex.Message);
                throw new Exception("Error " + nameof(AddMessage) + ".");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        public async Task<DeliveryResourceMessage> GetResourceMessage(int IMensaje)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                _ldato.Parametros.Add("@IMENSAJE", IMensaje);
                _ldato.Esquema = GetEsquemaMensaje();
                return await Task.FromResult(_ldato.EjecutarReader<DeliveryResourceMessage>(new DeliveryResourceMessage(), "USP_DSF_CONRECURSOMENSAJE", _ldato.Parametros, _ldato.Esquema, 30).Valor.Find(x => true));
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(GetResourceMessage), ex.Message);
                throw new Exception("Error " + nameof(GetResourceMessage) + ".");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        /// <summary>
        /// Sends the category id as the only parameter and returns every row the procedure yields,
        /// in the order EjecutarReader builds them.
        /// </summary>
        public async Task<List<DeliveryResourceMessage>> GetResourceMessages(int ICategoria)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                _ldato.Parametros.Add("@ICATEGORIA", ICategoria);
                _ldato.Esquema = GetEsquemaMensaje();
                return await Task.FromResult(_ldato.EjecutarReader<DeliveryResourceMessage>(new DeliveryResourceMessage(), "USP_DSF_CONRECURSOMENSAJE", _ldato.Parametros, _ldato.Esquema, 30).Valor);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(GetResourceMessages), ex.Message);
                throw new Exception("Error " + nameof(GetResourceMessages) + ".");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        public async Task<MessageResult> EditMessage(DeliveryResourceMessage Mensaje)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                _ldato.Parametros.Add("@IMENSAJE", Mensaje.IMensaje);
                _ldato.Parametros.Add("@VMENSAJE", Mensaje.VDescripcion);
                _ldato.Esquema = GetSchemeResult();
                return await Task.FromResult(_ldato.EjecutarReader<MessageResult>(new MessageResult(), "USP_DSF_ACTRECURSOMENSAJE", _ldato.Parametros, _ldato.Esquema, 30).Valor.Find(x => true));
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(EditMessage), ex.Message);
                throw new Exception("Error " + nameof(EditMessage) + ".");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        public async Task<MessageResult> DeleteMessage(int IMensaje)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                _ldato.Parametros.Add("@IMENSAJE", IMensaje);
                _ldato.Esquema = GetSchemeResult();
                return await Task.FromResult(_ldato.EjecutarReader<MessageResult>(new MessageResult(), "USP_DSF_DELRECURSOMENSAJE", _ldato.Parametros, _ldato.Esquema, 30).Valor.Find(x => true));
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(DeleteMessage), ex.Message);
                throw new Exception("Error " + nameof(DeleteMessage) + ".");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        /// <summary>
        /// Looks up one image by id and returns the first row or the default value.
        /// </summary>
        public async Task<DeliveryResourceImage> GetResourceImage(int IImagen)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                _ldato.Parametros.Add("@IIMAGEN", IImagen);
                _ldato.Esquema = GetEsquemaImagen();
                return await Task.FromResult(_ldato.EjecutarReader<DeliveryResourceImage>(new DeliveryResourceImage(), "USP_DSF_CONRECURSOIMAGEN", _ldato.Parametros, _ldato.Esquema, 30).Valor.Find(x => true));
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(GetResourceCategory), ex.Message);
                throw new Exception("Error " + nameof(GetResourceCategory) + ".");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        public async Task<List<DeliveryResourceImage>> GetResourceImages(int IMensaje)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                _ldato.Parametros.Add("@IMENSAJE", IMensaje);
                _ldato.Esquema = GetEsquemaImagen();
                return await Task.FromResult(_ldato.EjecutarReader<DeliveryResourceImage>(new DeliveryResourceImage(), "USP_DSF_CONRECURSOIMAGEN", _ldato.Parametros, _ldato.Esquema, 30).Valor);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(GetResourceCategory), ex.Message);
                throw new Exception("Error " + nameof(GetResourceCategory) + ".");
            }
            finally
            {
                _ldato.Dispose();
            }
        }
        #endregion

        #region Metodos Privados
        /// <summary>
        /// Four pairs that differ only in letter case. Both category reads use this map, so a
        /// change here affects GetResourceCategory and GetResourceCategories together.
        /// </summary>
        private Dictionary<string, string> GetEsquemaCategoria()
        {
            return new Dictionary<string, string>()
            {
                { "ICategoria", "ICATEGORIA" },
                { "VDescripcion", "VDESCRIPCION" },
                { "DActReg", "DACTREG" },
                { "DUltSin", "DULTSIN" }
            };
        }

        /// <summary>
        /// Includes ICategoria as well as IMensaje, so a message that is read back keeps its parent
        /// category id. Both message reads use this map.
        /// </summary>
        private Dictionary<string, string> GetEsquemaMensaje()
        {
            return new Dictionary<string, string>()
            {
                { "IMensaje", "IMENSAJE" },
                { "ICategoria", "ICATEGORIA" },
                { "VDescripcion", "VDESCRIPCION" },
                { "DActReg", "DACTREG" },
                { "DUltSin", "DULTSIN" }
            };
        }

        /// <summary>
        /// Six pairs, including the parent IMensaje; both image reads use this map.
        /// </summary>
        private Dictionary<string, string> GetEsquemaImagen()
        {
            return new Dictionary<string, string>()
            {
                { "IImagen", "IIMAGEN" },
                { "IMensaje", "IMENSAJE" },
                { "VDescripcion", "VDESCRIPCION" },
                { "VImagen", "VIMAGEN" },
                { "DActReg", "DACTREG" },
                { "DUltSin", "DULTSIN" }
            };
        }

        /// <summary>
        /// Shared by all six writes, whose results are all read through these three names into
        /// MessageResult.
        /// </summary>
        private Dictionary<string, string> GetSchemeResult()
        {
            return new Dictionary<string, string>()
            {
                { "Success", "SUCCESS" },
                { "Response", "RESPONSE" },
                { "Type", "TYPE" }
            };
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Sets disposedValue on the first call only; nothing else is released, so repeated calls
        /// are harmless.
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
