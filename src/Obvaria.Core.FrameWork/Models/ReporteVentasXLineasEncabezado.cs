/*
 * Header entry: the strings encabezadoFarmaciaUds and encabezadoFarmaciaBs, nombreFarmacia,
 * integer encabezadoUds and decimal encabezadototal.
 */
namespace Obvaria.Core.FrameWork.Models
{
    public class ReporteVentasXLineasEncabezado
    {
        public string encabezadoFarmaciaUds { get; set; }
        public string encabezadoFarmaciaBs { get; set; }
        public string nombreFarmacia { get; set; }
        public int encabezadoUds { get; set; }
        public decimal encabezadototal { get; set; }
    }
}
