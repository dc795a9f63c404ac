/*
 * Plain data holder with four settable properties: two long values, one string and one DateTime.
 */
using System;
namespace Obvaria.Core.FrameWork.Models
{
    public class DeliveryOrderAttachment
    {
		public long IOrdenDeliveryAdjunto { get; set; }
		public long IOrdenDelivery { get; set; }
		public string VAdjunto { get; set; }
		public DateTime DUltSin { get; set; }
	}
}
