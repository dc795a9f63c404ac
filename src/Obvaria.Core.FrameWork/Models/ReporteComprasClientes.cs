/*
 * Ranked report row per iFarmacia. The totals for precio, costo and cantidad are decimal, as are
 * promedio, partmontotal, partunidades and montoIva.
 */
namespace Obvaria.Core.FrameWork.Models
{
    public class ReporteComprasClientes
    {
        public int ranking { get; set; }
        public int iFarmacia { get; set; }
        public string descripcionFarmacia { get; set; }
        public decimal totalPrecio { get; set; }
        public decimal totalCosto { get; set; }
        public decimal totalCantidad { get; set; }
        public decimal promedio { get; set; }
        public decimal partmontotal { get; set; }
        public decimal partunidades { get; set; }
        public decimal montoIva { get; set; }
    }
}
