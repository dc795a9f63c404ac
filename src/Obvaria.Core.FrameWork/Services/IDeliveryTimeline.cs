/*
 * Declares two timeline queries: per-pharmacy rows for optional State and City ids, and one
 * pharmacy's orders within optional since and until dates.
 */
using Obvaria.Core.FrameWork.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Obvaria.Core.FrameWork.Services
{
    public interface IDeliveryTimeline
    {
        Task<List<DeliveryOrderTimelinePharmacy>> GetOrdersByPharmacies(int? State, int? City);
        Task<List<DeliveryOrderTimeline>> GetOrdersByPharmacy(int Pharmacy, DateTime? sinceDate, DateTime? untilDate);
    }
}
