/*
 * Product row with long IProductoCloud and Cadena, CodBarra, Descripcion, decimal Precio and
 * Costo, and FechaSincronizacion as a DateTime.
 */
using System;

namespace Obvaria.Core.FrameWork.Models
{
    public class ProductoCloud
    {
        public long IProductoCloud { get; set; }
        public long Cadena { get; set; }
        public string CodBarra { get; set; }
        public string Descripcion { get; set; }
        public decimal Precio { get; set; }
        public decimal Costo { get; set; }
        public DateTime FechaSincronizacion { get; set; }
    }
}
