/*
 * Contract for delivery operations: looking up pharmacies and products, creating and reading
 * orders with their details, attachments, statuses and logs, and building sales reports. Every
 * member is asynchronous. List queries return typed lists, and create, update, upload and delete
 * calls return a MessageResult. The report queries return an untyped DataTable whose columns
 * callers must know.
 */
using Obvaria.Core.FrameWork.Models;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;

namespace Obvaria.Core.FrameWork.Services
{
    public interface IDelivery
    {
        /// <summary>
        /// The selection parameters are strings that default to empty, so callers may leave out any
        /// filter.
        /// </summary>
        Task<List<DeliveryFarmaciasConProducto>> GetPharmaciesWithProduct(string FarmaciasSeleccionadas = "", string ProductosSeleccionados = "", string GrupoUsuario = "");
        Task<List<ProductoCloud>> GetProductsByPharmacy(string FarmaciasSeleccionadas = "", string ProductosSeleccionados = "", string Busqueda = "", string GrupoUsuario = "");
        Task<List<DeliveryProductoNuevaOrden>> GetProductsForNewOrder(string FarmaciasSeleccionadas, string ProductosSeleccionados, string Referencia = "", string CodigoAliado = "");
        Task<List<DeliveryOrderCab>> GetOrderList(int Farmacia, int? Estado = null);
        Task<MessageResult> CreateOrder(DeliveryOrderCreateDTO NewOrder, string ProductosSolicitados);
        Task<DeliveryOrderCab> GetOrder(int orderId);
        Task<List<DeliveryOrderAttachment>> GetOrderAttachments(int orderId);
        Task<MessageResult> UploadFileToOrder(int orderId, string imageUrl);
        Task<MessageResult> DeleteAttachment(int attachmentId);
        Task<List<DeliveryOrderDetail>> GetDetailsByOrder(int orderId);
        Task<List<DeliveryOrderStatus>> GetStatusByOrders(int? orderId = null);
        Task<MessageResult> UpdateOrder(int orderId, int estatusId, string detail, string attachment, string xmlProducts, int userId);
        Task<List<DeliveryOrderLog>> GetDeliveryOrderLogs(int orderId);
        /// <summary>
        /// The date range is passed as the strings desde and hasta, and the pharmacy, seller and
        /// group filters default to null.
        /// </summary>
        Task<DataTable> GetVentasXVendedor(string desde, string hasta, string xmlfarmacia = null, string xmlvendedor = null, string grupoUsuario = null);
        Task<DataTable> GetVentasXHora(string desde, string hasta, string xmlfarmacia = null, string xmlvendedor = null, string grupoUsuario = null);
        Task<DataTable> GetGestionXVendedor(string desde, string hasta, string xmlfarmacia = null, string xmlvendedor = null, string grupoUsuario = null);
        Task<DataTable> GetVentasXFarmacia(string desde, string hasta, string xmlfarmacia = null, string xmlvendedor = null, string grupoUsuario = null);
        Task<List<DeliverySeller>> GetVendedores(string xmlfarmacia = null);
    }
}
