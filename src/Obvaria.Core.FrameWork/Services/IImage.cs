/*
 * Declares add, update and delete for Image, lists filtered by provider id or product id, and
 * parameterless lists of providers, products, banners and contents.
 */
using Obvaria.Core.FrameWork.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Obvaria.Core.FrameWork.Services
{
    public interface IImage
    {
        Task<MessageResult> Add(Image img);
        Task<MessageResult> Update(Image img);
        Task<MessageResult> Delete(long Id);
        Task<List<Image>> GetByProvider(long IdProvider);
        Task<List<Image>> GetAllProvider();
        /// <summary>
        /// Takes the product id as a string, while the provider lookup and delete take long ids.
        /// </summary>
        Task<List<Image>> GetByProduct(string IdProduct);
        Task<List<Image>> GetAllProducts();
        Task<List<Image>> GetAllBanners();
        Task<List<Image>> GetAllContents();
    }
}
