/*
 * Reads pharmacy product data through stored procedures and turns the result rows into lists of
 * Product or ProductPharmacyDto. Each public method follows the same path: it creates its own
 * SqlData from the connection string, adds named parameters, attaches a schema dictionary from one
 * of the private GetEsquema builders, runs EjecutarReader with a timeout argument of 30, and
 * disposes the SqlData in finally. The only state shared between calls is the connection string
 * read in the constructor, so calls may come in any order. Errors are logged as warnings and
 * rethrown as a new Exception with a fixed message.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Obvaria.Core.DataProvider.Data;
using Obvaria.Core.FrameWork.Helpers;
using Obvaria.Core.FrameWork.Models;
using Obvaria.Core.FrameWork.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Obvaria.Core.FrameWork.Repositories
{
    public class ProductRepository : IProduct, IDisposable
    {
        /// <summary>
        /// Read once in the constructor and reused by every method; if DefaultConnection is absent,
        /// GetConnectionString returns null and every SqlData is built with null.
        /// </summary>
        private string _connectionString { get; set; }
        /// <summary>
        /// Set by Dispose(bool) so that repeated Dispose calls only change it once; no query method
        /// reads it.
        /// </summary>
        private bool disposedValue;
        private readonly ILogger _logger;
        private readonly IConfiguration _configuration;
        public ProductRepository(IConfiguration configuration, ILogger<ProductRepository> logger)
        {
            _logger = logger;
            _configuration = configuration;
            _connectionString = _configuration.GetConnectionString("DefaultConnection");
        }
        /// <summary>
        /// Looks up one product of one pharmacy and returns the first mapped row, or the default
        /// value when the procedure returns no rows.
        /// </summary>
        public async Task<Product> GetById(long Id,int IdPharmacy)
        {
            var _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                // The product id goes to the procedure as text (for example 42 becomes "42"),
                // while the pharmacy id stays an int.
                _ldato.Parametros.Add("@IDPRODUCT", Id.ToString());
                _ldato.Parametros.Add("@IDPHARM", IdPharmacy);
                _ldato.Esquema = GetEsquemaDetail();
                // EjecutarReader runs synchronously and Task.FromResult wraps its finished result,
                // so the await completes at once and the query runs on the caller's thread.
                return await Task.FromResult(_ldato.EjecutarReader(new Product(), "USP_PHARM_GET_INVENTARIO_BY_ID", _ldato.Parametros, _ldato.Esquema, 30).Valor.FirstOrDefault());
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(GetById), ex.Message);
                // The new exception carries no inner exception, so the original error text is kept
                // only in the warning log entry.
                throw new Exception("Error to try of get product by ID.");
            }
            finally
            {
                // Runs on success and on failure, so each call releases its own SqlData before
                // returning or throwing.
                _ldato.Dispose();
            }
        }
        /// <summary>
        /// Sends the same five parameters, procedure and schema as GetAllByFilter, so both methods
        /// return the same list for the same filter.
        /// </summary>
        public async Task<List<Product>> GetProductsByPharmacy(ProductFilterDto filter)
        {
            var _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                // Each optional filter field is sent as DBNull.Value when it is missing, so the
                // procedure receives SQL NULL rather than a value; a null filter object fails here
                // and surfaces as the wrapped exception below.
                if (filter.IdPharm == null)
                {
                    _ldato.Parametros.Add("@IDPHARM", DBNull.Value);
                }
                else
                {
                    _ldato.Parametros.Add("@IDPHARM", filter.IdPharm);
                }
                // IsNullOrEmpty treats "" like null: a Description of "" is sent as NULL, while
                // "abc" is sent as "abc".
                if (string.IsNullOrEmpty(filter.Description))
                {
                    _ldato.Parametros.Add("@DESCRIPTION", DBNull.Value);
                }
                else
                {
                    _ldato.Parametros.Add("@DESCRIPTION", filter.Description);
                }
                if (string.IsNullOrEmpty(filter.GTIN))
                {
                    _ldato.Parametros.Add("@GTIN", DBNull.Value);
                }
                else
                {
                    _ldato.Parametros.Add("@GTIN", filter.GTIN);
                }
                if (string.IsNullOrEmpty(filter.Reference))
                {
                    _ldato.Parametros.Add("@REFERENCE", DBNull.Value);
                }
                else
                {
                    _ldato.Parametros.Add("@REFERENCE", filter.Reference);
                }
                if (filter.Type == null)
                {
                    _ldato.Parametros.Add("@TYPE", DBNull.Value);
                }
                else
                {
                    _ldato.Parametros.Add("@TYPE", filter.Type);
                }

                _ldato.Esquema = GetEsquemaMaster();
                return await Task.FromResult(_ldato.EjecutarReader(new Product(), "USP_PHARM_GET_INVENTARIO_BYFILTER", _ldato.Parametros, _ldato.Esquema, 30).Valor);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(GetAllByFilter), ex.Message);
                throw new Exception("Error to try of get products by Filters.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }
        /// <summary>
        /// Builds the five filter parameters (pharmacy, description, GTIN, reference, type),
        /// replacing null or empty values with DBNull.Value, and maps the rows with the master
        /// schema.
        /// </summary>
        public async Task<List<Product>> GetAllByFilter(ProductFilterDto filter)
        {
            var _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                if (filter.IdPharm == null)
                {
                    _ldato.Parametros.Add("@IDPHARM", DBNull.Value);
                }
                else
                {
                    _ldato.Parametros.Add("@IDPHARM", filter.IdPharm);
                }
                if (string.IsNullOrEmpty(filter.Description))
                {
                    _ldato.Parametros.Add("@DESCRIPTION", DBNull.Value);
                }
                else
                {
                    _ldato.Parametros.Add("@DESCRIPTION", filter.Description);
                }
                if (string.IsNullOrEmpty(filter.GTIN))
                {
                    _ldato.Parametros.Add("@GTIN", DBNull.Value);
                }
                else
                {
                    _ldato.Parametros.Add("@GTIN", filter.GTIN);
                }
                if (string.IsNullOrEmpty(filter.Reference))
                {
                    _ldato.Parametros.Add("@REFERENCE", DBNull.Value);
                }
                else
                {
                    _ldato.Parametros.Add("@REFERENCE", filter.Reference);
                }
                if (filter.Type == null)
                {
                    _ldato.Parametros.Add("@TYPE", DBNull.Value);
                }
                else
                {
                    _ldato.Parametros.Add("@TYPE", filter.Type);
                }

                _ldato.Esquema = GetEsquemaMaster();
                return await Task.FromResult(_ldato.EjecutarReader(new Product(), "USP_PHARM_GET_INVENTARIO_BYFILTER", _ldato.Parametros, _ldato.Esquema, 30).Valor);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(GetAllByFilter), ex.Message);
                throw new Exception("Error to try of get products by Filters.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }
        /// <summary>
        /// Returns the discount list for a pharmacy, mapped with the master schema plus a Discount
        /// column.
        /// </summary>
        public async Task<List<Product>> GetTopProductDiscount(int IdPharm)
        {
            var _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                _ldato.Parametros.Add("@IDPHARM", IdPharm);
                _ldato.Esquema = GetEsquemaMaster();
                // GetEsquemaMaster returns a new dictionary on every call, so adding Discount here
                // does not affect other methods; Dictionary.Add would throw on a duplicate key,
                // but the master schema has no Discount entry.
                _ldato.Esquema.Add("Discount", "DISCOUNT");
                return await Task.FromResult(_ldato.EjecutarReader(new Product(), "USP_PHARM_GET_DISCOUNT_PRODUCTS_TOP", _ldato.Parametros, _ldato.Esquema, 30).Valor);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetTopProductReview", ex.Message);
                throw new Exception("Error to try of get tOP products DESTACADOS.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }
        /// <summary>
        /// Same parameter and schema setup as GetTopProductDiscount, including the Discount column,
        /// but runs the best-seller procedure.
        /// </summary>
        public async Task<List<Product>> GetTopProductBestSeller(int IdPharm)
        {
            var _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                _ldato.Parametros.Add("@IDPHARM", IdPharm);
                _ldato.Esquema = GetEsquemaMaster();
                _ldato.Esquema.Add("Discount", "DISCOUNT");
                return await Task.FromResult(_ldato.EjecutarReader(new Product(), "USP_PHARM_GET_BESTSELLER_PRODUCTS_TOP", _ldato.Parametros, _ldato.Esquema, 30).Valor);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetTopProductReview", ex.Message);
                throw new Exception("Error to try of get tOP products DESTACADOS.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }
        /// <summary>
        /// Unlike the filter methods, IdPharm and GTIN are passed exactly as they are, with no
        /// DBNull.Value substitution.
        /// </summary>
        public async Task<List<Product>> GetTopProductRelated(ProductFilterDto filter)
        {
            var _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                _ldato.Parametros.Add("@IDPHARM", filter.IdPharm);
                _ldato.Parametros.Add("@GTIN", filter.GTIN);
                _ldato.Esquema = GetEsquemaMaster();
                return await Task.FromResult(_ldato.EjecutarReader(new Product(), "USP_PHARM_GET_RELATED_PRODUCTS", _ldato.Parametros, _ldato.Esquema, 30).Valor);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(GetTopProductRelated), ex.Message);
                throw new Exception("Error to try of get tOP products Relacionados.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }
        /// <summary>
        /// Searches products across pharmacies by pharmacy, state, city, free text and user group,
        /// and maps the rows to ProductPharmacyDto with the product-pharmacy schema.
        /// </summary>
        public async Task<List<ProductPharmacyDto>> GetProductBySearch(SearchProductDto search, string GrupoUsuario = "")
        {
            var _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                // The search object is dereferenced here before the null-conditional access
                // further down, so a null search throws at this line and is rethrown as the
                // wrapped exception.
                if (search.IFarmacia == null)
                {
                    _ldato.Parametros.Add("@IFARMACIA", DBNull.Value);
                }
                else
                {
                    _ldato.Parametros.Add("@IFARMACIA", search.IFarmacia);
                }
                if (search.IEstado == null)
                {
                    _ldato.Parametros.Add("@IESTADO", DBNull.Value);
                }
                else
                {
                    _ldato.Parametros.Add("@IESTADO", search.IEstado);
                }
                if (search.ICiudad == null)
                {
                    _ldato.Parametros.Add("@ICIUDAD", DBNull.Value);
                }
                else
                {
                    _ldato.Parametros.Add("@ICIUDAD", search.ICiudad);
                }
                if (string.IsNullOrEmpty(search?.VBusqueda))
                {
                    _ldato.Parametros.Add("@BUSQUEDA", DBNull.Value);
                }
                else
                {
                    _ldato.Parametros.Add("@BUSQUEDA", search.VBusqueda);
                }
                // GrupoUsuario defaults to "", which IsNullOrEmpty turns into DBNull.Value, so
                // callers that omit it send NULL for @VGRUPO.
                if (string.IsNullOrEmpty(GrupoUsuario))
                {
                    _ldato.Parametros.Add("@VGRUPO", DBNull.Value);
                }
                else
                {
                    _ldato.Parametros.Add("@VGRUPO", GrupoUsuario);
                }
                _ldato.Esquema = GetEsquemaProductPharmacy();
                return await Task.FromResult(_ldato.EjecutarReader(new ProductPharmacyDto(), "USP_DSF_CONPRODUCTOSENFARMACIAS", _ldato.Parametros, _ldato.Esquema, 30).Valor);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(GetProductBySearch), ex.Message);
                // Only this method passes the caught exception on as the inner exception.
                throw new Exception("Error to try of get products by search param.", ex);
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
                {"Success"    , "Success" },
                {"Response"   , "Response"},
                {"Type"        , "Type"}
            };
        }
        /// <summary>
        /// Schema for the single-product read; compared with GetEsquemaMaster it adds Reference and
        /// has no review columns.
        /// </summary>
        private Dictionary<string, string> GetEsquemaDetail()
        {
            return new Dictionary<string, string>
            {
                {"GTIN"       , "GTIN" },
                {"Reference"  , "REFERENCE"},
                {"Description", "DESCRIPTION"},
                {"Type"       , "TYPE"},
                {"Quantity"   , "QUANTITY"},
                {"UnitPrice"  , "UNITPRICE"},
                {"OtherPrice" , "OTHERPRICE"},
                {"Escala"     , "ESCALA"},
                {"UrlDefault" , "URLDEFAULT"},
                {"UrlImage"   , "URLIMAGE"}
            };
        }
        /// <summary>
        /// Schema shared by the list methods: product fields plus ProductReview and CountReview,
        /// read from the VALORATION and COUNTREVIEW columns.
        /// </summary>
        private Dictionary<string, string> GetEsquemaMaster()
        {
            return new Dictionary<string, string>
            {
                {"GTIN"        , "GTIN" },
                {"Description", "DESCRIPTION"},
                {"Type"        , "TYPE"},
                {"Quantity"    , "QUANTITY"},
                {"UnitPrice"   , "UNITPRICE"},
                {"OtherPrice"  , "OTHERPRICE"},
                {"Escala"      , "ESCALA"},
                {"UrlDefault"  , "URLDEFAULT"},
                {"UrlImage"    , "URLIMAGE"},
                {"ProductReview","VALORATION" },
                {"CountReview" , "COUNTREVIEW" },
            };
        }
        /// <summary>
        /// Schema for the cross-pharmacy search; the keys use the ProductPharmacyDto naming, and
        /// several map to differently named columns, such as VFarmacia to VDESCRIPCION.
        /// </summary>
        private Dictionary<string, string> GetEsquemaProductPharmacy()
        {
            return new Dictionary<string, string>
            {
                {"IFarmacia"      , "IFARMACIA" },
                {"VFarmacia"      , "VDESCRIPCION"},
                {"IProducto"      , "IPRODUCTOCLOUD"},
                {"VProducto"      , "VDESPROD"},
                {"IPrincipioActivo"      , "IPRINCIPIOACTIVO"},
                {"VPrincipioActivo"      , "VPRINCIPIOACTIVO"},
                {"ICantidad"      , "ICANTIDAD"},
                {"NTasa"          , "NTASA"},
                {"NPrecio"        , "NPRECIO"},
                {"NPrecioUsd"     , "NPRECIOUSD"},
                {"DFechaSinc"     , "DFECHASINC"},
            };
        }
        /// <summary>
        /// Only sets disposedValue; the disposing argument is not used.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }
        /// <summary>
        /// Each SqlData is already disposed within its own method, so this call does not touch any
        /// query state.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
