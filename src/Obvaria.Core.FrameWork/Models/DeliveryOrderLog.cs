/*
 * Snapshot of a delivery order header. No member has an initializer, so strings start null,
 * numbers 0 and dates DateTime.MinValue. IUsuario and IUsuarioMod are plain ints here, so a
 * missing user reads as 0 rather than null.
 */
using System;

namespace Obvaria.Core.FrameWork.Models
{
    public class DeliveryOrderLog
    {
        public long ILogOrdenDeliveryCab { get; set; }
        public long IOrdenDeliveryCab { get; set; }
        public int IFarmacia { get; set; }
        public long ICliente { get; set; }
        public int IUsuario { get; set; }
        public string VUsuario { get; set; }
        public int IUsuarioMod { get; set; }
        public string VUsuarioMod { get; set; }
        public string VAdjunto { get; set; }
        public string VDetalle { get; set; }
        public DateTime DFecha { get; set; }
        public decimal NTasa { get; set; }
        public decimal NMontoTotal { get; set; }
        public long IEstatus { get; set; }
        public string VEstatus { get; set; }
        public DateTime DUltSin { get; set; }
        public bool BTiempoCumplido { get; set; }
    }
}
