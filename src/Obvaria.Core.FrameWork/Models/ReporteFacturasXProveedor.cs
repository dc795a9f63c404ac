/*
 * Invoice-level row: factura text, a DateTime fecha, decimal Cantidad, Precio and Costo, and both
 * pharmacy and provider as an int id with a name.
 */
using System;

namespace Obvaria.Core.FrameWork.Models
{
    public class ReporteFacturasXProveedor
    {
        public string factura { get; set; }
        public DateTime fecha { get; set; }
        public decimal Cantidad { get; set; }
        public decimal Precio { get; set; }
        public decimal Costo { get; set; }
        public int iFarmacia { get; set; }
        public string nombreFarmacia { get; set; }
        public int iProveedor { get; set; }
        public string descripcionProveedor { get; set; }
    }
}
