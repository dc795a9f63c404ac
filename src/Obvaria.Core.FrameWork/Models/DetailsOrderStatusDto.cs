/*
 * One order line by GTIN, with decimal UnitPrice and OtherPrice, integer Quantity and a numeric
 * Status.
 */
namespace Obvaria.Core.FrameWork.Models
{
    public class DetailsOrderStatusDto
    {
        public string GTIN { get; set; }
        public decimal UnitPrice { get; set; }
        public int Quantity { get; set; }
        public decimal OtherPrice { get; set; }
        public int Status { get; set; }
    }
}
