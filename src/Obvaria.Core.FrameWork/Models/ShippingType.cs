/*
 * A shipping type lookup row with IdType, Name, Description and an Active flag.
 */
namespace Obvaria.Core.FrameWork.Models
{
    public class ShippingType
    {
        public long IdType { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public bool Active { get; set; }
    }
}
