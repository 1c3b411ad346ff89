using System;

namespace Foundation
{
    public static class TimeUtil
    {
        public static int GetCurrentUnixTimeStamp()
        {
            return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        /// <summary>
        /// Both Unix timestamps (seconds) fall on the same local calendar day.
        /// </summary>
        public static bool IsSameDay(long timeStamp1, long timeStamp2)
        {
            return DateTimeOffset.FromUnixTimeSeconds(timeStamp1).LocalDateTime.Date == DateTimeOffset.FromUnixTimeSeconds(timeStamp2).LocalDateTime.Date;
        }
    }
}
