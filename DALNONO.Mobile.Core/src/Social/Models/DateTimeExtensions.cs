using System;

namespace DALNONO.Mobile.Core.Social.Models
{
    public static class DateTimeExtensions
    {
        /// <summary>
        /// Unix time in seconds.
        /// </summary>
        public static long ToTs(this DateTime date)
        {
            return new DateTimeOffset(date).ToUnixTimeSeconds();
        }

        /// <summary>
        /// Unix time in milliseconds.
        /// </summary>
        public static long ToMs(this DateTime date)
        {
            return new DateTimeOffset(date).ToUnixTimeMilliseconds();
        }
    }
}
