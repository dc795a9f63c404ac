/*
 * One shipping option of a pharmacy, with its Amount, an optional MinShipping, a display Order,
 * and Default and Active flags.
 */
namespace Obvaria.Core.FrameWork.Models
{
    public class ShippingPharmacy
    {
        public long IdShipping { get; set; }
        public long IdPharmacy { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public decimal Amount { get; set; }
        public decimal? MinShipping { get; set; }
        /// <summary>
        /// Starts as an empty ShippingType, so a newly created instance has a non-null ShippingType
        /// with IdType 0.
        /// </summary>
        public ShippingType ShippingType { get; set; } = new ShippingType();
        public int Order { get; set; }
        public bool Default { get; set; }
        public bool Active { get; set; }
    }
}
