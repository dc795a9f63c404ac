/*
 * Stock row in which each id (IFarmacia, IProducto, IPrincipioActivo) sits beside its V-prefixed
 * text. It also has integer ICantidad, decimal NTasa, NPrecio and NPrecioUsd, and a DFechaSinc
 * DateTime.
 */
using System;

namespace Obvaria.Core.FrameWork.Models
{
    public class ProductPharmacyDto
    {
        public int IFarmacia { get; set; }
        public string VFarmacia { get; set; }
        public long IProducto { get; set; }
        public string VProducto { get; set; }
        public long IPrincipioActivo { get; set; }
        public string VPrincipioActivo { get; set; }
        public int ICantidad { get; set; }
        public decimal NTasa { get; set; }
        public decimal NPrecio { get; set; }
        public decimal NPrecioUsd { get; set; }
        public DateTime DFechaSinc { get; set; }
    }
}
