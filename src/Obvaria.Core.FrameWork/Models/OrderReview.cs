/*
 * Review of an order that holds whole UserClient and Pharmacy objects rather than ids, plus
 * Comment, an integer Valoration and RegisterDate.
 */
using System;

namespace Obvaria.Core.FrameWork.Models
{
    public class OrderReview
    {
        public long Id { get; set; }
        public long IdOrder { get; set; }
        public UserClient Client { get; set; }
        public Pharmacy Pharmacy { get; set; }
        public string Comment { get; set; }
        public int Valoration { get; set; }
        public DateTime RegisterDate { get; set; }
    }
}
