/*
 * Order summary: long IdOrder, registration DateTime, item Quantity, decimal Total, Status as text
 * and an integer Valoration.
 */
using System;

namespace Obvaria.Core.FrameWork.Models
{
    public class Order
    {
        public long IdOrder { get; set; }
        public DateTime RegisterDate { get; set; }
        public int Quantity { get; set; }
        public decimal Total { get; set; }
        public string Status { get; set; }
        public int Valoration { get; set; }
    }
}
