/*
 * Purchase row in which date, price and cost are held as text and only amount is numeric, so
 * consumers must parse them.
 */
namespace Obvaria.Core.FrameWork.Models
{
    public class Compras
    {
        public string date { get; set; }
        public string barcode { get; set; }
        public string description { get; set; }
        public string invoice { get; set; }
        public string price { get; set; }
        public string cost { get; set; }
        public long amount { get; set; }
        public string proveedor { get; set; }
    }

}
