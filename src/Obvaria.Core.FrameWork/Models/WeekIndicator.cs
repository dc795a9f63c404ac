namespace Obvaria.Core.FrameWork.Models
{
    /// <summary>
    /// An indicator Type with its integer Value, Percent and Week number.
    /// </summary>
    public class WeekIndicator
    {
        public string Type { get; set; }
        public int Value { get; set; }
        public decimal Percent { get; set; }
        public int Week { get; set; }
    }
}
