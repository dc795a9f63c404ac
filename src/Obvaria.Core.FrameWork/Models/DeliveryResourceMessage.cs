/*
 * Plain data class; ICategoria is an int like DeliveryResourceCategory.ICategoria, and both
 * timestamps default to DateTime.Now.
 */
using System;

namespace Obvaria.Core.FrameWork.Models
{
    public class DeliveryResourceMessage
    {
		public int IMensaje { get; set; }
		public int ICategoria { get; set; }
		public string VDescripcion { get; set; }
		public DateTime DActReg { get; set; } = DateTime.Now;
		public DateTime DUltSin { get; set; } = DateTime.Now;
	}
}
