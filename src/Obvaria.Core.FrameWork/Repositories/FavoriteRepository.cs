    /*
     * Reads and writes client favorites, meaning saved products and pharmacy subscriptions,
     * through SQL Server stored procedures. Each public method builds its own SqlData from the
     * connection string read once in the constructor, fills Parametros, sets a schema from the
     * private helpers, calls EjecutarReader, and disposes the SqlData in finally. The database
     * work runs synchronously and is wrapped in Task.FromResult. Failures are logged as warnings
     * with only the message, then rethrown as a plain Exception with fixed text and no inner
     * exception.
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
    /// <summary>
    /// Holds no connection between calls; disposedValue is the only state that Dispose changes.
    /// </summary>
    public class FavoriteRepository : IFavorite, IDisposable
    {
        #region Properties

        private bool disposedValue;
        private readonly ILogger _logger;
        private readonly IConfiguration _configuration;
        /// <summary>
        /// Set from the DefaultConnection entry; if that entry is absent the value is null, and
        /// every call passes null to SqlData.
        /// </summary>
        private string _connectionString { get; set; }

        #endregion

        #region Constructor

        public FavoriteRepository(IConfiguration configuration, ILogger<FavoriteRepository> logger)
        {
            _logger = logger;
            _configuration = configuration;

            _connectionString = _configuration.GetConnectionString("DefaultConnection");
        }

        #endregion

        #region methods public

        /// <summary>
        /// Create register product favorite
        /// </summary>
        /// <param name="IdProduct">id product</param>
        /// <param name="IdClient">id client</param>
        /// <returns>result of register product</returns>
        public async Task<MessageResult> CreateProducFavorite(long IdProduct, long IdClient)
        {
            // A new SqlData per call keeps parameters from leaking between calls, and the finally
            // block disposes it on both success and failure.
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");

            try
            {
                _ldato.Parametros.Add("@IDCLIENT", IdClient);
                _ldato.Parametros.Add("@IDPRODUCT", IdProduct);

                // The result schema maps the Success, Response and Type fields of MessageResult,
                // the shape each add and delete procedure here is read into.
                _ldato.Esquema = GetEsquemaResult();

                // Find(x => true) takes the first row, or null when the procedure returns none, so
                // callers must handle a null MessageResult.
                var obj = _ldato.EjecutarReader(new MessageResult(), "USP_PHARM_ADD_PRODUCT_FAVORITE", _ldato.Parametros, _ldato.Esquema).Valor.Find(x => true);

                return await Task.FromResult(obj);


            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "CreateProducFavorite", ex.Message);
                // The original exception is only logged by its message; the thrown exception
                // carries fixed Spanish text instead.
                throw new Exception("Error al registrar producto favorito.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        /// <summary>
        /// Create suscription with pharmacy to client
        /// </summary>
        /// <param name="Email">email client</param>
        /// <param name="IdPharmacy">id pharmacy</param>
        /// <returns>result of register suscription</returns>
        public async Task<MessageResult> CreateSuscription(string Email, long IdPharmacy)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");

            try
            {
                // Unlike product favorites, which are keyed by client id, the subscription is
                // keyed by email.
                _ldato.Parametros.Add("@EMAIL", Email);
                _ldato.Parametros.Add("@IDPHARMACY", IdPharmacy);

                _ldato.Esquema = GetEsquemaResult();

                var obj = _ldato.EjecutarReader(new MessageResult(), "USP_PHARM_ADD_PHARMACY_NEWSLETTER", _ldato.Parametros, _ldato.Esquema).Valor.Find(x => true);

                return await Task.FromResult(obj);


            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "CreateSuscription", ex.Message);
                throw new Exception("Error al registrar suscription.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        /// <summary>
        /// Delete product Favorite
        /// </summary>
        /// <param name="IdFavorite">id product favorite</param>
        /// <returns>response of remove product favorite</returns>
        public async Task<MessageResult> DeleteProductFavorite(long IdFavorite)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");

            try
            {
                // IdFavorite is the row id returned in the IDFAVORITE column by the read
                // procedures.
                _ldato.Parametros.Add("@IDFAVORITE", IdFavorite);

                _ldato.Esquema = GetEsquemaResult();

                var obj = _ldato.EjecutarReader(new MessageResult(), "USP_PHARM_DEL_PRODUCT_FAVORITE", _ldato.Parametros, _ldato.Esquema).Valor.Find(x => true);

                return await Task.FromResult(obj);


            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "DeleteProductFavorite", ex.Message);
                throw new Exception("Error al eliminar producto favorito.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        /// <summary>
        /// Get list products favorites
        /// </summary>
        /// <param name="IdClient">id client</param>
        /// <returns>result of list products</returns>
        public async Task<List<ProductFavorite>> GetProductsFavorite(long IdClient)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");

            try
            {
                _ldato.Parametros.Add("@IDCLIENT", IdClient);

                _ldato.Esquema = GetEsquemaProductFavorite();

                // The whole Valor list is returned as is, with no filtering or first-row pick
                // here.
                var obj = _ldato.EjecutarReader(new ProductFavorite(), "USP_PHARM_GET_ITEMS_PRODUCT_FAVORITE", _ldato.Parametros, _ldato.Esquema).Valor;

                return await Task.FromResult(obj);


            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetProductsFavorite", ex.Message);
                throw new Exception("Error to try of get products favorites.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        /// <summary>
        /// Lists the clients tied to this pharmacy, mapped with the client schema; the id is passed
        /// to the procedure without any check.
        /// </summary>
        public async Task<List<ClientFavorite>> GetClientsFavorites(long IdPharmacy)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");

            try
            {
                _ldato.Parametros.Add("@IDPHARMACY", IdPharmacy);

                _ldato.Esquema = GetEsquemaClientFavorite();

                var obj = _ldato.EjecutarReader(new ClientFavorite(), "USP_PHARM_GET_CLIENTS_PHARMACY_FAVORITE", _ldato.Parametros, _ldato.Esquema).Valor;

                return await Task.FromResult(obj);


            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetClientsFavorites", ex.Message);
                throw new Exception("Error to try of get products favorites.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        /// <summary>
        /// Get client favorite by id
        /// </summary>
        /// <param name="IdFavorite">param id favorite</param>
        /// <returns>client and products</returns>
        public async Task<ClientFavorite> GetById(long IdFavorite)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");

            try
            {
                _ldato.Parametros.Add("@IDFAVORITE", IdFavorite);

                _ldato.Esquema = GetEsquemaClientFavorite();

                // Only the first matching row is used; if none comes back, the method returns null
                // without running the second query.
                var obj = _ldato.EjecutarReader(new ClientFavorite(), "USP_PHARM_GET_CLIENTS_FAVORITE_BY_ID", _ldato.Parametros, _ldato.Esquema).Valor.Find(x => true);

                if (obj != null)
                {
                    // Clearing is needed because the same SqlData is reused; without it,
                    // @IDFAVORITE would also be sent to the product procedure.
                    _ldato.Parametros.Clear();
                    // obj.Id holds the IDCLIENT column per the client schema, so this loads every
                    // product favorite of that client, not only the one asked for.
                    _ldato.Parametros.Add("@IDCLIENT", obj.Id);

                    _ldato.Esquema = GetEsquemaProductFavorite();


                    List<ProductFavorite> _lprods = _ldato.EjecutarReader(new ProductFavorite(), "USP_PHARM_GET_ITEMS_PRODUCT_FAVORITE", _ldato.Parametros, _ldato.Esquema).Valor;

                    // When the client has no product favorites, Products keeps whatever value
                    // ClientFavorite gives it on construction.
                    if (_lprods.Count > 0)
                    {
                        obj.Products = _lprods.ToList();
                    }
                }

                return await Task.FromResult(obj);


            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetById", ex.Message);
                throw new Exception("Error to try of get products favorites.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        #endregion


        #region methods private

        /// <summary>
        /// Keys are model property names and values are the column names the procedures return; for
        /// example, the PHONE column fills CellPhone.
        /// </summary>
        private Dictionary<string, string> GetEsquemaClientFavorite()
        {
            return new Dictionary<string, string>()
            {
                { "Id", "IDCLIENT" },
                { "IdFavorite", "IDFAVORITE" },
                { "Name", "NAME" },
                { "LastName", "LASTNAME" },
                { "Email", "EMAIL" },
                { "CellPhone", "PHONE" },
                { "Address", "ADDRESS" }
            };
        }

        /// <summary>
        /// Here the column and property names are identical, and the same three fields serve the
        /// add and delete procedures.
        /// </summary>
        private Dictionary<string, string> GetEsquemaResult()
        {
            return new Dictionary<string, string>()
            {
                { "Success", "Success" },
                { "Response", "Response" },
                { "Type", "Type" }
            };
        }

        /// <summary>
        /// Used for the product list and for the second query in GetById, so a change here affects
        /// both.
        /// </summary>
        private Dictionary<string, string> GetEsquemaProductFavorite()
        {
            return new Dictionary<string, string>()
            {
                { "IdFavorite", "IDFAVORITE" },
                { "GTIN", "GTIN" },
                { "Description", "DESCRIPTION" },
                { "Type", "TYPE" },
                { "Quantity", "QUANTITY" },
                { "UnitPrice", "UNITPRICE" },
                { "OtherPrice", "OTHERPRICE" },
                { "Escala", "ESCALA" },
                { "UrlDefault", "URLDEFAULT" },
                { "UrlImage", "URLIMAGE" }
            };
        }

        #endregion

        #region methods

        /// <summary>
        /// Only records that disposal happened; the SqlData objects are already disposed within
        /// each call, so nothing else is released here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        /// <summary>
        /// SuppressFinalize follows the standard dispose pattern; the class declares no finalizer.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
