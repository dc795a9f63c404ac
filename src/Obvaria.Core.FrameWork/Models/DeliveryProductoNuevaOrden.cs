/*
 * Product row used to build a new order. Each money amount appears twice, once plain and once with
 * a USD suffix. Both values of a pair are stored, not derived from each other here.
 */
namespace Obvaria.Core.FrameWork.Models
{
    public class DeliveryProductoNuevaOrden
    {
        public string CodigoBarra { get; set; } = string.Empty;
        public int IProducto { get; set; }
        public int Existencia { get; set; }
        public string DescripcionProducto { get; set; } = string.Empty;
        public decimal Precio { get; set; }
        public decimal PrecioUSD { get; set; }
        public int CantidadProducto { get; set; }
        public decimal Alicuota { get; set; }
        public decimal AlicuotaUSD { get; set; }
        public decimal Monto { get; set; }
        public decimal MontoUSD { get; set; }
        public decimal MontoTotal { get; set; }
        public decimal MontoTotalUSD { get; set; }
    }
}
