/*
 * Plain data class whose two timestamps default to local DateTime.Now, each read separately at
 * construction.
 */
using System;

namespace Obvaria.Core.FrameWork.Models
{
    public class DeliveryResourceCategory
    {
		public int ICategoria { get; set; }
		public string VDescripcion { get; set; }
		public DateTime DActReg { get; set; } = DateTime.Now;
		public DateTime DUltSin { get; set; } = DateTime.Now;
	}
}
