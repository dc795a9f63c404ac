/*
 * Search criteria; IdPharm and Type are nullable ints, so an unset filter stays null instead of
 * zero.
 */
namespace Obvaria.Core.FrameWork.Models
{
    public class ProductFilterDto
    {
        public int? IdPharm { get; set; }
        public int? Type { get; set; }
        public string Description { get; set; }
        public string GTIN { get; set; }
        public string Reference { get; set; }
    }
}
