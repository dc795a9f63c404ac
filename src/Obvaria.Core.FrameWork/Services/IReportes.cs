/*
 * Declares asynchronous report queries for sales, purchases, inventory and the purchase-to-sales
 * relation, each returning a list of its own report row type. Seven of the ten take a query type,
 * from and to dates as strings, a selected-pharmacies string and an xmlCadena string. The supplier
 * and invoice reports instead take a single pharmacy id, and the invoice detail takes an invoice
 * number. Every report except the inventory one also takes a currency type.
 */
using Obvaria.Core.FrameWork.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Obvaria.Core.FrameWork.Services
{
    public interface IReportes
    {
        Task<List<ReporteVentasClientes>> GetVentasAcumuladasClientes(string TipoConsulta, string Desde, string Hasta, string FarmaciasSeleccionadas, string xmlCadena, string TipoMoneda);
        Task<List<ReporteVentasDiariasXClientes>> GetVentasAcumuladasXDias(string TipoConsulta, string Desde, string Hasta, string FarmaciasSeleccionadas, string xmlCadena, string TipoMoneda);
        Task<List<ReporteVentasXLineas>> DataTableVentasXLineasXClientes(string TipoConsulta, string Desde, string Hasta, string FarmaciasSeleccionadas, string xmlCadena, string TipoMoneda);

        Task<List<ReporteProductoSinVentas>> GetProductoSinVentas(string TipoConsulta, string Desde, string Hasta, string FarmaciasSeleccionadas, string xmlCadena, string TipoMoneda);

        Task<List<ReporteComprasClientes>> GetComprasAcumuladasClientes(string TipoConsulta, string Desde, string Hasta, string FarmaciasSeleccionadas, string xmlCadena, string tipoMoneda);
        Task<List<ReporteComprasXProveedor>> GetComprasAcumuladasProveedorCliente(string _TipoConsulta, string _Desde, string _Hasta, int _iFarmacia, string tipoMoneda);
        /// <summary>
        /// Narrows the supplier report to one supplier id within one pharmacy.
        /// </summary>
        Task<List<ReporteFacturasXProveedor>> GetFacturasXProveedor(string _TipoConsulta, string _Desde, string _Hasta, int _iFarmacia, int _iProveedor, string tipoMoneda);
        Task<List<DetalleFactura>> GetDetalleFactura(string _factura, int _iFarmacia, string TipoMoneda);
        /// <summary>
        /// The only report here with no currency argument.
        /// </summary>
        Task<List<ReporteInventario>> GetReporteInventarioCliente(string TipoConsulta, string Desde, string Hasta, string FarmaciasSeleccionadas, string xmlCadena);

        Task<List<ReporteRelacionCompraVenta>> GetRelacionCompraVenta(string TipoConsulta, string Desde, string Hasta, string FarmaciasSeleccionadas, string xmlCadena, string tipoMoneda);
    }
}
