/*
 * Plain data holder for one AliadoComercial record. Every string starts empty rather than null and
 * BActivo starts true. Both dates take the local clock time when the object is built, so a new
 * instance looks active and freshly stamped.
 */
using System;

namespace Obvaria.Core.FrameWork.Models
{
    public class AliadoComercial
    {
        public int IAliado { get; set; }
        public bool BSincronizado { get; set; }
        public bool BCodigo { get; set; }
        public string VReferencia { get; set; } = string.Empty;
        public string VDescripcion { get; set; } = string.Empty;
        public string VCorreo { get; set; } = string.Empty;
        public string VTelefono { get; set; } = string.Empty;
        public string VDireccion { get; set; } = string.Empty;
        public DateTime DActReg { get; set; } = DateTime.Now;
        public DateTime DUltSin { get; set; } = DateTime.Now;
        public bool BActivo { get; set; } = true;
        public string VCodigo { get; set; } = string.Empty;
    }
}
