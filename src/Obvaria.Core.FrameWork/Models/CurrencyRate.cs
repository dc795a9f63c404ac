/*
 * Wraps one decimal Rate, which is 0 until assigned.
 */
namespace Obvaria.Core.FrameWork.Models
{
    public class CurrencyRate
    {
        public decimal Rate { get; set; }
    }
}
