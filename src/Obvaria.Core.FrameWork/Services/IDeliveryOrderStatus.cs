/*
 * Declares create, read, update and delete for DeliveryOrderStatus keyed by an int id; the read
 * returns the model, the writes a MessageResult.
 */
using System.Threading.Tasks;

namespace Obvaria.Core.FrameWork.Services
{
    public interface IDeliveryOrderStatus
    {
        Task<Models.MessageResult> CreateOrderStatus(Models.DeliveryOrderStatus orderStatus);
        Task<Models.DeliveryOrderStatus> GetOrderStatus(int iOrderStatus);
        Task<Models.MessageResult> UpdateOrderStatus(Models.DeliveryOrderStatus orderStatus);
        Task<Models.MessageResult> DeleteOrderStatus(int iOrderStatus);
    }
}
