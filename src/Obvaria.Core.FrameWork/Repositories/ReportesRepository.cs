/*
 * Runs a set of sales, purchase, inventory and invoice report stored procedures and returns their
 * rows as typed lists. Each public method creates its own SqlData from the connection string read
 * once in the constructor. It fills Parametros from its arguments, sets Esquema to a name mapping
 * built by a matching private method, and passes both to EjecutarReader with the procedure name.
 * Calls share nothing but the connection string and logger, so the methods can run in any order.
 * Failures inside each try are logged as warnings and replaced by a plain Exception naming the
 * method, and each SqlData is disposed in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Obvaria.Core.DataProvider.Data;
using Obvaria.Core.FrameWork.Services;
using Obvaria.Core.FrameWork.Models;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Configuration;
using System.Threading.Tasks;

namespace Obvaria.Core.FrameWork.Repositories
{
    /// <summary>
    /// Implements IReportes for the report queries and IDisposable, although the instance owns
    /// nothing that needs releasing. Each SqlData is created and disposed inside the one method
    /// that uses it.
    /// </summary>
    public class ReportesRepository : IReportes, IDisposable
    {
        /// <summary>
        /// Set by Dispose(bool); no member outside Dispose(bool) reads it.
        /// </summary>
        private bool disposedValue;

        private readonly ILogger _logger;
        /// <summary>
        /// Used only to read the connection string in the constructor.
        /// </summary>
        private readonly IConfiguration _configuration;

        /// <summary>
        /// Read once at construction and passed to a new SqlData by every report method, so a
        /// configuration change after construction is not seen by this instance.
        /// </summary>
        private string _connectionString { get; set; }

        /// <summary>
        /// The generic ILogger makes the log category the full name of ReportesRepository, so
        /// warnings from every report method below appear under that one category.
        /// </summary>
        public ReportesRepository(IConfiguration configuration, ILogger<ReportesRepository> logger)
        {
            _logger = logger;
            _configuration = configuration;
            // GetConnectionString looks up DefaultConnection under the ConnectionStrings section
            // and returns null when it is absent. Nothing here checks for that, so a missing entry
            // only shows up when a report method builds its SqlData.
            _connectionString = _configuration.GetConnectionString("DefaultConnection");
        }

        /// <summary>
        /// Runs USP_DSF_GETVENTASACUMULADASCLIENTES and maps each row to ReporteVentasClientes
        /// through GetEsquemaReportsVentas. The pharmacy selection and chain arrive already
        /// serialized as strings and are forwarded unchanged; only the query type and the two dates
        /// are normalized before sending.
        /// </summary>
        public async Task<List<ReporteVentasClientes>> GetVentasAcumuladasClientes(string _TipoConsulta,
            string _Desde, string _Hasta, string FarmaciasSeleccionadas, string xmlCadena, string tipoMoneda)
        {
            // Created outside the try, so an exception from this constructor is neither logged nor
            // wrapped, and no finally runs for it. The second argument names the ADO.NET provider
            // that SqlData is to use.
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            // Parameter setup and the reader call both sit inside the try, so a bad date string is
            // logged and wrapped exactly like a database error.
            try
            {
                //Configuración de paremetros
                if (_TipoConsulta != string.Empty && _TipoConsulta != null)
                {
                    // Empty and null query types both fall to the else branch and are sent as
                    // DBNull.Value, so the procedure receives SQL NULL rather than an empty
                    // string.
                    _ldato.Parametros.Add("@TIPOCONSULTA", _TipoConsulta);
                }
                else
                {
                    _ldato.Parametros.Add("@TIPOCONSULTA", DBNull.Value);
                }
                // A whitespace-only or unparseable string passes this emptiness test, then makes
                // DateTime.Parse throw a FormatException, which ends in the catch below.
                if (_Desde != string.Empty && _Desde != null)
                {
                    // Parsed under the current culture and rewritten as year, month and day with
                    // two-digit month and day. In .NET custom formats "/" becomes the current
                    // culture's date separator, so the text is only slash-separated when that
                    // culture uses slashes.
                    _ldato.Parametros.Add("@DESDE", (DateTime.Parse(_Desde).ToString("yyyy/MM/dd")));
                }
                else
                {
                    // A missing lower bound reaches the procedure as SQL NULL, and how NULL is
                    // treated is decided there.
                    _ldato.Parametros.Add("@DESDE", DBNull.Value);
                }
                if (_Hasta != string.Empty && _Hasta != null)
                {
                    // The upper bound takes the same path. Nothing checks that Hasta is not
                    // earlier than Desde, so that ordering is left to the procedure.
                    _ldato.Parametros.Add("@HASTA", (DateTime.Parse(_Hasta).ToString("yyyy/MM/dd")));
                }
                else
                {
                    _ldato.Parametros.Add("@HASTA", DBNull.Value);
                }
                // These three are added without null checks, so a null argument is handed to
                // Parametros as it is.
                _ldato.Parametros.Add("@XMLCLIENTES", FarmaciasSeleccionadas);
                _ldato.Parametros.Add("@XMLCADENA", xmlCadena);
                // Currency is forwarded as a plain string, without the DBNull substitution applied
                // to the query type and the dates.
                _ldato.Parametros.Add("@TIPOMONEDA", tipoMoneda);

                // A fresh dictionary is built on every call, so nothing SqlData does to the
                // mapping can carry over into another report.
                _ldato.Esquema = GetEsquemaReportsVentas();
                // EjecutarReader runs synchronously on the calling thread. Task.FromResult only
                // wraps its already computed Valor, so the await completes at once and the method
                // never yields. The last argument is 1000 here, while every other report in this
                // class passes 30.
                return await Task.FromResult(_ldato.EjecutarReader<ReporteVentasClientes>(new ReporteVentasClientes(), "USP_DSF_GETVENTASACUMULADASCLIENTES",
                    _ldato.Parametros, _ldato.Esquema, 1000).Valor);
            }
            catch (Exception ex)
            {
                // Only ex.Message is logged, not the exception object, so the stack trace and any
                // inner exceptions do not reach the log.
                _logger.LogWarning("Method: {0}, Message: {1}", "GetVentasAcumuladasClientes", ex.Message);
                // Callers get a new Exception whose message names the method. The original is not
                // attached as InnerException, so its type and details exist only in the warning
                // above.
                throw new Exception("Error GetVentasAcumuladasClientes.");
            }
            finally
            {
                // Runs whether the procedure returned rows or threw, so the SqlData is released
                // before control leaves the method.
                _ldato.Dispose();
            }
        }

        /// <summary>
        /// Same inputs and flow as GetVentasAcumuladasClientes, but it calls
        /// USP_DSF_GETVENTASACUMULADASCLIXDIAS and maps rows to ReporteVentasDiariasXClientes using
        /// the day-level mapping that includes DFECHA.
        /// </summary>
        public async Task<List<ReporteVentasDiariasXClientes>> GetVentasAcumuladasXDias(string _TipoConsulta,
            string _Desde, string _Hasta, string FarmaciasSeleccionadas, string xmlCadena, string tipoMoneda)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                //Configuración de paremetros
                if (_TipoConsulta != string.Empty && _TipoConsulta != null)
                {
                    _ldato.Parametros.Add("@TIPOCONSULTA", _TipoConsulta);
                }
                else
                {
                    _ldato.Parametros.Add("@TIPOCONSULTA", DBNull.Value);
                }
                if (_Desde != string.Empty && _Desde != null)
                {
                    // Both ends of the range go through the same parse-and-format step, so Desde
                    // and Hasta reach the procedure in one layout even if the caller formatted
                    // them differently.
                    _ldato.Parametros.Add("@DESDE", (DateTime.Parse(_Desde).ToString("yyyy/MM/dd")));
                }
                else
                {
                    _ldato.Parametros.Add("@DESDE", DBNull.Value);
                }
                if (_Hasta != string.Empty && _Hasta != null)
                {
                    _ldato.Parametros.Add("@HASTA", (DateTime.Parse(_Hasta).ToString("yyyy/MM/dd")));
                }
                else
                {
                    _ldato.Parametros.Add("@HASTA", DBNull.Value);
                }
                _ldato.Parametros.Add("@XMLCLIENTES", FarmaciasSeleccionadas);
                _ldato.Parametros.Add("@XMLCADENA", xmlCadena);
                _ldato.Parametros.Add("@TIPOMONEDA", tipoMoneda);

                // GetEsquemaReportsVentasXDia adds fecha from DFECHA; its other columns share
                // uppercase names with the accumulated sales mapping.
                _ldato.Esquema = GetEsquemaReportsVentasXDia();
                // Passes 30 as the final argument, unlike the 1000 used by
                // GetVentasAcumuladasClientes.
                return await Task.FromResult(_ldato.EjecutarReader<ReporteVentasDiariasXClientes>(new ReporteVentasDiariasXClientes(), "USP_DSF_GETVENTASACUMULADASCLIXDIAS",
                    _ldato.Parametros, _ldato.Esquema, 30).Valor);
            }
            catch (Exception ex)
            {
                // The logged name matches this public method, so warnings can be searched per
                // report.
                _logger.LogWarning("Method: {0}, Message: {1}", "GetVentasAcumuladasXDias", ex.Message);
                throw new Exception("Error GetVentasAcumuladasXDias.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        /// <summary>
        /// Returns a List of ReporteVentasXLineas filled from USP_DSF_GETVENTASAXLINEASXCLIENTES,
        /// taking the same six inputs as the sales reports.
        /// </summary>
        public async Task<List<ReporteVentasXLineas>> DataTableVentasXLineasXClientes(string _TipoConsulta,
            string _Desde, string _Hasta, string FarmaciasSeleccionadas, string xmlCadena, string tipoMoneda)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                //Configuración de paremetros
                if (_TipoConsulta != string.Empty && _TipoConsulta != null)
                {
                    _ldato.Parametros.Add("@TIPOCONSULTA", _TipoConsulta);
                }
                else
                {
                    _ldato.Parametros.Add("@TIPOCONSULTA", DBNull.Value);
                }
                if (_Desde != string.Empty && _Desde != null)
                {
                    _ldato.Parametros.Add("@DESDE", (DateTime.Parse(_Desde).ToString("yyyy/MM/dd")));
                }
                else
                {
                    _ldato.Parametros.Add("@DESDE", DBNull.Value);
                }
                if (_Hasta != string.Empty && _Hasta != null)
                {
                    _ldato.Parametros.Add("@HASTA", (DateTime.Parse(_Hasta).ToString("yyyy/MM/dd")));
                }
                else
                {
                    _ldato.Parametros.Add("@HASTA", DBNull.Value);
                }
                _ldato.Parametros.Add("@XMLCLIENTES", FarmaciasSeleccionadas);
                _ldato.Parametros.Add("@XMLCADENA", xmlCadena);
                _ldato.Parametros.Add("@TIPOMONEDA", tipoMoneda);

                // The mapping has five entries: VTIPO, the pharmacy id and description, and the
                // CANTIDAD and TOTAL figures.
                _ldato.Esquema = GetEsquemaReportsVentasXLineasxClientes();
                return await Task.FromResult(_ldato.EjecutarReader<ReporteVentasXLineas>(new ReporteVentasXLineas(), "USP_DSF_GETVENTASAXLINEASXCLIENTES",
                    _ldato.Parametros, _ldato.Esquema, 30).Valor);
            }
            catch (Exception ex)
            {
                // As in every method here, the catch does not tell parse errors from database
                // errors; both become the same plain Exception.
                _logger.LogWarning("Method: {0}, Message: {1}", "DataTableVentasXLineasXClientes", ex.Message);
                throw new Exception("Error DataTableVentasXLineasXClientes.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        /// <summary>
        /// Calls USP_DSF_GETPRODUCTOSSINVENTAS with the standard six parameters and maps rows to
        /// ReporteProductoSinVentas.
        /// </summary>
        public async Task<List<ReporteProductoSinVentas>> GetProductoSinVentas(string _TipoConsulta,
            string _Desde, string _Hasta, string FarmaciasSeleccionadas, string xmlCadena, string tipoMoneda)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                //Configuración de paremetros
                if (_TipoConsulta != string.Empty && _TipoConsulta != null)
                {
                    _ldato.Parametros.Add("@TIPOCONSULTA", _TipoConsulta);
                }
                else
                {
                    _ldato.Parametros.Add("@TIPOCONSULTA", DBNull.Value);
                }
                if (_Desde != string.Empty && _Desde != null)
                {
                    _ldato.Parametros.Add("@DESDE", (DateTime.Parse(_Desde).ToString("yyyy/MM/dd")));
                }
                else
                {
                    _ldato.Parametros.Add("@DESDE", DBNull.Value);
                }
                if (_Hasta != string.Empty && _Hasta != null)
                {
                    _ldato.Parametros.Add("@HASTA", (DateTime.Parse(_Hasta).ToString("yyyy/MM/dd")));
                }
                else
                {
                    _ldato.Parametros.Add("@HASTA", DBNull.Value);
                }
                _ldato.Parametros.Add("@XMLCLIENTES", FarmaciasSeleccionadas);
                _ldato.Parametros.Add("@XMLCADENA", xmlCadena);
                _ldato.Parametros.Add("@TIPOMONEDA", tipoMoneda);

                // Unlike the other report mappings, this one has no IFARMACIA entry. Its rows
                // carry product, stock, and last sale and purchase dates instead.
                _ldato.Esquema = GetEsquemaReportsProductoSinVentas();
                return await Task.FromResult(_ldato.EjecutarReader<ReporteProductoSinVentas>(new ReporteProductoSinVentas(), "USP_DSF_GETPRODUCTOSSINVENTAS",
                    _ldato.Parametros, _ldato.Esquema, 30).Valor);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetProductoSinVentas", ex.Message);
                throw new Exception("Error GetProductoSinVentas.");
            }
            finally
            {
                // Disposal still happens when the catch throws, because finally runs as the new
                // exception leaves the catch.
                _ldato.Dispose();
            }
        }

        /// <summary>
        /// Purchase counterpart to the accumulated sales report: the same six inputs, procedure
        /// USP_DSF_GETCOMPRASACUMULADASCLIENTES, and rows mapped to ReporteComprasClientes.
        /// </summary>
        public async Task<List<ReporteComprasClientes>> GetComprasAcumuladasClientes(string _TipoConsulta,
            string _Desde, string _Hasta, string FarmaciasSeleccionadas, string xmlCadena, string tipoMoneda)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                //Configuración de paremetros
                if (_TipoConsulta != string.Empty && _TipoConsulta != null)
                {
                    _ldato.Parametros.Add("@TIPOCONSULTA", _TipoConsulta);
                }
                else
                {
                    _ldato.Parametros.Add("@TIPOCONSULTA", DBNull.Value);
                }
                if (_Desde != string.Empty && _Desde != null)
                {
                    _ldato.Parametros.Add("@DESDE", (DateTime.Parse(_Desde).ToString("yyyy/MM/dd")));
                }
                else
                {
                    _ldato.Parametros.Add("@DESDE", DBNull.Value);
                }
                if (_Hasta != string.Empty && _Hasta != null)
                {
                    _ldato.Parametros.Add("@HASTA", (DateTime.Parse(_Hasta).ToString("yyyy/MM/dd")));
                }
                else
                {
                    _ldato.Parametros.Add("@HASTA", DBNull.Value);
                }
                _ldato.Parametros.Add("@XMLCLIENTES", FarmaciasSeleccionadas);
                _ldato.Parametros.Add("@XMLCADENA", xmlCadena);
                _ldato.Parametros.Add("@TIPOMONEDA", tipoMoneda);

                // The purchase mapping reads C-prefixed columns such as CPRECIOACUMULADO, so it
                // cannot be swapped with the sales mapping.
                _ldato.Esquema = GetEsquemaReportsComprasCliente();
                return await Task.FromResult(_ldato.EjecutarReader<ReporteComprasClientes>(new ReporteComprasClientes(), "USP_DSF_GETCOMPRASACUMULADASCLIENTES",
                    _ldato.Parametros, _ldato.Esquema, 30).Valor);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetComprasAcumuladasClientes", ex.Message);
                throw new Exception("Error GetComprasAcumuladasClientes.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        /// <summary>
        /// Takes a single pharmacy as an int instead of the XML selection strings and sends no
        /// chain parameter. Results come from USP_DSF_GETCOMPRASACUMULADASXPROVEEDOR.
        /// </summary>
        public async Task<List<ReporteComprasXProveedor>> GetComprasAcumuladasProveedorCliente(string _TipoConsulta,
            string _Desde, string _Hasta, int _iFarmacia, string tipoMoneda)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                //Configuración de paremetros
                if (_TipoConsulta != string.Empty && _TipoConsulta != null)
                {
                    _ldato.Parametros.Add("@TIPOCONSULTA", _TipoConsulta);
                }
                else
                {
                    _ldato.Parametros.Add("@TIPOCONSULTA", DBNull.Value);
                }
                if (_Desde != string.Empty && _Desde != null)
                {
                    _ldato.Parametros.Add("@DESDE", (DateTime.Parse(_Desde).ToString("yyyy/MM/dd")));
                }
                else
                {
                    _ldato.Parametros.Add("@DESDE", DBNull.Value);
                }
                if (_Hasta != string.Empty && _Hasta != null)
                {
                    _ldato.Parametros.Add("@HASTA", (DateTime.Parse(_Hasta).ToString("yyyy/MM/dd")));
                }
                else
                {
                    _ldato.Parametros.Add("@HASTA", DBNull.Value);
                }
                // An int always has a value, so unlike the dates it has no DBNull branch; zero or
                // a negative id is sent as given.
                _ldato.Parametros.Add("@IFARMACIA", _iFarmacia);
                _ldato.Parametros.Add("@TIPOMONEDA", tipoMoneda);

                _ldato.Esquema = GetEsquemaReportsComprasProveedorCliente();
                // The mapping adds IPROVEEDOR and NOMBREFARMACIA, the supplier-level and
                // pharmacy-name columns this procedure's rows are read through.
                return await Task.FromResult(_ldato.EjecutarReader<ReporteComprasXProveedor>(new ReporteComprasXProveedor(), "USP_DSF_GETCOMPRASACUMULADASXPROVEEDOR",
                    _ldato.Parametros, _ldato.Esquema, 30).Valor);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetComprasAcumuladasProveedorCliente", ex.Message);
                throw new Exception("Error GetComprasAcumuladasProveedorCliente.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        public async Task<List<ReporteFacturasXProveedor>> GetFacturasXProveedor(string _TipoConsulta,
            string _Desde, string _Hasta, int _iFarmacia, int _iProveedor, string tipoMoneda)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                //Configuración de paremetros
                if (_TipoConsulta != string.Empty && _TipoConsulta != null)
                {
                    _ldato.Parametros.Add("@TIPOCONSULTA", _TipoConsulta);
                }
                else
                {
                    _ldato.Parametros.Add("@TIPOCONSULTA", DBNull.Value);
                }
                if (_Desde != string.Empty && _Desde != null)
                {
                    _ldato.Parametros.Add("@DESDE", (DateTime.Parse(_Desde).ToString("yyyy/MM/dd")));
                }
                else
                {
                    _ldato.Parametros.Add("@DESDE", DBNull.Value);
                }
                if (_Hasta != string.Empty && _Hasta != null)
                {
                    _ldato.Parametros.Add("@HASTA", (DateTime.Parse(_Hasta).ToString("yyyy/MM/dd")));
                }
                else
                {
                    _ldato.Parametros.Add("@HASTA", DBNull.Value);
                }
                _ldato.Parametros.Add("@IFARMACIA", _iFarmacia);
                _ldato.Parametros.Add("@IPROVEEDOR", _iProveedor);
                _ldato.Parametros.Add("@TIPOMONEDA", tipoMoneda);

                // In this mapping VDESCRIPCION feeds descripcionProveedor, and the pharmacy name
                // comes from NOMBREFARMACIA.
                _ldato.Esquema = GetEsquemaReportsFacturasXProveedor();
                return await Task.FromResult(_ldato.EjecutarReader<ReporteFacturasXProveedor>(new ReporteFacturasXProveedor(), "USP_DSF_GETFACTURASXPROVEEDOR",
                    _ldato.Parametros, _ldato.Esquema, 30).Valor);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetFacturasXProveedor", ex.Message);
                throw new Exception("Error GetFacturasXProveedor.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        /// <summary>
        /// Handles the query type, dates and selection strings like the sales reports, but takes
        /// five arguments and adds no currency parameter. Its mapping lists both the N-prefixed
        /// price columns and the DOLAR columns.
        /// </summary>
        public async Task<List<ReporteInventario>> GetReporteInventarioCliente(string _TipoConsulta, string _Desde, string _Hasta, string FarmaciasSeleccionadas, string xmlCadena)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                //Configuración de paremetros
                if (_TipoConsulta != string.Empty && _TipoConsulta != null)
                {
                    _ldato.Parametros.Add("@TIPOCONSULTA", _TipoConsulta);
                }
                else
                {
                    _ldato.Parametros.Add("@TIPOCONSULTA", DBNull.Value);
                }
                if (_Desde != string.Empty && _Desde != null)
                {
                    _ldato.Parametros.Add("@DESDE", (DateTime.Parse(_Desde).ToString("yyyy/MM/dd")));
                }
                else
                {
                    _ldato.Parametros.Add("@DESDE", DBNull.Value);
                }
                if (_Hasta != string.Empty && _Hasta != null)
                {
                    _ldato.Parametros.Add("@HASTA", (DateTime.Parse(_Hasta).ToString("yyyy/MM/dd")));
                }
                else
                {
                    _ldato.Parametros.Add("@HASTA", DBNull.Value);
                }
                // Only the two XML strings follow the dates here; @TIPOMONEDA is not added for
                // this procedure.
                _ldato.Parametros.Add("@XMLCLIENTES", FarmaciasSeleccionadas);
                _ldato.Parametros.Add("@XMLCADENA", xmlCadena);

                _ldato.Esquema = GetEsquemaReportsInventarioCliente();
                return await Task.FromResult(_ldato.EjecutarReader<ReporteInventario>(new ReporteInventario(), "USP_DSF_GETINVENTARIOXCLIENTE",
                    _ldato.Parametros, _ldato.Esquema, 30).Valor);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetReporteInventarioCliente", ex.Message);
                throw new Exception("Error GetReporteInventarioCliente.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        /// <summary>
        /// Has no date, query-type or selection inputs. It sends the invoice string, pharmacy id
        /// and currency directly, without the null-to-DBNull handling the other methods apply, and
        /// maps rows to DetalleFactura.
        /// </summary>
        public async Task<List<DetalleFactura>> GetDetalleFactura(string factura, int _iFarmacia, string TipoMoneda)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                // A null or empty factura is passed on as received rather than replaced by
                // DBNull.Value.
                _ldato.Parametros.Add("@FACTURA", factura);
                _ldato.Parametros.Add("@IFARMACIA", _iFarmacia);
                _ldato.Parametros.Add("@TIPOMONEDA", TipoMoneda);

                _ldato.Esquema = GetEsquemaDetalleFactura();
                // Like most reports here, it passes 30 as the final argument.
                return await Task.FromResult(_ldato.EjecutarReader<DetalleFactura>(new DetalleFactura(), "USP_DSF_GETDETALLEFACTURA",
                    _ldato.Parametros, _ldato.Esquema, 30).Valor);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", "GetDetalleFactura", ex.Message);
                throw new Exception("Error GetDetalleFactura.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }
        /// <summary>
        /// Same six inputs as the sales reports; runs USP_DSF_GETRELACIONCOMPRAVENTA and maps rows
        /// to ReporteRelacionCompraVenta.
        /// </summary>
        public async Task<List<ReporteRelacionCompraVenta>> GetRelacionCompraVenta(string _TipoConsulta,
            string _Desde, string _Hasta, string FarmaciasSeleccionadas, string xmlCadena, string tipoMoneda)
        {
            SqlData _ldato = new SqlData(_connectionString, "Microsoft.Data.SqlClient");
            try
            {
                //Configuración de paremetros
                if (_TipoConsulta != string.Empty && _TipoConsulta != null)
                {
                    _ldato.Parametros.Add("@TIPOCONSULTA", _TipoConsulta);
                }
                else
                {
                    _ldato.Parametros.Add("@TIPOCONSULTA", DBNull.Value);
                }
                if (_Desde != string.Empty && _Desde != null)
                {
                    _ldato.Parametros.Add("@DESDE", (DateTime.Parse(_Desde).ToString("yyyy/MM/dd")));
                }
                else
                {
                    _ldato.Parametros.Add("@DESDE", DBNull.Value);
                }
                if (_Hasta != string.Empty && _Hasta != null)
                {
                    _ldato.Parametros.Add("@HASTA", (DateTime.Parse(_Hasta).ToString("yyyy/MM/dd")));
                }
                else
                {
                    _ldato.Parametros.Add("@HASTA", DBNull.Value);
                }
                _ldato.Parametros.Add("@XMLCLIENTES", FarmaciasSeleccionadas);
                _ldato.Parametros.Add("@XMLCADENA", xmlCadena);
                _ldato.Parametros.Add("@TIPOMONEDA", tipoMoneda);

                _ldato.Esquema = GetEsquemaRelacionCompraVenta();
                return await Task.FromResult(_ldato.EjecutarReader<ReporteRelacionCompraVenta>(new ReporteRelacionCompraVenta(), "USP_DSF_GETRELACIONCOMPRAVENTA",
                    _ldato.Parametros, _ldato.Esquema, 30).Valor);
            }
            catch (Exception ex)
            {
                // The log uses the name GetReporteRelacionCompraVenta while the thrown message
                // says GetRelacionCompraVenta, so searches for this report's warnings must use the
                // former.
                _logger.LogWarning("Method: {0}, Message: {1}", "GetReporteRelacionCompraVenta", ex.Message);
                throw new Exception("Error GetRelacionCompraVenta.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }


        #region 
        /// <summary>
        /// Builds a FARMACIASSELECCIONADAS element with one FARMACIA child per pharmacy, in list
        /// order, each holding an IFARMACIA element with the Id as text. For Ids 3 and 7, the
        /// result holds two FARMACIA elements whose IFARMACIA values are 3 and 7. An empty list
        /// gives an empty root, and a null list makes the query throw ArgumentNullException, which
        /// is rethrown.
        /// </summary>
        private XElement ConvertFarmaciasToXml(List<Pharmacy> Farmacias)
        {
            try
            {
                // The query is handed straight to the XElement constructor, which enumerates it at
                // once, so any exception from reading Farmacias happens inside this try.
                XElement xEmpList = new XElement("FARMACIASSELECCIONADAS",
                   from farmacia in Farmacias
                   select new XElement("FARMACIA",
                                 new XElement("IFARMACIA", farmacia.Id.ToString())
                           )
                   );
                return xEmpList;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region Esquemas
        /// <summary>
        /// Mapping for the accumulated sales report, passed to SqlData as Esquema. Each pair links
        /// a lowercase model-style name to an uppercase name from the procedure's result. Both
        /// porcentajeTickets and porcentajeTotalTickets point to PORCTOTALTICKETS, which a
        /// dictionary allows since only keys must be unique. A repeated key would throw
        /// ArgumentException whenever this initializer runs.
        /// </summary>
        private Dictionary<string, string> GetEsquemaReportsVentas()
        {
            return new Dictionary<string, string>()
            {
                { "ranking","RANKING" },
                { "iFarmacia","IFARMACIA" },
                { "descripcionFarmacia","VDESCRIPCION" },
                { "VentaSinIVA","PRECIO" },
                { "IVA","IVA" },
                { "VentaConIVA","PRECIOACUMULADO" },
                { "totalCosto","COSTOACUMULADO" },
                { "totalCantidad","CANTIDADACUMULADA" },
                { "promedio","PROMEDIO" },
                { "tickets","TICKETS" },
                { "porcentajeTickets","PORCTOTALTICKETS" },
                { "costoMedicinas","COSTOMEDICINAS" },
                { "costoMiscelaneos","COSTOMISCELANEOS" },
                { "costoBebidas","COSTOBEBIDAS" },
                { "ventaMedicinas","VENTAMEDICINAS" },
                { "ventaMiscelaneos","VENTAMISCELANEOS" },
                { "ventaBebidas","VENTABEBIDAS" },
                { "cantidadMedicinas","CANTIDADMEDICINAS" },
                { "cantidadMiscelaneos","CANTIDADMISCELANEOS" },
                { "cantidadBebidas","CANTIDADBEBIDAS" },
                { "porcentajeVentasMedicinas","PORCVENTASMED" },
                { "porcentajeVentasMiscelaneos","PORCVENTASMISC" },
                { "porcentajeVentasBebidas","PORCVENTASBEB" },
                { "porcentajeUnidadesVentasMedicinas","PORCUDSVENTASMED" },
                { "porcentajeUnidadesVentasMiscelaneos","PORCUDSVENTASMISC" },
                { "porcentajeUnidadesVentasBebidas","PORCUDSVENTASBEB" },
                { "porcentajeUnidades","PORCUNIDADES" },
                { "porcentajeVentas","PORCVENTAS" },
                { "margenBruto","MARGENBRUTO" },
                { "zelleRecibido","ZELLERECIBIDO" },
                { "dolaresEfectivo","DOLARESEFECTIVO" },
                { "ventaCredito","VENTACREDITO" },
                { "undsCredito","UNDSCREDITO" },
                { "notasCredito","NOTASCREDITO" },
                { "montoDevolucion","MONTODEV" },
                { "undsContado","UNDSCONTADO" },
                { "porcentajeTotalTickets","PORCTOTALTICKETS" },
                { "promedioUndsMedicinas","PROMEDIOUDSMED" },
                { "promedioUndsMiscelaneos","PROMEDIOUDSMISC" },
                { "promedioUndsBebidas","PROMEDIOUDSBEB" },
                { "promedioTickets","PROMEDIOTICKETS" },
                { "promedioTicketsMedicinas","PROMEDIOTICKETSMED" },
                { "promedioTicketsMiscelaneos","PROMEDIOTICKETSMISC" },
                { "promedioTicketsBebidas","PROMEDIOTICKETSBEB" },
                { "ticketsContado","TICKETSCONTADO" },
                { "ticketsCredito","TICKETSCREDITO" },
                { "margen","MARGEN" },
                { "vendedores","VENDEDORES" },
                { "ventaEmpleado","VENTAEMPLEADO" },
                { "unidadesTickets","UNIDADESTICKETS" },
                { "proyeccionVentas","PROYECCIONVENTAS" },
                { "proyeccionUnidades","PROYECCIONUNIDADES" },
                { "tasa","TASA" }
            };
        }
        /// <summary>
        /// Day-level sales mapping. It names its price fields Precio and totalPrecio, where the
        /// accumulated mapping uses VentaSinIVA and VentaConIVA for the same PRECIO and
        /// PRECIOACUMULADO columns.
        /// </summary>
        private Dictionary<string, string> GetEsquemaReportsVentasXDia()
        {
            return new Dictionary<string, string>()
            {
                { "fecha","DFECHA" },
                { "iFarmacia","IFARMACIA" },
                { "descripcionFarmacia","VDESCRIPCION" },
                { "Precio","PRECIO" },
                { "IVA","IVA" },
                { "totalPrecio","PRECIOACUMULADO" },
                { "totalCosto","COSTOACUMULADO" },
                { "totalCantidad","CANTIDADACUMULADA" },
                { "tickets","TICKETS" }
            };
        }
        /// <summary>
        /// Lines mapping: VTIPO is exposed as linea, and CANTIDAD and TOTAL become totalUnidades
        /// and totalBolivares.
        /// </summary>
        private Dictionary<string, string> GetEsquemaReportsVentasXLineasxClientes()
        {
            return new Dictionary<string, string>()
            {
                { "linea","VTIPO" },
                { "iFarmacia","IFARMACIA" },
                { "descripcionFarmacia","VDESCRIPCION" },
                { "totalUnidades","CANTIDAD" },
                { "totalBolivares","TOTAL" }
            };
        }
        /// <summary>
        /// Product mapping with no pharmacy columns; FECHA feeds fechaUltimaVenta and VULTFECHACOMP
        /// feeds fechaUltimaCompra.
        /// </summary>
        private Dictionary<string, string> GetEsquemaReportsProductoSinVentas()
        {
            return new Dictionary<string, string>()
            {
                { "codigoBarra","VCODBARRA" },
                { "descripcionProducto","VDESPROD" },
                { "precio","PRECIO" },
                { "existencia","EXISTENCIA" },
                { "totalBs","TOTALBS" },
                { "fechaUltimaVenta","FECHA" },
                { "fechaUltimaCompra","VULTFECHACOMP" }
            };
        }
        /// <summary>
        /// Purchase mapping whose accumulated columns carry a C prefix, plus PARTMONTOTAL,
        /// PARTUNIDADES and MONTOIVA.
        /// </summary>
        private Dictionary<string, string> GetEsquemaReportsComprasCliente()
        {
            return new Dictionary<string, string>()
            {
                { "ranking","RANKING" },
                { "iFarmacia","IFARMACIA" },
                { "descripcionFarmacia","VDESCRIPCION" },
                { "totalPrecio","CPRECIOACUMULADO" },
                { "totalCosto","CCOSTOACUMULADO" },
                { "totalCantidad","CCANTIDADACUMULADA" },
                { "promedio","CPROMEDIO" },
                { "partmontotal","PARTMONTOTAL" },
                { "partunidades","PARTUNIDADES" },
                { "montoIva","MONTOIVA" }
            };
        }
        /// <summary>
        /// Supplier purchase mapping. Here VDESCRIPCION holds the supplier description, the
        /// pharmacy name comes from NOMBREFARMACIA, and montoTotal reads a column spelled MONTOTAL.
        /// </summary>
        private Dictionary<string, string> GetEsquemaReportsComprasProveedorCliente()
        {
            return new Dictionary<string, string>()
            {
                { "ranking","RANKING" },
                { "iFarmacia","IFARMACIA" },
                { "iProveedor","IPROVEEDOR" },
                { "descripcionProveedor","VDESCRIPCION" },
                { "totalPrecio","PRECIOACUMULADO" },
                { "totalCosto","COSTOACUMULADO" },
                { "totalCantidad","CANTIDADACUMULADA" },
                { "promedio","PROMEDIO" },
                { "nombreFarmacia","NOMBREFARMACIA" },
                { "montoIva","MONTOIVA" },
                { "montoTotal","MONTOTAL" }
            };
        }
        /// <summary>
        /// Cantidad, Precio and Costo are capitalized keys, unlike the lowercase keys in
        /// GetEsquemaDetalleFactura, so any rename must keep each side exact.
        /// </summary>
        private Dictionary<string, string> GetEsquemaReportsFacturasXProveedor()
        {
            return new Dictionary<string, string>()
            {
                { "factura","VFACTURA" },
                { "fecha","DFECHA" },
                { "Cantidad","CANTIDAD" },
                { "Precio","PRECIO" },
                { "Costo","COSTO" },
                { "iFarmacia","IFARMACIA" },
                { "nombreFarmacia","NOMBREFARMACIA" },
                { "iProveedor","IPROVEEDOR" },
                { "descripcionProveedor","VDESCRIPCION" }
            };
        }
        /// <summary>
        /// Inventory mapping with eighteen entries covering stock and consigned stock, with prices
        /// and costs both in the N-prefixed columns and in the DOLAR columns.
        /// </summary>
        private Dictionary<string, string> GetEsquemaReportsInventarioCliente()
        {
            return new Dictionary<string, string>()
            {
                { "iFarmacia","IFARMACIA" },
                { "descripcionFarmacia","VDESCRIPCION" },
                { "descripcionProducto","VDESPROD" },
                { "codigoProducto","VCODNENA" },
                { "codigoBarras","VCODBARRA" },
                { "existencia","EXISTENCIA" },
                { "precio","NPRECIO" },
                { "precioVenta","NPRECIOVENTA" },
                { "costo","NCOSTO" },
                { "precioDolar","PRECIODOLAR" },
                { "costoDolar","COSTODOLAR" },
                { "existenciaConsignada","EXISTENCIACONSIGNADA" },
                { "precioConsignado","NPRECIOCONSIGNADO" },
                { "precioVentaConsignado","NPRECIOVENTACONSIGNADO" },
                { "costoConsignado","NCOSTOCONSIGNADO" },
                { "precioDolarConsignado","PRECIODOLARCONSIGNADO" },
                { "precioVentaDolarConsignado","PRECIOVENTADOLARCONSIGNADO" },
                { "costoDolarConsignado","COSTODOLARCONSIGNADO" }
            };
        }
        /// <summary>
        /// Invoice detail mapping whose uppercase names, such as NOMBREPROVEEDOR and CODBARRAS,
        /// differ from the other mappings for similar data, so it must follow
        /// USP_DSF_GETDETALLEFACTURA's result on its own.
        /// </summary>
        private Dictionary<string, string> GetEsquemaDetalleFactura()
        {
            return new Dictionary<string, string>()
            {
                {"idn","IDN"  },
                {"factura","FACTURA"  },
                {"iProducto", "IPRODUCTO" },
                {"iFarmacia", "IFARMACIA" },
                {"nombreFarmacia", "NOMBREFARMACIA" },
                {"iProveedor", "IPROVEEDOR" },
                {"descripcionProveedor", "NOMBREPROVEEDOR" },
                {"fecha", "FECHA" },
                {"codigoBarras", "CODBARRAS" },
                {"descripcionProducto", "DESCRIPCIONPRODUCTO" },
                {"cantidad", "CANTIDAD" },
                {"costo", "COSTO" },
                {"precio", "PRECIO" },
                {"total", "TOTAL" }
            };
        }
        /// <summary>
        /// Purchase-to-sale mapping of fifteen entries: units and amounts each way, two ratios,
        /// initial, final and theoretical inventory with their difference, and the entry and exit
        /// adjustments under ajustesEntradas and ajusteSalidas.
        /// </summary>
        private Dictionary<string, string> GetEsquemaRelacionCompraVenta()
        {
            return new Dictionary<string, string>()
            {
                { "ranking","RANKING" },
                { "iFarmacia","IFARMACIA" },
                { "nombreFarmacia","VDESCRIPCION" },
                { "unidadesVendidas","UNIDADESVENDIDAS" },
                { "ventas","VENTAS" },
                { "unidadesCompradas","UNIDADESCOMPRADAS" },
                { "compras","COMPRAS" },
                { "relacionUDSCV","RELACIONUDSCV" },
                { "relacionCV","RELACIONCV" },
                { "inventarioInicial","INVENTARIOINICIAL" },
                { "inventarioFinal","INVENTARIOFINAL" },
                { "inventarioTeorico","INVENTARIOTEORICO" },
                { "diferencia","DIFERENCIA" },
                { "ajustesEntradas","AJUSTESENTRADAS" },
                { "ajusteSalidas","AJUSTESALIDAS" }
            };
        }
        #endregion
        /// <summary>
        /// The guarded block is empty and the class holds no disposable fields. The flag is set
        /// whether or not it was already true, so repeated calls change nothing.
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
            // No cambiar este código. Coloque el código de limpieza en el método "Dispose(bool disposing)".
            Dispose(disposing: true);
            // Tells the runtime not to run a finalizer for this instance; the class declares none
            // of its own.
            GC.SuppressFinalize(this);
        }
    }
}
