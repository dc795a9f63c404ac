/*
 * Rate entry for an IdPharmacy with a Description, a decimal Value and an Active flag.
 */
namespace Obvaria.Core.FrameWork.Models
{
    public class RatePharmacy
    {
        public long Id { get; set; }
        public long IdPharmacy { get; set; }
        public string Description { get; set; }
        public decimal Value { get; set; }
        public bool Active { get; set; }
    }
}
