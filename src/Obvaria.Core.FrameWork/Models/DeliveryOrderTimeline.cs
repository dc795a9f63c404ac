/*
 * Two plain data classes with no methods: DeliveryOrderTimelinePharmacy holds string fields and
 * three int counters, and DeliveryOrderTimeline holds one row of ids, text, decimal amounts and
 * timestamps.
 */
using System;

namespace Obvaria.Core.FrameWork.Models
{
    public class DeliveryOrderTimelinePharmacy
    {

		public int IFarmacia { get; set; }
		public string VFarmacia { get; set; }
		public string VCorreo { get; set; }
		public string VTelefono { get; set; }

		public int IOrdenesCumplidas { get; set; }
		public int IOrdenesFallas { get; set; }
		public int ITotalOrdenes { get; set; }
	}

	public class DeliveryOrderTimeline
	{
		/// <summary>
		/// IFarmacia here is a long, while the property of the same name on
		/// DeliveryOrderTimelinePharmacy is an int.
		/// </summary>
		public long IFarmacia { get; set; }
		public long IOrdenDelivery { get; set; }
		public int ICumple { get; set; }
		public long ICliente { get; set; }
		public string VReferencia { get; set; }
		public string VCliente { get; set; }
		public string VTelefono { get; set; }
		public string VDireccion { get; set; }
		public decimal NTasa { get; set; }
		public decimal NMontoTotal { get; set; }
		public long IEstatus { get; set; }
		public string VEstatus { get; set; }
		/// <summary>
		/// Starts as an empty string rather than null, so reading it unassigned yields "".
		/// </summary>
		public string VDetalle { get; set; } = string.Empty;
		/// <summary>
		/// Each of the three DateTime defaults reads local DateTime.Now separately at construction,
		/// so they can differ by a few ticks.
		/// </summary>
		public DateTime DFecha { get; set; } = DateTime.Now;
		public DateTime DActReg { get; set; } = DateTime.Now;
		public DateTime DUltSin { get; set; } = DateTime.Now;

	}
}
