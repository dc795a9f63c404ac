/*
 * One indicator value for a given Month and Day; nothing here checks that the month or day lies in
 * a valid range.
 */
using System;

namespace Obvaria.Core.FrameWork.Models
{
    public class DayIndicator
    {
        public string Type { get; set; }
        public int Value { get; set; }
        public decimal Percent { get; set; }
        public int Month { get; set; }
        public int Day { get; set; }
        public string DisplayText { get; set; }
    }
}
