/*
 * Header of a delivery order with pharmacy, client, status, totals and the users who created and
 * changed it. All four dates default to the local construction time, so an unfilled order carries
 * the moment it was built. IUsuario and IUsuarioMod are nullable, so a header can exist without
 * either user id.
 */
using System;

namespace Obvaria.Core.FrameWork.Models
{
    public class DeliveryOrderCab
    {
        public long IOrdenDelivery { get; set; }
        public long IFarmacia { get; set; }
        public string VFarmaciaDesc { get; set; }
        public long ICliente { get; set; }
        public string VReferencia { get; set; }
        public string VDescripcion { get; set; }
        public string VTelefono { get; set; }
        public string VDireccion { get; set; }
        public string VAdjunto { get; set; } = string.Empty;
        public string VDetalle { get; set; } = string.Empty;
        public DateTime DFecha { get; set; } = DateTime.Now;
        public DateTime DFechaEstimada { get; set; } = DateTime.Now;
        public decimal NTasa { get; set; }
        public decimal NMontoTotal { get; set; }
        public long IEstatus { get; set; }
        public string VEstatusDesc { get; set; }
        public bool BFinalizado { get; set; }
        public bool BAnulado { get; set; }
        public int? IUsuario { get; set; }
        public string VUsuario { get; set; }
        public DateTime DActReg { get; set; } = DateTime.Now;
        public DateTime DUltSin { get; set; } = DateTime.Now;
        public int? IUsuarioMod { get; set; }
        public string VUsuarioMod { get; set; }
    }
}
