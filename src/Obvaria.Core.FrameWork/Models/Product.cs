/*
 * Product for one IdPharmacy, keyed by GTIN and Reference. It has decimal UnitPrice, OtherPrice
 * and Discount, an average ProductReview beside an int CountReview, and an integer Type.
 * IsNewImage, PictureName and the string PictureStream go together for an image.
 */
namespace Obvaria.Core.FrameWork.Models
{
    public class Product
    {
        public string GTIN { get; set; }
        public string Reference { get; set; }
        public string Description { get; set; }
        public int Type { get; set; }
        public int Quantity { get; set; }
        public decimal UnitPrice { get; set; }
        public decimal OtherPrice { get; set; }
        public string Escala { get; set; }
        public string UrlDefault { get; set; }
        public string UrlImage { get; set; }
        public decimal ProductReview { get; set; }
        public int CountReview { get; set; }
        public decimal Discount { get; set; }
        public int IdPharmacy { get; set; }
        public bool IsNewImage { get; set; }
        public string PictureName { get; set; }
        public string PictureStream { get; set; }
    }
}
