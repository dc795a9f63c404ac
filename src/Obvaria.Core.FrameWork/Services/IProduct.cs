/*
 * Declares product queries: filtered listings, one product for an id within a pharmacy, top
 * related, discounted and best-selling products, and a search returning pharmacy-product rows.
 */
using Obvaria.Core.FrameWork.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Obvaria.Core.FrameWork.Services
{
    public interface IProduct
    {
        Task<List<Product>> GetAllByFilter(ProductFilterDto filter);
        Task<Product> GetById(long Id, int IdPharmacy);
        Task<List<Product>> GetTopProductRelated(ProductFilterDto filter);
        Task<List<Product>> GetTopProductDiscount(int IdPharm);

        Task<List<Product>> GetTopProductBestSeller(int IdPharm);
        /// <summary>
        /// GrupoUsuario defaults to an empty string when the caller omits it.
        /// </summary>
        Task<List<ProductPharmacyDto>> GetProductBySearch(SearchProductDto  search, string GrupoUsuario ="");
    }
}
