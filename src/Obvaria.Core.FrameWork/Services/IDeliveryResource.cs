/*
 * Declares a three-level resource hierarchy of categories, messages under a category, and images
 * under a message. Categories and messages get add, read, list, edit and delete, while images are
 * only read.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Obvaria.Core.FrameWork.Services
{
    public interface IDeliveryResource
    {
        Task<Models.MessageResult> AddCategory(Models.DeliveryResourceCategory Categoria);
        /// <summary>
        /// Takes an int id plus an optional VDescripcion that defaults to null.
        /// </summary>
        Task<Models.DeliveryResourceCategory> GetResourceCategory(int ICategoria, string VDescripcion = null);
        Task<List<Models.DeliveryResourceCategory>> GetResourceCategories(string VDescripcion = null);
        Task<Models.MessageResult> EditCategory(Models.DeliveryResourceCategory Categoria);
        Task<Models.MessageResult> DeleteCategory(int ICategoria);

        Task<Models.MessageResult> AddMessage(Models.DeliveryResourceMessage Mensaje);
        Task<Models.DeliveryResourceMessage> GetResourceMessage(int IMensaje);
        /// <summary>
        /// Takes a category id, tying messages to their category.
        /// </summary>
        Task<List<Models.DeliveryResourceMessage>> GetResourceMessages(int ICategoria);
        Task<Models.MessageResult> EditMessage(Models.DeliveryResourceMessage Mensaje);
        Task<Models.MessageResult> DeleteMessage(int IMensaje);

        Task<Models.DeliveryResourceImage> GetResourceImage(int IImagen);
        /// <summary>
        /// Takes a message id, tying images to their message.
        /// </summary>
        Task<List<Models.DeliveryResourceImage>> GetResourceImages(int IMensaje);
    }
}
