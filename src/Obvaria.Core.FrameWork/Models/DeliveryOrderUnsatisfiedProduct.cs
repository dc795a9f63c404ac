/*
 * Plain data class; IFarmacia and IProducto are int? and can hold null, unlike the plain int
 * properties.
 */
using System;
namespace Obvaria.Core.FrameWork.Models
{
    public class DeliveryOrderUnsatisfiedProduct
    {
        public int IDemanda { get; set; }
        public int? IFarmacia { get; set; }
        public string VFarmacia { get; set; }
        public int? IProducto { get; set; }
        public string VProducto { get; set; }
        public bool BExiste { get; set; }
        public int ICantidadSolicitado { get; set; }
        /// <summary>
        /// Both timestamps read local DateTime.Now separately when the object is built.
        /// </summary>
        public DateTime DActReg { get; set; } = DateTime.Now;
        public DateTime DUltSin { get; set; } = DateTime.Now;
    }
}
