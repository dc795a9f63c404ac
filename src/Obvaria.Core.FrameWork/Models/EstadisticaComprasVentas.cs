/*
 * Totals in three matching groups, for purchase, sale and inventory. Each group has a decimal
 * amount, a long count and a decimal TotalTasa, plus one decimal Rentabilidad; every field
 * defaults to zero.
 */
namespace Obvaria.Core.FrameWork.Models
{
    public class EstadisticaComprasVentas
    {
        public decimal TotalCostoCompra { get; set; }
        public long CantidadTotalCompra { get; set; }
        public decimal TotalTasaCompra { get; set; }
        public decimal TotalPrecioVenta { get; set; }
        public long CantidadTotalVenta { get; set; }
        public decimal TotalTasaVenta { get; set; }
        public decimal TotalPrecioInventario { get; set; }
        public long CantidadTotalInventario { get; set; }
        public decimal TotalTasaInventario { get; set; }
        public decimal Rentabilidad { get; set; }
    }
}
