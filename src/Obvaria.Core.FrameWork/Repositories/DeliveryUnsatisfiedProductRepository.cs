/*
 * Records and lists unsatisfied product demand through two stored procedures, one that inserts and
 * one that queries. Both public methods follow the same sequence. Each creates its own SqlData,
 * turns missing optional inputs into DBNull.Value so the procedure receives SQL NULL, sets a
 * schema, runs EjecutarReader and disposes SqlData in finally. The insert returns the first
 * MessageResult row, built from the SUCCESS/RESPONSE/TYPE columns. The query returns every row as
 * a DeliveryOrderUnsatisfiedProduct. Failures are logged as warnings and rethrown as a plain
 * Exception that names only the method.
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
    public class DeliveryUnsatisfiedProductRepository : IDeliveryUnsatisfiedProduct, IDisposable
    {
        #region .DEFINITION
        private bool disposedValue;
        private readonly ILogger _logger;
        private readonly IConfiguration _configuration;
        private string _connectionString { get; set; }

        public DeliveryUnsatisfiedProductRepository(IConfiguration configuration, ILogger<DeliveryUnsatisfiedProductRepository> logger)
        {
            _logger = logger;
            _configuration = configuration;
            _connectionString = _configuration.GetConnectionString("DefaultConnection");
        }

        /// <summary>
        /// Create Unsatisfied Product Demand
        /// </summary>
        public async Task<MessageResult> CreateUnsatisfiedProductDemand(DeliveryOrderUnsatisfiedProduct product)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");

            try
            {
                // A pharmacy id that is null, zero or negative is sent as NULL. For example,
                // IFarmacia = 0 becomes DBNull.Value, while IFarmacia = 12 is sent as 12.
                if(product.IFarmacia is null || product.IFarmacia <= 0)
                    _ldato.Parametros.Add("@IFARMACIA", DBNull.Value);
                else
                    _ldato.Parametros.Add("@IFARMACIA", product.IFarmacia);

                // Unlike the pharmacy id, the product id is checked only for null. A value of 0 or
                // a negative number is therefore passed through unchanged.
                if (product.IProducto is null)
                    _ldato.Parametros.Add("@IPRODUCTO", DBNull.Value);
                else
                    _ldato.Parametros.Add("@IPRODUCTO", product.IProducto);

                // An empty string is treated the same as null, so "" reaches the procedure as NULL
                // rather than as an empty name.
                if (string.IsNullOrEmpty(product.VProducto))
                    _ldato.Parametros.Add("@VPRODUCTO", DBNull.Value);
                else
                    _ldato.Parametros.Add("@VPRODUCTO", product.VProducto);

                _ldato.Esquema = GetSchemeResult();
                // The insert procedure is read like a query. Its reply row is mapped through the
                // SUCCESS/RESPONSE/TYPE schema.
                var _result = _ldato.EjecutarReader(new MessageResult(), "USP_DSF_INCDEMANDAPRODUCTOS", _ldato.Parametros, _ldato.Esquema, 30);

                // Find(x => true) returns the first element of the list. If the procedure returns
                // no rows, it returns null. If Valor itself is null, the resulting exception is
                // caught below and replaced.
                return await Task.FromResult(_result.Valor.Find(x => true));
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "CreateUnsatisfiedProductDemand", ex.Message);
                throw new Exception("Error CreateUnsatisfiedProductDemand.");

            }
            finally
            {
                _ldato.Dispose();
            }
        }

        /// <summary>
        /// Get Unsatisfied Products Demand
        /// </summary>
        public async Task<List<DeliveryOrderUnsatisfiedProduct>> GetUnsatisfiedProductsDemand(int? pharmacy, DateTime? sinceDate, DateTime? untilDate, string product)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");

            try
            {
                // This uses the same rule as the insert: a null, zero or negative pharmacy sends
                // NULL. For example, pharmacy = -1 is sent as DBNull.Value.
                if (pharmacy is null || pharmacy <= 0)
                    _ldato.Parametros.Add("@IFARMACIA", DBNull.Value);
                else
                    _ldato.Parametros.Add("@IFARMACIA", pharmacy);

                // Each date bound is sent as given or as NULL when absent. What a NULL bound means
                // for the filter is decided inside USP_DSF_CONDEMANDAPRODUCTOS.
                if (sinceDate is null)
                    _ldato.Parametros.Add("@DDESDE", DBNull.Value);
                else
                    _ldato.Parametros.Add("@DDESDE", sinceDate);

                if (untilDate is null)
                    _ldato.Parametros.Add("@DHASTA", DBNull.Value);
                else
                    _ldato.Parametros.Add("@DHASTA", untilDate);

                // An empty or null product text becomes NULL, the same as on insert.
                if (string.IsNullOrEmpty(product))
                    _ldato.Parametros.Add("@VPRODUCTO", DBNull.Value);
                else
                    _ldato.Parametros.Add("@VPRODUCTO", product);

                _ldato.Esquema = GetSchemeUnsatisfiedProduct();
                // The rows are mapped through GetSchemeUnsatisfiedProduct, which pairs each model
                // name with the upper-case column the procedure returns.
                var _unsatisfied = _ldato.EjecutarReader(new DeliveryOrderUnsatisfiedProduct(), "USP_DSF_CONDEMANDAPRODUCTOS", _ldato.Parametros, _ldato.Esquema, 30);

                // The list from SqlData is returned directly. An empty result yields whatever
                // empty or null value SqlData produced, without any substitution.
                return await Task.FromResult(_unsatisfied.Valor);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetUnsatisfiedProductsDemand", ex.Message);
                // Only this fixed text reaches the caller. The database error message goes to the
                // log alone.
                throw new Exception("Error GetUnsatisfiedProductsDemand.");

            }
            finally
            {
                // SqlData is disposed on both the success path and the failure path.
                _ldato.Dispose();
            }
        }

        /// <summary>
        /// Read esquema Demand Product
        /// </summary>
        private Dictionary<string, string> GetSchemeUnsatisfiedProduct()
        {
            return new Dictionary<string, string>
            {
                { "IDemanda", "IDEMANDA" },
                { "IFarmacia", "IFARMACIA" },
                { "VFarmacia", "VFARMACIA" },
                { "IProducto", "IPRODUCTO" },
                { "VProducto", "VPRODUCTO" },
                { "BExiste", "BEXISTE" },
                { "ICantidadSolicitado", "ICANTIDADSOLICITADO" },
                { "DActReg", "DACTREG" },
            };
        }

        /// <summary>
        /// Read esquema Result
        /// </summary>
        private Dictionary<string, string> GetSchemeResult()
        {
            return new Dictionary<string, string>
            {
                { "Success", "SUCCESS" },
                { "Response", "RESPONSE" },
                { "Type", "TYPE" },
            };
        }
        #endregion

        #region .DISPOSE
        /// <summary>
        /// This only marks the instance as disposed. No fields here hold resources, because SqlData
        /// lives only inside each method.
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
            // No cambie este código. Coloque el código de limpieza en el método "Dispose(bool disposing)".
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
