/*
 * Inventory line whose date, price and cost are kept as unparsed strings; only amount is numeric,
 * as a long.
 */
namespace Obvaria.Core.FrameWork.Models
{
    public class Inventory
    {
        public string date { get; set; }
        public string barcode { get; set; }
        public string description { get; set; }
        public string price { get; set; }
        public string cost { get; set; }
        public long amount { get; set; }
    }
}
