/*
 * Returns top-product lists built from stored procedures, each trimmed to its first ten rows and
 * mapped into Producto with a schema of three columns. Each method creates and disposes its own
 * SqlData on the connection string read in the constructor. The multi-pharmacy query first
 * serializes the pharmacy array to an XML string and sends it as one parameter.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Obvaria.Core.DataProvider.Data;
using Obvaria.Core.FrameWork.Helpers;
using Obvaria.Core.FrameWork.Models;
using Obvaria.Core.FrameWork.Services;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using System.Threading.Tasks;

namespace Obvaria.Core.FrameWork.Repositories
{
    public class ProductReviewRepository : IProductReview, IDisposable
    {
        private string _connectionString { get; set; }
        private bool disposedValue;
        private readonly ILogger _logger;
        private readonly IConfiguration _configuration;
        public ProductReviewRepository(IConfiguration configuration, ILogger<ProductReviewRepository> logger)
        {
            _logger = logger;
            _configuration = configuration;
            _connectionString = _configuration.GetConnectionString("DefaultConnection");
        }
        /// <summary>
        /// The XML is built before the try block, so an error while serializing the array is
        /// neither logged nor wrapped, and it happens before any query runs.
        /// </summary>
        public async Task<List<Producto>> TopProductosAdminFarmacias(Pharmacy[] Pharmacy, string FechaDesde, string FechaHasta)
        {
            var _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            var xmlPharmacy = ToXML(Pharmacy);
            try
            {
                _ldato.Parametros.Add("@XMLPHARMACY", xmlPharmacy);
                _ldato.Parametros.Add("@FECHAINICIO", FechaDesde);
                _ldato.Parametros.Add("@FECHAFIN", FechaHasta);
                _ldato.Esquema = GetEsquemaMaster();
                // Take(10) limits the result to at most ten items, whatever number of rows the
                // procedure returns.
                return await Task.FromResult(_ldato.EjecutarReader(new Producto(), "USP_SITE_CONTOPPRODADMIN", _ldato.Parametros, _ldato.Esquema, 30).Valor.Take(10).ToList());
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(TopProductosAdminFarmacias), ex.Message);
                throw new Exception("Error en TopProductosAdminFarmacias.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        /// <summary>
        /// Serializes the object with an XmlSerializer created for its runtime type, so an array of
        /// Pharmacy gets that array type's XML shape; a null argument throws at GetType.
        /// </summary>
        private string ToXML(Object oObject)
        {
            var xmlDoc = new XmlDocument();
            var xmlSerializer = new XmlSerializer(oObject.GetType());
            using (var xmlStream = new MemoryStream())
            {
                xmlSerializer.Serialize(xmlStream, oObject);
                // Rewinds the stream after writing so that XmlDocument.Load reads from the start
                // rather than from the end.
                xmlStream.Position = 0;
                xmlDoc.Load(xmlStream);
                return xmlDoc.InnerXml;
            };
        }
        public async Task<List<Producto>> TopProductosPorFarmacia(long IdPharmacy, string FechaDesde, string FechaHasta)
        {
            var _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                _ldato.Parametros.Add("@IFARMACIA", IdPharmacy);
                // A plain null is passed here, not DBNull.Value as in the repository's other
                // methods.
                _ldato.Parametros.Add("@IESTADO", null);
                _ldato.Parametros.Add("@FECHAINICIO", FechaDesde);
                _ldato.Parametros.Add("@FECHAFIN", FechaHasta);
                // The procedure is asked for 10 rows, and the Take(10) below caps the list at ten
                // again.
                _ldato.Parametros.Add("@TOP", 10);
                _ldato.Parametros.Add("@CRITERIO", 1);
                _ldato.Esquema = GetEsquemaMaster();
                return await Task.FromResult(_ldato.EjecutarReader(new Producto(), "USP_SITE_TOPPRODUCTOS", _ldato.Parametros, _ldato.Esquema, 30).Valor.Take(10).ToList());
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(TopProductosPorFarmacia), ex.Message);
                throw new Exception("Error en TopProductosPorFarmacia");
            }
            finally
            {
                _ldato.Dispose();
            }
        }
        /// <summary>
        /// Keys and column names are identical here, matching the procedure's upper-case columns.
        /// </summary>
        private Dictionary<string, string> GetEsquemaMaster()
        {
            return new Dictionary<string, string>
            {
                {"CODBARRA"   , "CODBARRA" },
                {"DESCRIPCION", "DESCRIPCION"},
                {"PARTICIPACION"        , "PARTICIPACION"},
            };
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
        /// Only flips disposedValue the first time; the disposing argument is not used and no
        /// resources are held between calls.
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
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
