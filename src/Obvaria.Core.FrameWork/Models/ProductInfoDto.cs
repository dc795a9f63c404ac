/*
 * One product line of an order, as held in OrderInfoDto.Products: IdOrder, GTIN, integer Quantity
 * and decimal prices.
 */
namespace Obvaria.Core.FrameWork.Models
{
    public class ProductInfoDto
    {
        public long IdOrder { get; set; }
        public string GTIN { get; set; }
        public int Quantity { get; set; }
        public decimal UnitPrice { get; set; }
        public decimal OtherPrice { get; set; }
    }
}
