/*
 * Figure keyed by Type, Month and Year, with an integer Value and a decimal Percent.
 */
namespace Obvaria.Core.FrameWork.Models
{
    public class MonthIndicator
    {
        public string Type { get; set; }
        public int Value { get; set; }
        public decimal Percent { get; set; }
        public int Month { get; set; }
        public int Year { get; set; }
    }
}
