/*
 * Records a DeliveryOrderUnsatisfiedProduct and lists them; the list takes a nullable pharmacy,
 * since and until dates, and a product string.
 */
using Obvaria.Core.FrameWork.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Obvaria.Core.FrameWork.Services
{
    public interface IDeliveryUnsatisfiedProduct
    {
        Task<MessageResult> CreateUnsatisfiedProductDemand(DeliveryOrderUnsatisfiedProduct product);
        Task<List<DeliveryOrderUnsatisfiedProduct>> GetUnsatisfiedProductsDemand(int? pharmacy, DateTime? since, DateTime? until, string product);
    }
}
