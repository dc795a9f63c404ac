/*
 * Order carrying both a numeric IdStatus and the Status text. Client and User are ClientInfoDto
 * values that start null. Products is created empty, so lines can be added without a null check.
 */
using System;
using System.Collections.Generic;

namespace Obvaria.Core.FrameWork.Models
{
    public class OrderInfoDto
    {
        public long IdOrder { get; set; }
        public int Quantity { get; set; }
        public decimal Total { get; set; }
        public long IdStatus { get; set; }
        public string Status { get; set; }
        public DateTime RegisterDate { get; set; }
        public ClientInfoDto Client { get; set; }
        public ClientInfoDto User { get; set; }
        public List<ProductInfoDto> Products { get; set; } = new List<ProductInfoDto>();
    }
}
