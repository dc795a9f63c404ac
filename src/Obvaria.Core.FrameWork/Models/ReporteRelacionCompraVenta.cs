/*
 * Ranked row per iFarmacia comparing units and amounts sold and bought. It holds the ratios
 * relacionUDSCV and relacionCV, inventarioInicial, inventarioFinal, inventarioTeorico, their
 * diferencia, and entry and exit adjustments; every measure is decimal.
 */
namespace Obvaria.Core.FrameWork.Models
{
    public class ReporteRelacionCompraVenta
    {
        public int ranking { get; set; }
        public int iFarmacia { get; set; }
        public string nombreFarmacia { get; set; }
        public decimal unidadesVendidas { get; set; }
        public decimal ventas { get; set; }
        public decimal unidadesCompradas { get; set; }
        public decimal compras { get; set; }
        public decimal relacionUDSCV { get; set; }
        public decimal relacionCV { get; set; }
        public decimal inventarioInicial { get; set; }
        public decimal inventarioFinal { get; set; }
        public decimal inventarioTeorico { get; set; }
        public decimal diferencia { get; set; }
        public decimal ajustesEntradas { get; set; }
        public decimal ajusteSalidas { get; set; }
    }
}
