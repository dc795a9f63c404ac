/*
 * Loads the admin dashboard data: summary widgets, recent orders, top products and recent
 * pharmacies. Each method calls its own stored procedure without filling Parametros, so the
 * procedure alone decides which rows come back. The pattern is the same throughout: a new SqlData
 * per call, an inline Esquema pairing DTO member names with result columns, EjecutarReader, and
 * Dispose in finally. Errors are logged and rethrown as a plain Exception with fixed text.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Obvaria.Core.DataProvider.Data;
using Obvaria.Core.FrameWork.Models;
using Obvaria.Core.FrameWork.Services;

namespace Obvaria.Core.FrameWork.Repositories
{
    public class DashboardRepository : IDashboard
    {
        private readonly ILogger _logger;
        /// <summary>
        /// Readonly and set once in the constructor; it is the only state the methods share.
        /// </summary>
        private readonly string _connectionString;

        public DashboardRepository(IConfiguration configuration, ILogger<DashboardRepository> logger)
        {
            _logger = logger;
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        public async Task<DashboardWidgetDto> GetWidgetsAdmin()
        {
            SqlData _ldato = new(_connectionString, "Microsoft.Data.SqlClient");

            try
            {
                // The keys differ from the column names here (OrdenesHoy reads ICANTDELIVERY), so
                // renaming a DTO member means changing its key to match.
                _ldato.Esquema = new Dictionary<string, string>
                {
                    { "OrdenesHoy",         "ICANTDELIVERY" },
                    { "TopProducto",        "VPRODUCTOTOP" },
                    { "FarmaciasActivas",   "ICANTFARMACIAS" }
                };

                // With no row, callers get an empty DashboardWidgetDto instead of null, so the
                // widget fields never need a null check on the object itself.
                return await Task.FromResult(
                    _ldato.EjecutarReader(
                        new DashboardWidgetDto(), "USP_DSF_GET_WIDGETS_ADMIN",
                        _ldato.Parametros, _ldato.Esquema, 30
                    ).Valor.Find(x => true) ?? new DashboardWidgetDto());
            }
            catch (Exception ex)
            {
                // Logged under the literal "GetWidgetsAdminAsync", not nameof, so search the logs
                // for that string.
                _logger.LogWarning("Method: {0}, Message: {1}", "GetWidgetsAdminAsync", ex.Message);
                throw new Exception("Error al cargar widgets del dashboard.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        public async Task<List<RecentOrderDto>> GetRecentOrders()
        {
            SqlData _ldato = new(_connectionString, "Microsoft.Data.SqlClient");

            try
            {
                // Keys match the column names but differ in case; each key must still be written
                // as it appears here.
                _ldato.Esquema = new Dictionary<string, string>
                {
                    { "IOrdenDelivery",  "IORDENDELIVERY" },
                    { "VFarmaciaDesc",   "VFARMACIADESC" },
                    { "VCliente",        "VCLIENTE" },
                    { "VEstatusDesc",    "VESTATUSDESC" },
                    { "NMontoTotal",     "NMONTOTOTAL" },
                    { "DFecha",          "DFECHA" }
                };

                // Valor is returned as is, so a result with no rows gives an empty list rather
                // than null.
                return await Task.FromResult(
                    _ldato.EjecutarReader(new RecentOrderDto(),
                        "USP_DSF_GET_RECENT_ORDERS", _ldato.Parametros,
                        _ldato.Esquema, 30).Valor);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(GetRecentOrders), ex.Message);
                throw new Exception("Error al cargar órdenes recientes.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        public async Task<List<TopProductDto>> GetTop5Products()
        {
            SqlData _ldato = new(_connectionString, "Microsoft.Data.SqlClient");

            try
            {
                // Nothing passed here limits the count to five; the procedure alone decides how
                // many rows come back.
                _ldato.Esquema = new Dictionary<string, string>
                {
                    { "VDescripcion",      "VDESCRIPCION" },
                    { "ICantidadVendida",  "ICANTIDADVENDIDA" }
                };

                return await Task.FromResult(
                    _ldato.EjecutarReader(new TopProductDto(),
                        "USP_DSF_GET_TOP5_PRODUCTS", _ldato.Parametros,
                        _ldato.Esquema, 30).Valor);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(GetTop5Products), ex.Message);
                throw new Exception("Error al cargar top productos.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }

        public async Task<List<RecentPharmacyDto>> GetRecentPharmacies()
        {
            SqlData _ldato = new(_connectionString, "Microsoft.Data.SqlClient");

            try
            {
                // DUltimaAct maps the last-update column; ordering and row count come from the
                // procedure.
                _ldato.Esquema = new Dictionary<string, string>
                {
                    { "VNombre",    "VNOMBRE" },
                    { "VEstado",    "VESTADO" },
                    { "DUltimaAct", "DULTIMAACT" }
                };

                return await Task.FromResult(
                    _ldato.EjecutarReader(new RecentPharmacyDto(),
                        "USP_DSF_GET_RECENT_PHARMACIES", _ldato.Parametros,
                        _ldato.Esquema, 30).Valor);
            }
            catch (Exception ex)
            {
                // As with the other methods, only ex.Message reaches the log and the caller
                // receives fixed text.
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(GetRecentPharmacies), ex.Message);
                throw new Exception("Error al cargar farmacias recientes.");
            }
            finally
            {
                _ldato.Dispose();
            }
        }
    }
}
