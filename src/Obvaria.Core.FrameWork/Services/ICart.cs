/*
 * Declares the async cart and order contract: add, update, remove and list cart products per
 * pharmacy and client, check out, then read and update orders.
 */
using Obvaria.Core.FrameWork.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Obvaria.Core.FrameWork.Services
{
    public interface ICart
    {
        public Task<MessageResult> AddProductCard(int IdPharm, string IdProduct,long IdClient, int? Quantity = 1);
        /// <summary>
        /// Identifies the cart by IdCart, unlike add and update, which take pharmacy and client
        /// ids.
        /// </summary>
        public Task<MessageResult> DeleteProductCart(long IdCart, string IdProduct);
        public Task<MessageResult> UpdateProductCart(int IdPharm, string IdProduct, long IdClient, int Quantity);
        public Task<List<Product>> GetProductsCart(int IdPharm, long IdClient);
        public Task<MessageResult> ProccessCheckout(int IdPharm, long IdClient, int IdPaiment, long? IdClientFactura);
        public Task<List<Product>> GetDetailsOrder(long IdOrder);
        public Task<List<Order>> GetLastOrders(int IdPharm, long IdClient);
        public Task<List<Order>> GetOrders(int IdPharm);
        /// <summary>
        /// Takes the pharmacy id as long, while the other pharmacy-scoped methods take int.
        /// </summary>
        public Task<List<OrderInfoDto>> GetOrdersNews(long IdPharm);
        public Task<MessageResult> UpdateStatusOrders(List<DetailsOrderStatusDto> Products, long IdPharmacy, long IdOrder, long IdStatus);
    }
}
