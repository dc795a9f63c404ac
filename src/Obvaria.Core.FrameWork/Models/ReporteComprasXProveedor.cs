/*
 * Ranked report row for one iProveedor at one iFarmacia, with nombreFarmacia as text and decimal
 * totals, promedio, montoIva and montoTotal.
 */
namespace Obvaria.Core.FrameWork.Models
{
    public class ReporteComprasXProveedor
    {
        public int ranking { get; set; }
        public int iFarmacia { get; set; }
        public int iProveedor { get; set; }
        public string descripcionProveedor { get; set; }
        public decimal totalPrecio { get; set; }
        public decimal totalCosto { get; set; }
        public decimal totalCantidad { get; set; }
        public decimal promedio { get; set; }
        public string nombreFarmacia { get; set; }
        public decimal montoIva { get; set; }
        public decimal montoTotal { get; set; }
    }
}
