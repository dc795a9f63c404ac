/*
 * Delivery client record plus a list-row variant. A new DeliveryClient starts with several codes
 * and counters at 1, currency code "VES", active, and stamped with the local time. It also gets
 * its own empty AliadoComercial, so it can be saved without setting those fields.
 */
using System;

namespace Obvaria.Core.FrameWork.Models
{
    public class DeliveryClient
    {
        public int ICliente { get; set; }
        public string VReferencia { get; set; }
        public string VDescripcion { get; set; }
        public string VDireccion { get; set; } = string.Empty;
        public string VCiudad { get; set; } = string.Empty;
        public string VTelefono { get; set; } = string.Empty;
        public byte TContribuyente { get; set; } = 1;
        public decimal NSaldo { get; set; }
        public int IDiasCredito { get; set; } = 1;
        public int IGrupo { get; set; } = 1;
        public int ILocalidad { get; set; }
        public decimal NLimiteCredito { get; set; }
        public int IClienteTipo { get; set; } = 1;
        public int IClienteAFacturar { get; set; } = 1;
        public int IPuntos { get; set; }
        /// <summary>
        /// Nullable, so a client with no purchase yet can be told apart from one with a real date.
        /// </summary>
        public DateTime? DUltCompra { get; set; }
        public bool? BSincronizado { get; set; }
        public string VTipoMoneda { get; set; } = "VES";
        public AliadoComercial AliadoComercial { get; set; } = new AliadoComercial();
        public bool BActivo { get; set; } = true;
        public DateTime DActReg { get; set; } = DateTime.Now;
        public DateTime DUltSin { get; set; } = DateTime.Now;
    }

    /// <summary>
    /// Adds a type description and ITotal to each client row; ITotal is only carried here, not
    /// computed.
    /// </summary>
    public class DeliveryClientListItem : DeliveryClient
    {
        public string VClienteTipo { get; set; } = string.Empty;
        public int ITotal { get; set; }
    }
}
