/*
 * Reads and writes pharmacy and product reviews by calling stored procedures through SqlData, with
 * a new SqlData for each method call. Each method fills the Parametros collection and sets Esquema
 * to a dictionary that maps model property paths to result column names. It then runs
 * EjecutarReader and disposes the SqlData in finally, whether or not the call failed. Write calls
 * map rows with GetEsquemaResult and return the first MessageResult row. Review reads use
 * GetEsquema, and product rankings use GetEsquemaMaster. Any failure is logged as a warning and
 * replaced by an exception with a fixed message, so callers never see the original exception type.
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
    /// Between calls it keeps only the connection string, logger and disposal flag; every database
    /// object lives and dies inside a single method, so nothing carries over from one call to the
    /// next.
    /// </summary>
    public class ReviewRepository : IReview
    {
        /// <summary>
        /// Becomes true on the first Dispose call so the disposal body runs only once.
        /// </summary>
        private bool disposedValue;
        private readonly ILogger _logger;
        private readonly IPharmacy _pharmacyStore;
        private readonly IConfiguration _configuration;
        private string _connectionString { get; set; }
        public ReviewRepository(IConfiguration configuration, ILogger<ReviewRepository> logger, IPharmacy pharmacyStore)
        {
            _logger = logger;
            _configuration = configuration;
            _pharmacyStore = pharmacyStore;
            // The connection string is read once, at construction, so configuration changes after
            // that point do not reach this instance.
            _connectionString = _configuration.GetConnectionString("DefaultConnection");
        }
        public async Task<MessageResult> Create(OrderReview review)
        {
            // A new SqlData per call keeps the parameters and schema of one query out of the next;
            // the finally block below releases it.
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                // Client and Pharmacy must be non-null, otherwise the property access throws
                // inside the try and the caller gets the fixed error below.
                _ldato.Parametros.Add("@IDCLIENT", review.Client.Id);
                _ldato.Parametros.Add("@IDPHARMACY", review.Pharmacy.Id);
                _ldato.Parametros.Add("@IDORDER", review.IdOrder);
                _ldato.Parametros.Add("@VALORATION", review.Valoration);
                _ldato.Parametros.Add("@COMMENT", review.Comment);
                _ldato.Esquema = GetEsquemaResult();
                // EjecutarReader runs synchronously and Task.FromResult only wraps the finished
                // value. Find(x => true) yields the first row, or the type's default when the
                // procedure returns none.
                return await Task.FromResult(_ldato.EjecutarReader<MessageResult>(new MessageResult(), "USP_PHARM_ADD_PHARMACY_PRODUCT_REVIEW", _ldato.Parametros, _ldato.Esquema).Valor.Find(x => true));
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "Create", ex.Message);
                // Callers get only this fixed text; the cause survives only as ex.Message in the
                // warning log.
                throw new Exception("Error to Add Product Pharmacy Review.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }
        /// <summary>
        /// The product is identified by a string, and the client is optional; IdClient is handed to
        /// the parameter collection as is, even when it is null.
        /// </summary>
        public async Task<MessageResult> Create(string IdProduct, long? IdClient)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                _ldato.Parametros.Add("@IDPRODUCT", IdProduct);
                _ldato.Parametros.Add("@IDCLIENT", IdClient);
                _ldato.Esquema = GetEsquemaResult();
                return await Task.FromResult(_ldato.EjecutarReader<MessageResult>(new MessageResult(), "USP_PHARM_ADD_PRODUCT_REVIEW", _ldato.Parametros, _ldato.Esquema).Valor.Find(x => true));
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "Create", ex.Message);
                throw new Exception("Error to try of Add product Review.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }
        public async Task<List<OrderReview>> GetAllByPharmacy(long IdPharmacy)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                _ldato.Parametros.Add("@IDPHARMACY", IdPharmacy);
                _ldato.Esquema = GetEsquema();
                // Returns the Valor list as produced, in the procedure's row order, without
                // filtering it.
                return await Task.FromResult(_ldato.EjecutarReader<OrderReview>(new OrderReview(), "USP_PHARM_GET_ITEMS_PHARMACY_PRODUCT_REVIEW", _ldato.Parametros, _ldato.Esquema).Valor);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetAllByPharmacy", ex.Message);
                throw new Exception("Error to try of get products review by Pharmacy.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }
        public async Task<OrderReview> GetByOrderId(long IdOrder)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                _ldato.Parametros.Add("@IDORDER", IdOrder);
                _ldato.Esquema = GetEsquema();
                // Only the first row is returned, so any further rows for the same order are
                // ignored.
                return await Task.FromResult(_ldato.EjecutarReader<OrderReview>(new OrderReview(), "USP_PHARM_GET_ITEM_ORDER_REVIEW", _ldato.Parametros, _ldato.Esquema).Valor.Find(x => true));
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetByOrderId", ex.Message);
                throw new Exception("Error to try of get order review.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }
        public async Task<List<Product>> GetTopProductReview()
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                // Passed as a fifth argument to EjecutarReader, unlike most calls in this class,
                // which use the four-argument form.
                int _commandTimeout = 90;
                // DBNull.Value sends SQL NULL for @IDPHARMACY to the same procedure that
                // GetTopProductReviewByPharmacy calls with a real id.
                _ldato.Parametros.Add("@IDPHARMACY", DBNull.Value);
                _ldato.Esquema = GetEsquemaMaster();
                // Take(10) keeps the first ten rows in the order the procedure returns them, so
                // the ranking itself is decided by the procedure; fewer rows give a shorter list.
                return await Task.FromResult((_ldato.EjecutarReader<Product>(new Product(), "USP_PHARM_GET_ITEMS_PRODUCT_REVIEW", _ldato.Parametros, _ldato.Esquema, _commandTimeout).Valor).Take(10).ToList());
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetTopProductReview", ex.Message);
                throw new Exception("Error to try of get products review.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }
        public async Task<List<Product>> GetTopProductReviewByPharmacy(long IdPharmacy)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                int _commandTimeout = 90;
                _ldato.Parametros.Add("@IDPHARMACY", IdPharmacy);
                _ldato.Esquema = GetEsquemaMaster();
                return await Task.FromResult((_ldato.EjecutarReader<Product>(new Product(), "USP_PHARM_GET_ITEMS_PRODUCT_REVIEW", _ldato.Parametros, _ldato.Esquema, _commandTimeout).Valor).Take(10).ToList());
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetTopProductReviewByPharmacy", ex.Message);
                throw new Exception("Error to try of get products review.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }
        public async Task<List<Product>> GetTopProductSocialFeedByPharmacy(long IdPharmacy, EnumTypeFrecuency frecuency = EnumTypeFrecuency.Day)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                _ldato.Parametros.Add("@IDPHARMACY", IdPharmacy);
                // The enum is sent as its integer value, so renumbering EnumTypeFrecuency changes
                // what the procedure receives; Day is used when the caller omits the argument.
                _ldato.Parametros.Add("@FRECUENCY", (int)frecuency);
                _ldato.Esquema = GetEsquemaMaster();
                // Unlike the other top-product methods, no ten-row cap is applied here, and ToList
                // copies every row returned.
                return await Task.FromResult(_ldato.EjecutarReader<Product>(new Product(), "USP_PHARM_GET_TOP_PRODUCT_SOCIALFEED_BY_PHARMACY", _ldato.Parametros, _ldato.Esquema).Valor.ToList());
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetTopProductSocialFeedByPharmacy", ex.Message);
                throw new Exception("Error to try of get products review.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }
        public async Task<List<Product>> GetTopProductReviewByProvider(long IdProvider)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                _ldato.Parametros.Add("@IDPROVIDER", IdProvider);
                _ldato.Esquema = GetEsquemaMaster();
                // Applies the same ten-row cap as the pharmacy rankings but uses the four-argument
                // EjecutarReader form.
                return await Task.FromResult((_ldato.EjecutarReader<Product>(new Product(), "USP_UFI_GET_PRODUCT_REVIEW_PROVIDER", _ldato.Parametros, _ldato.Esquema).Valor).Take(10).ToList());
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetTopProductReviewByProvider", ex.Message);
                throw new Exception("Error to try of get products review.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }
        /// <summary>
        /// Keys are property paths on OrderReview, dotted for nested objects such as Client.Id, and
        /// values are result column names; renaming a model property means updating its key here.
        /// </summary>
        private Dictionary<string, string> GetEsquema()
        {
            return new Dictionary<string, string>
            {
                {"Id", "IDREVIEW"},
                {"IdOrder", "IDORDER"},
                {"Client.Id", "CLIENTID"},
                {"Client.Name", "CLIENTNAME"},
                {"Client.LastName", "CLIENTLASTNAME"},
                {"Pharmacy.Id", "PHARMACYID"},
                {"Pharmacy.Name", "PHARMACYNAME"},
                {"Comment", "COMMENT"},
                {"Valoration", "VALORATION"},
                {"RegisterDate", "REGISTERDATE"}
            };
        }
        /// <summary>
        /// Shared by all four product-ranking methods; each call builds a new dictionary.
        /// </summary>
        private Dictionary<string, string> GetEsquemaMaster()
        {
            return new Dictionary<string, string>
            {
                {"GTIN", "GTIN"},
                {"Description", "DESCRIPTION"},
                {"Quantity", "QUANTITY"},
                {"ProductReview", "PRODUCTREVIEW"},
                {"UrlDefault", "URLDEFAULT"},
                {"UrlImage", "URLIMAGE"}
            };
        }
        /// <summary>
        /// Column names match the MessageResult property names one to one.
        /// </summary>
        private Dictionary<string, string> GetEsquemaResult()
        {
            return new Dictionary<string, string>
            {
                {"Success", "Success"},
                {"Response", "Response"},
                {"Type","Type" },
            };
        }
        /// <summary>
        /// The repository holds nothing of its own to release; this only records that disposal
        /// happened.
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
            // No cambie este código. Coloque el código de limpieza en el método "Dispose(bool disposing)".
            Dispose(disposing: true);
            // Tells the runtime not to call a finalizer for this instance.
            GC.SuppressFinalize(this);
        }
    }
}
