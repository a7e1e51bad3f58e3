using System;

namespace DALNONO.Mobile.Core.Rest.Models
{
    /// <summary>
    /// A booking of a meeting room; Start and End are UTC.
    /// </summary>
    public class Booking
    {
        public DateTime? Start { get; set; }
        public DateTime? End { get; set; }
        public string Title { get; set; }

        public DateTime? StartLocal => Start?.ToLocalTime();

        public string StartTimeString => StartLocal?.ToString("HH:mm");

        public string EndTimeString => End?.ToLocalTime().ToString("HH:mm");
    }
}
