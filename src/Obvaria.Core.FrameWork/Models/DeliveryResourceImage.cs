/*
 * Plain data class; IMensaje is an int like DeliveryResourceMessage.IMensaje, and both timestamps
 * default to construction-time DateTime.Now.
 */
using System;

namespace Obvaria.Core.FrameWork.Models
{
    public class DeliveryResourceImage
    {
		public int IImagen { get; set; }
		public int IMensaje { get; set; }
		public string VDescripcion  { get; set; }
		public string VImagen { get; set; }
		public DateTime DActReg { get; set; } = DateTime.Now;
		public DateTime DUltSin { get; set; } = DateTime.Now;
	}
}
