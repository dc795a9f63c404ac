/*
 * Extends UserClient with a favorite id and a Products list that stays null until assigned.
 */
using System.Collections.Generic;

namespace Obvaria.Core.FrameWork.Models
{
    public class ClientFavorite : UserClient
    {
        public long IdFavorite { get; set; }
        public List<ProductFavorite> Products { get; set; }
    }
}
