/*
 * Four flat shapes for dashboard output: recent orders, top products, recent pharmacies and a
 * summary of counts.
 */
namespace Obvaria.Core.FrameWork.Models
{
    public class RecentOrderDto
    {
        public long IOrdenDelivery { get; set; }
        public string VFarmaciaDesc { get; set; }
        public string VCliente { get; set; }
        public string VEstatusDesc { get; set; }
        public decimal NMontoTotal { get; set; }
        /// <summary>
        /// Held as a string, so any date formatting happens before this object is filled.
        /// </summary>
        public string DFecha { get; set; }
    }

    public class TopProductDto
    {
        public string VDescripcion { get; set; }
        public int ICantidadVendida { get; set; }
    }

    public class RecentPharmacyDto
    {
        public string VNombre { get; set; }
        public string VEstado { get; set; }
        /// <summary>
        /// Also text rather than DateTime, so no date arithmetic is possible on it without parsing.
        /// </summary>
        public string DUltimaAct { get; set; }
    }

    public class DashboardWidgetDto
    {
        public int OrdenesHoy { get; set; }
        public int FarmaciasActivas { get; set; }
        /// <summary>
        /// The only default among these classes: empty when no top product is set.
        /// </summary>
        public string TopProducto { get; set; } = string.Empty;
    }
}
