/*
 * A Product with a long IdFavorite added, so every Product field is available alongside it.
 */
namespace Obvaria.Core.FrameWork.Models
{
    public class ProductFavorite : Product
    {
        public long IdFavorite { get; set; }
    }
}
