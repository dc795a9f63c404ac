using System;

namespace Obvaria.Core.FrameWork.Helpers
{
    public static class Util
    {
        /// <summary>
        /// The Monday on or before the date.
        /// </summary>
        public static DateTime FirstDateOfWeek(DateTime date)
        {
            int diff = ((int)date.DayOfWeek + 6) % 7;
            return date.Date.AddDays(-diff);
        }
    }
}
