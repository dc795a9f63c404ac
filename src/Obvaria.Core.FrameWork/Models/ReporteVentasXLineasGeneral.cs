/*
 * Puts an encabezadoLinea together with its Encabezado and Detalle lists; both lists stay null
 * until assigned.
 */
using System.Collections.Generic;

namespace Obvaria.Core.FrameWork.Models
{
    public class ReporteVentasXLineasGeneral
    {
        public string encabezadoLinea { get; set; }
        public List<ReporteVentasXLineasEncabezado> Encabezado { get; set; }
        public List<ReporteVentasXLineasDetalle> Detalle { get; set; }
    }
}
