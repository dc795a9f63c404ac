/*
 * Plain data class with settable properties and no initializers or logic, so until assigned its
 * DateTime starts at DateTime.MinValue, its strings at null, its bools at false and its numbers at
 * zero.
 */
using System;

namespace Obvaria.Core.FrameWork.Models
{
    public class DeliveryOrderStatus
    {

		public long IOrdenEstatus { get; set; }
		public string VDescripcion { get; set; }
		public DateTime DActReg { get; set; }
		public bool BPrincipal { get; set; }
		public int IEstatusAnt { get; set; }
		public string VEstatusAnt { get; set; }
		public int ITiempoOpt { get; set; }
		public int IOrden { get; set; }
		public string VMensajeExito { get; set; }
		public string VIcono { get; set; }
		public bool BFinalizado { get; set; }

	}
}
