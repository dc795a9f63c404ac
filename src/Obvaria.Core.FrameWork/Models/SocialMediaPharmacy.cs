/*
 * Links a pharmacy to one social network, IdRed with NameRed, and holds its Link, Message and
 * Reference text.
 */
namespace Obvaria.Core.FrameWork.Models
{
    public class SocialMediaPharmacy
    {
        public long IdPharmacy { get; set; }
        public long IdRed { get; set; }
        public string NameRed { get; set; }
        public string Link { get; set; }
        public string Message { get; set; }
        public string Reference { get; set; }
    }
}
