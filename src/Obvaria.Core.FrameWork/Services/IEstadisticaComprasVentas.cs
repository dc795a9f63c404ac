/*
 * Declares purchase and sales statistics: a KPI summary and chart series as Grafico lists over a
 * date range given as strings. Most methods come in pairs, one for a single pharmacy id and one
 * for a Pharmacy array.
 */
using Obvaria.Core.FrameWork.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Obvaria.Core.FrameWork.Services
{
    public interface IEstadisticaComprasVentas
    {
        Task<EstadisticaComprasVentas> ConsultarKpiFarmacia(long IdFarmacia, string FechaDesde, string FechaHasta);

        Task<EstadisticaComprasVentas> ConsultarKpiAdmin(Pharmacy[] Farmacias, string FechaDesde, string FechaHasta);

        Task<List<Grafico>> GraficoCompras(long IdFarmacia, string FechaDesde, string FechaHasta);

        Task<List<Grafico>> GraficoComprasFarmacias(Pharmacy[] Farmacias, string FechaDesde, string FechaHasta);

        Task<List<Grafico>> GraficoVentas(long IdFarmacia, string FechaDesde, string FechaHasta);

        Task<List<Grafico>> GraficoVentasFarmacias(Pharmacy[] Farmacias, string FechaDesde, string FechaHasta);

        /// <summary>
        /// The only method taking a state id in addition to the pharmacy id.
        /// </summary>
        Task<List<Grafico>> TopProductosPorRegion(long IdFarmacia, long IdEstado, string FechaDesde, string FechaHasta);

        /// <summary>
        /// Has no single-pharmacy counterpart and takes only the Pharmacy array.
        /// </summary>
        Task<List<Grafico>> TopFabricantes(Pharmacy[] Farmacias, string FechaDesde, string FechaHasta);
    }
}
