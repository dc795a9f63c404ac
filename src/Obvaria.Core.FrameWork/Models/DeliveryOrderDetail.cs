/*
 * One line of a delivery order, tied to its header by IOrdenDelivery.
 */
using System;

namespace Obvaria.Core.FrameWork.Models
{
    public class DeliveryOrderDetail
    {
        public long IOrdenDeliveryDet { get; set; }
        public long IOrdenDelivery { get; set; }
        public long IProducto { get; set; }
        public string VDescripcion { get; set; }
        public decimal NPrecio { get; set; }
        public decimal NAlicuota { get; set; }
        public decimal NAlicuotaTotal { get; set; }
        public decimal NDescuentoFicha { get; set; }
        public decimal NMonto { get; set; }
        public decimal NMontoTotal { get; set; }
        /// <summary>
        /// These three count fields start at 1, so a new line counts as one unit in each unless
        /// set.
        /// </summary>
        public long IDisponibilidad { get; set; } = 1;
        public long ICantidadSolicitada { get; set; } = 1;
        public long ICantidad { get; set; } = 1;
        public DateTime DActReg { get; set; } = DateTime.Now;
        /// <summary>
        /// Nullable, unlike DActReg, so a line can carry no DUltSin value at all.
        /// </summary>
        public DateTime? DUltSin { get; set; }
    }
}
