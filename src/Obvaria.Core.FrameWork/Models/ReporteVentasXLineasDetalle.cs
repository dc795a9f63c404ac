/*
 * Detail entry: detalleLinea, integer detalleUnidades, decimal detalleBolivares and
 * nombreFarmacia.
 */
namespace Obvaria.Core.FrameWork.Models
{
    public class ReporteVentasXLineasDetalle
    {
        public string detalleLinea { get; set; }
        public int detalleUnidades { get; set; }
        public decimal detalleBolivares { get; set; }
        public string nombreFarmacia { get; set; }
    }
}
