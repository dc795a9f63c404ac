/*
 * Declares CRUD for pharmacy social-media entries, with listings of all entries, of one client's
 * favorites and of one pharmacy's entries; writes report their outcome as a MessageResult.
 */
using Obvaria.Core.FrameWork.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Obvaria.Core.FrameWork.Services
{
    public interface ISocialMedia
    {
        Task<List<SocialMediaPharmacy>> GetAll();
        Task<List<SocialMediaPharmacy>> GetAllFavorites(long IdClient);
        Task<List<SocialMediaPharmacy>> GetByPharmacy(long IdPharmacy);
        Task<SocialMediaPharmacy> GetById(long Id);
        Task<MessageResult> Add(SocialMediaPharmacy Red);
        Task<MessageResult> Update(SocialMediaPharmacy Red);
        Task<MessageResult> Delete(long Id);
    }
}
