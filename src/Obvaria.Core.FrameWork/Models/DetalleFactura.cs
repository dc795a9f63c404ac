/*
 * Flat invoice-line record that keeps the iProducto, iFarmacia and iProveedor ids beside their
 * names. Money and cantidad are decimal. fecha is a non-nullable DateTime, so a NULL column left
 * unset by EjecutarReader stays DateTime.MinValue.
 */
using System;

namespace Obvaria.Core.FrameWork.Models
{
    public class DetalleFactura
    {
        public int idn { get; set; }
        public string factura { get; set; }
        public long iProducto { get; set; }
        public int iFarmacia { get; set; }
        public string nombreFarmacia { get; set; }
        public int iProveedor { get; set; }
        public string descripcionProveedor { get; set; }
        public DateTime fecha { get; set; }
        public string codigoBarras { get; set; }
        public string descripcionProducto { get; set; }
        public decimal cantidad { get; set; }
        public decimal costo { get; set; }
        public decimal precio { get; set; }
        public decimal total { get; set; }
    }
}
