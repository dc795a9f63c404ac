/*
 * Row by codigoBarra with decimal precio, existencia and totalBs. fechaUltimaVenta is a DateTime,
 * while fechaUltimaCompra is kept as a string, so the two dates arrive in different forms.
 */
using System;

namespace Obvaria.Core.FrameWork.Models
{
    public class ReporteProductoSinVentas
    {
        public string codigoBarra { get; set; }
        public string descripcionProducto { get; set; }
        public decimal precio { get; set; }
        public decimal existencia { get; set; }
        public decimal totalBs { get; set; }
        public DateTime fechaUltimaVenta { get; set; }
        public string fechaUltimaCompra { get; set; }
    }
}
