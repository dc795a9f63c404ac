/*
 * Declares two favorite kinds: product favorites created from product and client ids and deleted
 * by favorite id, and ClientFavorite records per pharmacy, plus an email subscription to a
 * pharmacy.
 */
using Obvaria.Core.FrameWork.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Obvaria.Core.FrameWork.Services
{
    public interface IFavorite
    {
        Task<MessageResult> CreateProducFavorite(long IdProduct, long IdClient);
        Task<MessageResult> DeleteProductFavorite(long IdFavorite);
        Task<List<ProductFavorite>> GetProductsFavorite(long IdClient);

        Task<List<ClientFavorite>> GetClientsFavorites(long IdPharmacy);
        Task<ClientFavorite> GetById(long IdFavorite);
        Task<MessageResult> CreateSuscription(string Email, long IdPharmacy);
    }
}
