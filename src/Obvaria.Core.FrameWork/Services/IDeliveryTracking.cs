/*
 * Declares one query returning the tracking status list for an int order id.
 */
using Obvaria.Core.FrameWork.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Obvaria.Core.FrameWork.Services
{
    public interface IDeliveryTracking
    {
        Task<List<DeliveryOrderTrackingEstatus>> GetDeliveryTrackingEstatus(int orderId);
    }
}
