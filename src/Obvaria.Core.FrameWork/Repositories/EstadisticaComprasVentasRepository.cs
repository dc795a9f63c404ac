/*
 * Supplies purchase, sales and inventory KPI figures and chart series by calling reporting stored
 * procedures through SqlData. Methods come in two forms. Some take a single pharmacy id, sent as
 * @IFARMACIA. Others take a Pharmacy array, which ToXML serializes into one XML string sent as
 * @XMLFARMACIAS, with an empty array sent as null. Date bounds are passed as strings exactly as
 * received, and their parsing is left to the database. The KPI methods return the first row mapped
 * by EsquemaEstadistica. The chart methods return every row as a Grafico, mapped by EsquemaGrafico
 * or by EsquemaGraficoProductosPorRegion. Each call creates and disposes its own SqlData, and logs
 * and replaces any exception.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Obvaria.Core.DataProvider.Data;
using Obvaria.Core.FrameWork.Models;
using Obvaria.Core.FrameWork.Services;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Serialization;

namespace Obvaria.Core.FrameWork.Repositories
{
    public class EstadisticaComprasVentasRepository : IEstadisticaComprasVentas, IDisposable
    {
        #region .DEFINITION
        private bool disposedValue;
        private readonly ILogger _logger;
        private readonly IConfiguration _configuration;
        private string _connectionString { get; set; }

        public EstadisticaComprasVentasRepository(IConfiguration configuration, ILogger<EstadisticaComprasVentasRepository> logger)
        {
            _logger = logger;
            _configuration = configuration;
            _connectionString = _configuration.GetConnectionString("DefaultConnection");
        }

        /// <summary>
        /// Takes the pharmacy id as a long and both dates as unvalidated strings. A malformed date
        /// surfaces only as a database error, which is then wrapped below.
        /// </summary>
        public async Task<EstadisticaComprasVentas> ConsultarKpiFarmacia(long IdFarmacia, string FechaDesde, string FechaHasta)
        {

            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                _ldato.Parametros.Add("@IFARMACIA", IdFarmacia);
                _ldato.Parametros.Add("@FECHAINICIO", FechaDesde);
                _ldato.Parametros.Add("@FECHAFIN", FechaHasta);
                _ldato.Esquema = EsquemaEstadistica();
                var result = _ldato.EjecutarReader(new EstadisticaComprasVentas(), "USP_SITE_CON_KPI", _ldato.Parametros, _ldato.Esquema, 30);

                // Only the first row is used. When USP_SITE_CON_KPI returns no rows, the result is
                // null instead of an object of zeros.
                return await Task.FromResult(result.Valor.Find(x => true));
            }
            catch (Exception ex)
            {
                // The log and exception text use the label ObtenerEstadisticaPorFechas, not this
                // method's name. Searching the logs for ConsultarKpiFarmacia will not find these
                // entries.
                _logger.LogWarning("Method: {0}, Message: {1}", "ObtenerEstadisticaPorFechas", ex.Message);
                throw new Exception("Error en ObtenerEstadisticaPorFechas.");

            }
            finally
            {
                _ldato.Dispose();
            }
        }

        /// <summary>
        /// Serializes any object with an XmlSerializer built for its runtime type. A Pharmacy array
        /// therefore produces an ArrayOfPharmacy root with one Pharmacy element per entry. The
        /// result is loaded into an XmlDocument and returned as its InnerXml string.
        /// </summary>
        private string ToXML(Object oObject)
        {
            XmlDocument xmlDoc = new XmlDocument();
            XmlSerializer xmlSerializer = new XmlSerializer(oObject.GetType());
            using (MemoryStream xmlStream = new MemoryStream())
            {
                xmlSerializer.Serialize(xmlStream, oObject);
                // The stream must be rewound after writing. Otherwise Load starts reading at the
                // end and finds no document.
                xmlStream.Position = 0;
                xmlDoc.Load(xmlStream);
                return xmlDoc.InnerXml;
            }
        }

        public async Task<EstadisticaComprasVentas> ConsultarKpiAdmin(Pharmacy[] Farmacias, string FechaDesde, string FechaHasta)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");

            // This runs before the try block. An exception from Count or ToXML, for example with a
            // null array, reaches the caller unlogged and unwrapped. An empty array gives null
            // here instead of an empty list document.
            string XMLFARMACIAS = Farmacias.Count() == 0 ? null : ToXML(Farmacias);

            try
            {

                // The parameter is added even when the string is null, so the procedure always
                // receives @XMLFARMACIAS.
                _ldato.Parametros.Add("@XMLFARMACIAS", XMLFARMACIAS);
                _ldato.Parametros.Add("@FECHAINICIO", FechaDesde);
                _ldato.Parametros.Add("@FECHAFIN", FechaHasta);
                _ldato.Esquema = EsquemaEstadistica();
                var result = _ldato.EjecutarReader(new EstadisticaComprasVentas(), "USP_SITE_CON_KPIADMIN", _ldato.Parametros, _ldato.Esquema, 30);

                // As with the single-pharmacy KPI, this returns the first row or null when there
                // are none.
                return await Task.FromResult(result.Valor.Find(x => true));
            }
            catch (Exception ex)
            {
                // The log label here is ObtenerEstadisticaPorFarmacias, not the method name
                // ConsultarKpiAdmin.
                _logger.LogWarning("Method: {0}, Message: {1}", "ObtenerEstadisticaPorFarmacias", ex.Message);
                throw new Exception("Error en ObtenerEstadisticaPorFarmacias.");

            }
            finally
            {
                _ldato.Dispose();
            }
        }

        /// <summary>
        /// Returns the purchase chart for a single pharmacy as Parametro/Valor pairs in the order
        /// the procedure returns them.
        /// </summary>
        public async Task<List<Grafico>> GraficoCompras(long IdFarmacia, string FechaDesde, string FechaHasta)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");

            try
            {
                _ldato.Parametros.Add("@IFARMACIA", IdFarmacia);
                _ldato.Parametros.Add("@FECHAINICIO", FechaDesde);
                _ldato.Parametros.Add("@FECHAFIN", FechaHasta);
                _ldato.Esquema = EsquemaGrafico();
                var result = _ldato.EjecutarReader(new Grafico(), "USP_SITE_CON_GRAFICOCOMPRAS", _ldato.Parametros, _ldato.Esquema, 30);

                return await Task.FromResult(result.Valor);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GraficoCompras", ex.Message);
                throw new Exception("Error en GraficoCompras.");

            }
            finally
            {
                _ldato.Dispose();
            }
        }

        /// <summary>
        /// Same as GraficoCompras, but it covers the pharmacies in the XML list and calls the
        /// per-pharmacy procedure. The empty-array rule above applies here too.
        /// </summary>
        public async Task<List<Grafico>> GraficoComprasFarmacias(Pharmacy[] Farmacias, string FechaDesde, string FechaHasta)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");

            string XMLFARMACIAS = Farmacias.Count() == 0 ? null : ToXML(Farmacias);

            try
            {
                _ldato.Parametros.Add("@XMLFARMACIAS", XMLFARMACIAS);
                _ldato.Parametros.Add("@FECHAINICIO", FechaDesde);
                _ldato.Parametros.Add("@FECHAFIN", FechaHasta);
                _ldato.Esquema = EsquemaGrafico();
                var result = _ldato.EjecutarReader(new Grafico(), "USP_SITE_CON_GRAFICOCOMPRASPORFARMACIAS", _ldato.Parametros, _ldato.Esquema, 30);

                return await Task.FromResult(result.Valor);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GraficoComprasFarmacias", ex.Message);
                throw new Exception("Error en GraficoComprasFarmacias.");

            }
            finally
            {
                _ldato.Dispose();
            }
        }

        /// <summary>
        /// Returns the sales counterpart of GraficoCompras for one pharmacy, using the same schema
        /// and parameters.
        /// </summary>
        public async Task<List<Grafico>> GraficoVentas(long IdFarmacia, string FechaDesde, string FechaHasta)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");

            try
            {
                _ldato.Parametros.Add("@IFARMACIA", IdFarmacia);
                _ldato.Parametros.Add("@FECHAINICIO", FechaDesde);
                _ldato.Parametros.Add("@FECHAFIN", FechaHasta);
                _ldato.Esquema = EsquemaGrafico();
                var result = _ldato.EjecutarReader(new Grafico(), "USP_SITE_CON_GRAFICOVENTAS", _ldato.Parametros, _ldato.Esquema, 30);

                return await Task.FromResult(result.Valor);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GraficoVentas", ex.Message);
                throw new Exception("Error en GraficoVentas.");

            }
            finally
            {
                _ldato.Dispose();
            }
        }

        /// <summary>
        /// Returns the sales chart across the XML pharmacy list. An empty array is sent as null,
        /// and ToXML errors escape before the try block.
        /// </summary>
        public async Task<List<Grafico>> GraficoVentasFarmacias(Pharmacy[] Farmacias, string FechaDesde, string FechaHasta)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");

            string XMLFARMACIAS = Farmacias.Count() == 0 ? null : ToXML(Farmacias);

            try
            {

                _ldato.Parametros.Add("@XMLFARMACIAS", XMLFARMACIAS);
                _ldato.Parametros.Add("@FECHAINICIO", FechaDesde);
                _ldato.Parametros.Add("@FECHAFIN", FechaHasta);
                _ldato.Esquema = EsquemaGrafico();
                var result = _ldato.EjecutarReader(new Grafico(), "USP_SITE_CON_GRAFICOVENTASPORFARMACIAS", _ldato.Parametros, _ldato.Esquema, 30);

                return await Task.FromResult(result.Valor);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GraficoVentasFarmacias", ex.Message);
                throw new Exception("Error en GraficoVentasFarmacias.");

            }
            finally
            {
                _ldato.Dispose();
            }
        }

        /// <summary>
        /// Besides the pharmacy and date range, it also sends a state id, IdEstado.
        /// </summary>
        public async Task<List<Grafico>> TopProductosPorRegion(long IdFarmacia, long IdEstado, string FechaDesde, string FechaHasta)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");

            try
            {
                _ldato.Parametros.Add("@IFARMACIA", IdFarmacia);
                _ldato.Parametros.Add("@IESTADO", IdEstado);
                _ldato.Parametros.Add("@FECHAINICIO", FechaDesde);
                _ldato.Parametros.Add("@FECHAFIN", FechaHasta);
                // The row limit of 5 and the criterion 0 are fixed here, so callers cannot change
                // how many products come back or how they are ranked.
                _ldato.Parametros.Add("@TOP", 5);
                _ldato.Parametros.Add("@CRITERIO", 0);
                // This uses the region schema, which fills Parametro from the DESCRIPCION column
                // and also sets Participacion. The plain chart schema would leave Participacion
                // unset.
                _ldato.Esquema = EsquemaGraficoProductosPorRegion();
                var result = _ldato.EjecutarReader(new Grafico(), "USP_SITE_TOPPRODUCTOS", _ldato.Parametros, _ldato.Esquema, 30);

                return await Task.FromResult(result.Valor);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "TopProductosPorRegion", ex.Message);
                throw new Exception("Error al obtener TopProductosPorRegion.");

            }
            finally
            {
                _ldato.Dispose();
            }
        }

        /// <summary>
        /// Returns the top manufacturers for the XML pharmacy list, mapped with the plain
        /// Parametro/Valor schema.
        /// </summary>
        public async Task<List<Grafico>> TopFabricantes(Pharmacy[] Farmacias, string FechaDesde, string FechaHasta)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");

            // The same empty-to-null rule applies, and it is evaluated outside the try block as in
            // the other list-based methods.
            string XMLFARMACIAS = Farmacias.Count() == 0 ? null : ToXML(Farmacias);


            try
            {

                _ldato.Parametros.Add("@XMLFARMACIAS", XMLFARMACIAS);
                _ldato.Parametros.Add("@FECHAINICIO", FechaDesde);
                _ldato.Parametros.Add("@FECHAFIN", FechaHasta);
                _ldato.Esquema = EsquemaGrafico();
                var result = _ldato.EjecutarReader(new Grafico(), "USP_SITE_CONTOPFABRICANTES", _ldato.Parametros, _ldato.Esquema, 30);

                return await Task.FromResult(result.Valor);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "TopFabricantes", ex.Message);
                throw new Exception("Error al obtener TopFabricantes.");

            }
            finally
            {
                _ldato.Dispose();
            }
        }

        /// <summary>
        /// EsquemaEstadistica
        /// </summary>
        private Dictionary<string, string> EsquemaEstadistica()
        {
            // This schema is shared by both KPI procedures, USP_SITE_CON_KPI and
            // USP_SITE_CON_KPIADMIN, so both must return these exact column names. It groups
            // totals in the order purchase, sales, inventory, followed by Rentabilidad.
            return new Dictionary<string, string>
            {
                { "TotalCostoCompra", "NCOSTOTOTAL" },
                { "CantidadTotalCompra", "ICANTIDADTOTAL" },
                { "TotalTasaCompra", "TOTALTASA" },

                { "TotalPrecioVenta", "NPRECIOV" },
                { "CantidadTotalVenta", "ICANTIDADTOTALV" },
                { "TotalTasaVenta", "TOTALTASAV" },

                { "TotalPrecioInventario", "NPRECIOI" },
                { "CantidadTotalInventario", "ICANTIDADTOTALI" },
                { "TotalTasaInventario", "TOTALTASAI" },

                { "Rentabilidad", "RENTABILIDAD" }
                
            };
        }

        /// <summary>
        /// EsquemaGrafico
        /// </summary>
        private Dictionary<string, string> EsquemaGrafico()
        {
            // Five procedures map through this schema: the four purchase and sales charts plus the
            // manufacturers query. Each must expose PARAMETRO and VALOR columns.
            return new Dictionary<string, string>
            {
                { "Parametro", "PARAMETRO" },
                { "Valor", "VALOR" }
            };
        }
        private Dictionary<string, string> EsquemaGraficoProductosPorRegion()
        {
            // Reuses the Grafico model but takes its label from DESCRIPCION instead of PARAMETRO,
            // and adds the PARTICIPACION column.
            return new Dictionary<string, string>
            {
                { "Parametro", "DESCRIPCION" },
                { "Valor", "VALOR" },
                { "Participacion", "PARTICIPACION" },
            };
        }
        /// <summary>
        /// GetEsquemaResult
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

        #region .DISPOSE
        /// <summary>
        /// Sets the disposed flag only. Every SqlData is already disposed inside the method that
        /// created it.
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
            // The class declares no finalizer, so this call changes nothing for this type.
            GC.SuppressFinalize(this);
        }
        #endregion

        #endregion
    }
}
