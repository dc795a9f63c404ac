/*
 * Declares shipping option management: listing by pharmacy, lookup by id, and add, update and
 * delete calls that also take the acting user name, plus a list of shipping types.
 */
using Obvaria.Core.FrameWork.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Obvaria.Core.FrameWork.Services
{
    public interface IShipping
    {
        Task<List<ShippingPharmacy>> GetAll(long IdPharmacy);
        Task<ShippingPharmacy> GetById(long Id);
        Task<MessageResult> Add(ShippingPharmacy Shipping, string UserName);
        Task<MessageResult> Update(ShippingPharmacy Shipping, string UserName);
        Task<MessageResult> Delete(long Id, string UserName);

        Task<List<ShippingType>> GetAllType();
    }
    }
