/*
 * Reads and maintains a pharmacy's shipping options and the catalogue of shipping types through
 * stored procedures. It follows a per-call SqlData pattern: fill Parametros, set Esquema, run
 * EjecutarReader, and dispose in finally. GetAll and GetById share one listing procedure and
 * differ only in which of @IDPHARMACY and @IDSHIPPING is sent as SQL NULL. Add, Update and Delete
 * each return the first MessageResult row, mapped by GetEsquemaResult. Errors are logged as
 * warnings and rethrown as a new exception with a fixed message.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Obvaria.Core.DataProvider.Data;
using Obvaria.Core.FrameWork.Enum;
using Obvaria.Core.FrameWork.Models;
using Obvaria.Core.FrameWork.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Obvaria.Core.FrameWork.Repositories
{
    /// <summary>
    /// Keeps only state derived from configuration; each query creates and disposes its own
    /// SqlData.
    /// </summary>
    public class ShippingRepository : IShipping
    {
        /// <summary>
        /// Becomes true on the first Dispose call and is not read by any query method.
        /// </summary>
        private bool disposedValue;
        private readonly ILogger _logger;
        private readonly IConfiguration _configuration;
        private string _connectionString { get; set; }
        public ShippingRepository(IConfiguration configuration, ILogger<ShippingRepository> logger)
        {
            _logger = logger;
            _configuration = configuration;
            // The connection string is read once here, so later configuration changes do not reach
            // this instance.
            _connectionString = _configuration.GetConnectionString("DefaultConnection");
        }
        public async Task<List<ShippingPharmacy>> GetAll(long IdPharmacy)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                _ldato.Parametros.Add("@IDPHARMACY", IdPharmacy);
                // DBNull.Value sends SQL NULL for @IDSHIPPING, so the procedure is called with
                // only the pharmacy filter set.
                _ldato.Parametros.Add("@IDSHIPPING", DBNull.Value);
                _ldato.Esquema = GetEsquema();
                // The procedure's rows are returned as Valor delivers them, with no cap or
                // filtering.
                return await Task.FromResult(_ldato.EjecutarReader<ShippingPharmacy>(new ShippingPharmacy(), "USP_PHARM_GET_ITEMS_MASTER_SHIPPING", _ldato.Parametros, _ldato.Esquema).Valor);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetAll", ex.Message);
                throw new Exception("Error to try of get Shipping .");
            }
            finally
            {
                _ldato.Dispose();
            }
        }
        public async Task<List<ShippingType>> GetAllType()
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                // No parameters are added, so the new SqlData's Parametros goes to EjecutarReader
                // without additions.
                _ldato.Esquema = GetEsquemaType();
                return await Task.FromResult(_ldato.EjecutarReader<ShippingType>(new ShippingType(), "USP_PHARM_GET_ITEMS_MASTER_SHIPPING_TYPE", _ldato.Parametros, _ldato.Esquema).Valor);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetAllType", ex.Message);
                throw new Exception("Error to try of get Shipping Type .");
            }
            finally
            {
                _ldato.Dispose();
            }
        }
        public async Task<ShippingPharmacy> GetById(long Id)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                // This mirrors GetAll: the pharmacy is NULL and the shipping id is set.
                _ldato.Parametros.Add("@IDPHARMACY", DBNull.Value);
                _ldato.Parametros.Add("@IDSHIPPING", Id);
                _ldato.Esquema = GetEsquema();
                // Only the first row is kept, and the type's default is returned when the id
                // matches nothing.
                return await Task.FromResult(_ldato.EjecutarReader<ShippingPharmacy>(new ShippingPharmacy(), "USP_PHARM_GET_ITEMS_MASTER_SHIPPING", _ldato.Parametros, _ldato.Esquema).Valor.Find(x => true));
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetById", ex.Message);
                throw new Exception("Error al consultar Social Media .");
            }
            finally
            {
                _ldato.Dispose();
            }
        }
        public async Task<MessageResult> Add(ShippingPharmacy Shipping, string UserName)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                _ldato.Parametros.Add("@IDPHARMACY", Shipping.IdPharmacy);
                _ldato.Parametros.Add("@NAME", Shipping.Name);
                _ldato.Parametros.Add("@DESCRIPTION", Shipping.Description);
                _ldato.Parametros.Add("@AMOUNT", Shipping.Amount);
                _ldato.Parametros.Add("@MINSHIPPING", Shipping.MinShipping);
                // ShippingType must be non-null, because its IdType is read while the parameters
                // are built; a null throws inside the try and surfaces as the fixed error below.
                _ldato.Parametros.Add("@SHIPPINGTYPE", Shipping.ShippingType.IdType);
                _ldato.Parametros.Add("@ORDER", Shipping.Order);
                _ldato.Parametros.Add("@DEFAULT", Shipping.Default);
                _ldato.Parametros.Add("@ACTIVE", Shipping.Active);
                // The caller's UserName is sent as @USER with every write in this class.
                _ldato.Parametros.Add("@USER", UserName);

                _ldato.Esquema = GetEsquemaResult();
                // Returns the first MessageResult row the procedure produces, or the default when
                // it produces none.
                return await Task.FromResult(_ldato.EjecutarReader<MessageResult>(new MessageResult(), "USP_PHARM_ADD_MASTER_SHIPPING", _ldato.Parametros, _ldato.Esquema).Valor.Find(x => true));
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "Add", ex.Message);
                throw new Exception("Error al registrar Social Media.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }
        public async Task<MessageResult> Delete(long Id, string UserName)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                // The record is identified by @IDSHIPPING alone; no pharmacy id is sent.
                _ldato.Parametros.Add("@IDSHIPPING", Id);
                _ldato.Parametros.Add("@USER", UserName);

                _ldato.Esquema = GetEsquemaResult();
                return await Task.FromResult(_ldato.EjecutarReader<MessageResult>(new MessageResult(), "USP_PHARM_DEL_MASTER_SHIPPING", _ldato.Parametros, _ldato.Esquema).Valor.Find(x => true));
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "Delete", ex.Message);
                throw new Exception("Error al eliminar Social Media.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }
        public async Task<MessageResult> Update(ShippingPharmacy Shipping, string UserName)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                // Update sends @IDSHIPPING where Add sends @IDPHARMACY, and the remaining
                // parameters match Add's, so keep the two lists in step when adding a field.
                _ldato.Parametros.Add("@IDSHIPPING", Shipping.IdShipping);
                _ldato.Parametros.Add("@NAME", Shipping.Name);
                _ldato.Parametros.Add("@DESCRIPTION", Shipping.Description);
                _ldato.Parametros.Add("@AMOUNT", Shipping.Amount);
                _ldato.Parametros.Add("@MINSHIPPING", Shipping.MinShipping);
                // As in Add, a null ShippingType throws here, before the procedure runs.
                _ldato.Parametros.Add("@SHIPPINGTYPE", Shipping.ShippingType.IdType);
                _ldato.Parametros.Add("@ORDER", Shipping.Order);
                _ldato.Parametros.Add("@DEFAULT", Shipping.Default);
                _ldato.Parametros.Add("@ACTIVE", Shipping.Active);
                _ldato.Parametros.Add("@USER", UserName);

                _ldato.Esquema = GetEsquemaResult();
                // The procedure's first result row tells the caller whether the change was
                // applied; it is returned as is.
                return await Task.FromResult(_ldato.EjecutarReader<MessageResult>(new MessageResult(), "USP_PHARM_MOD_MASTER_SHIPPING", _ldato.Parametros, _ldato.Esquema).Valor.Find(x => true));
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "Update", ex.Message);
                throw new Exception("Error al modificar Social Media.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }
        private Dictionary<string, string> GetEsquemaResult()
        {
            return new Dictionary<string, string>
            {
                {"Success", "Success"},
                {"Response", "Response"},
                {"Type","Type" }
            };
        }
        /// <summary>
        /// ShippingType.IdType and ShippingType.Name fill the nested ShippingType from the
        /// SHIPPINGTYPE and NAMESHIPPINGTYPE columns, while Name alone maps to the shipping's own
        /// NAME column.
        /// </summary>
        private Dictionary<string, string> GetEsquema()
        {
            return new Dictionary<string, string>
            {
                {"IdShipping", "IDSHIPPING" },
                {"IdPharmacy", "IDPHARMACY" },
                {"Name","NAME" },
                {"Description", "DESCRIPTION" },
                {"Amount", "AMOUNT" },
                {"MinShipping", "MINSHIPPING" },
                {"ShippingType.IdType", "SHIPPINGTYPE" },
                {"ShippingType.Name", "NAMESHIPPINGTYPE" },
                {"Order", "ORDER" },
                {"Active", "ACTIVE" },
                {"Default", "DEFAULT" }
            };
        }
        /// <summary>
        /// Used only by GetAllType to map the catalogue's four columns onto ShippingType.
        /// </summary>
        private Dictionary<string, string> GetEsquemaType()
        {
            return new Dictionary<string, string>
            {
                {"IdType", "IDTYPE" },
                {"Name","NAME" },
                {"Description", "DESCRIPTION" },
                {"Active", "ACTIVE" },
            };
        }

        /// <summary>
        /// Only marks the instance as disposed; the flag makes repeated calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                }

                disposedValue = true;
            }
        }
                     
         public void Dispose()
        {
            Dispose(disposing: true);
            // Tells the runtime not to call a finalizer for this instance.
            GC.SuppressFinalize(this);
        }
    }
}
