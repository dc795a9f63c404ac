/*
 * Plain data class with settable properties and no initializers, so until set its DateTime values
 * start at DateTime.MinValue, its strings at null and its ints at zero.
 */
using System;
namespace Obvaria.Core.FrameWork.Models
{
    public class DeliveryOrderTrackingEstatus
    {
		public long IOrdenDelivery { get; set; }
		public DateTime DFecha { get; set; }
		public DateTime DFechaEstimada { get; set; }
		public int IEstatus { get; set; }
		public string VEstatus { get; set; }
		public int IEstatusAnt { get; set; }
		public int ITiempoOpt { get; set; }
		public int ITIempoAcum { get; set; }
		public string VMensajeExito { get; set; }
		public string VIcono { get; set; }

	}
}
