/*
 * Inventory row per product and pharmacy with two parallel sets of decimal measures. The
 * unsuffixed set has existencia, precio, precioVenta, costo, precioDolar and costoDolar. The
 * Consignado set repeats these and alone adds precioVentaDolarConsignado.
 */
namespace Obvaria.Core.FrameWork.Models
{
    public class ReporteInventario
    {
        public int iFarmacia { get; set; }
        public string descripcionFarmacia { get; set; }
        public string descripcionProducto { get; set; }
        public string codigoProducto { get; set; }
        public string codigoBarras { get; set; }
        public decimal existencia { get; set; }
        public decimal precio { get; set; }
        public decimal precioVenta { get; set; }
        public decimal costo { get; set; }
        public decimal precioDolar { get; set; }
        public decimal costoDolar { get; set; }
        public decimal existenciaConsignada { get; set; }
        public decimal precioConsignado { get; set; }
        public decimal precioVentaConsignado { get; set; }
        public decimal costoConsignado { get; set; }
        public decimal precioDolarConsignado { get; set; }
        public decimal precioVentaDolarConsignado { get; set; }
        public decimal costoDolarConsignado { get; set; }
    }
}
