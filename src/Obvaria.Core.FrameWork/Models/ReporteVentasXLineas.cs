/*
 * Row per linea and pharmacy with integer totalUnidades and decimal totalBolivares.
 */
namespace Obvaria.Core.FrameWork.Models
{
    public class ReporteVentasXLineas
    {
        public string linea { get; set; }
        public int iFarmacia { get; set; }
        public string descripcionFarmacia { get; set; }
        public int totalUnidades { get; set; }
        public decimal totalBolivares { get; set; }
    }
}
