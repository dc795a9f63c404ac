/*
 * Ranked sales row per iFarmacia. It holds VentaSinIVA, IVA and VentaConIVA, with costs, units and
 * tickets. Many measures are split across the Medicinas, Miscelaneos and Bebidas groups, and
 * further fields cover payment kinds, credit and returns, margins, staff and projections. It only
 * holds values and computes nothing.
 */
namespace Obvaria.Core.FrameWork.Models
{
    public class ReporteVentasClientes
    {
        public int ranking { get; set; }
        public int iFarmacia { get; set; }
        public string descripcionFarmacia { get; set; }
        public decimal VentaSinIVA { get; set; }
        public decimal IVA { get; set; }
        public decimal VentaConIVA { get; set; }
        public decimal totalCosto { get; set; }
        public decimal totalCantidad { get; set; }
        public decimal promedio { get; set; }
        /// <summary>
        /// tickets, ticketsContado, ticketsCredito and vendedores are the only integer fields;
        /// every other measure is decimal, and all default to zero when their column is missing or
        /// NULL.
        /// </summary>
        public int tickets { get; set; }
        public decimal porcentajeTickets { get; set; }
        /// <summary>
        /// From here to promedioTicketsBebidas the group fields come in matching triples, one per
        /// group for each measure, so a new group needs a field in every triple.
        /// </summary>
        public decimal costoMedicinas { get; set; }
        public decimal costoMiscelaneos { get; set; }
        public decimal costoBebidas { get; set; }
        public decimal ventaMedicinas { get; set; }
        public decimal ventaMiscelaneos { get; set; }
        public decimal ventaBebidas { get; set; }
        public decimal cantidadMedicinas { get; set; }
        public decimal cantidadMiscelaneos { get; set; }
        public decimal cantidadBebidas { get; set; }
        public decimal porcentajeVentasMedicinas { get; set; }
        public decimal porcentajeVentasMiscelaneos { get; set; }
        public decimal porcentajeVentasBebidas { get; set; }
        public decimal porcentajeUnidadesVentasMedicinas { get; set; }
        public decimal porcentajeUnidadesVentasMiscelaneos { get; set; }
        public decimal porcentajeUnidadesVentasBebidas { get; set; }
        public decimal porcentajeUnidades { get; set; }
        public decimal porcentajeVentas { get; set; }
        public decimal margenBruto { get; set; }
        /// <summary>
        /// zelleRecibido, dolaresEfectivo and the credit and return fields after them are plain
        /// decimals; the type records no currency.
        /// </summary>
        public decimal zelleRecibido { get; set; }
        public decimal dolaresEfectivo { get; set; }
        public decimal ventaCredito { get; set; }
        public decimal undsCredito { get; set; }
        public decimal notasCredito { get; set; }
        public decimal montoDevolucion { get; set; }
        public decimal undsContado { get; set; }
        public decimal porcentajeTotalTickets { get; set; }
        public decimal promedioUndsMedicinas { get; set; }
        public decimal promedioUndsMiscelaneos { get; set; }
        public decimal promedioUndsBebidas { get; set; }
        public decimal promedioTickets { get; set; }
        public decimal promedioTicketsMedicinas { get; set; }
        public decimal promedioTicketsMiscelaneos { get; set; }
        public decimal promedioTicketsBebidas { get; set; }
        public int ticketsContado { get; set; }
        public int ticketsCredito { get; set; }
        public decimal margen { get; set; }
        public int vendedores { get; set; }
        public decimal ventaEmpleado { get; set; }
        public decimal unidadesTickets { get; set; }
        /// <summary>
        /// The projections are stored values filled from the source, like every other field here.
        /// </summary>
        public decimal proyeccionVentas { get; set; }
        public decimal proyeccionUnidades { get; set; }
        public decimal tasa { get; set; }
    }
}
