/*
 * Declares review operations: creating order reviews and reading them by pharmacy or order id, and
 * ranking top products overall or by pharmacy, provider or social-feed frequency.
 */
using Obvaria.Core.FrameWork.Enum;
using Obvaria.Core.FrameWork.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Obvaria.Core.FrameWork.Services
{
    public interface IReview
    {
        Task<MessageResult> Create(OrderReview review);
        Task<List<OrderReview>> GetAllByPharmacy(long IdPharmacy);

        /// <summary>
        /// Overload of Create keyed by a product id string, and the client id may be null.
        /// </summary>
        Task<MessageResult> Create(string IdProduct, long? IdClient);
        Task<List<Product>> GetTopProductReview();

        Task<List<Product>> GetTopProductReviewByPharmacy(long IdPharmacy);

        Task<List<Product>> GetTopProductSocialFeedByPharmacy(long IdPharmacy, EnumTypeFrecuency frecuency);

        Task<List<Product>> GetTopProductReviewByProvider(long IdProvider);
        Task<OrderReview> GetByOrderId(long IdOrder);

    }
}
