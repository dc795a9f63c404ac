/*
 * Daily row for one iFarmacia on a DateTime fecha, with decimal Precio, IVA, totalPrecio,
 * totalCosto and totalCantidad and integer tickets.
 */
using System;

namespace Obvaria.Core.FrameWork.Models
{
    public class ReporteVentasDiariasXClientes
    {
        public DateTime fecha { get; set; }
        public int iFarmacia { get; set; }
        public string descripcionFarmacia { get; set; }
        public decimal Precio { get; set; }
        public decimal IVA { get; set; }
        public decimal totalPrecio { get; set; }
        public decimal totalCosto { get; set; }
        public decimal totalCantidad { get; set; }
        public int tickets { get; set; }
    }
}
