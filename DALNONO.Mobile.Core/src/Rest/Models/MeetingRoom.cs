using System;
using System.Collections.Generic;
using System.Linq;

namespace DALNONO.Mobile.Core.Rest.Models
{
    /// <summary>
    /// A meeting room with its state now and its bookings of the day.
    /// </summary>
    public class MeetingRoom
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public int? Seats { get; set; }
        public double? Temp { get; set; }
        public bool? IsBooked { get; set; }
        public bool? IsOccupied { get; set; }
        public bool? HasSensors { get; set; }
        public bool? Bookable { get; set; }
        public IList<Booking> Bookings { get; set; }

        /// <summary>
        /// Start of the next booking, null when none is left today.
        /// </summary>
        public DateTime? NextStartLocal => Bookings?.Where(b => b.StartLocal > DateTime.Now).Min(b => b.StartLocal);

        /// <summary>
        /// Minutes until the next booking, shown over "min" in the room list.
        /// </summary>
        public string FreeUntil => IsBooked != true && NextStartLocal != null ? ((int)(NextStartLocal.Value - DateTime.Now).TotalMinutes).ToString() : null;

        public string ExtraText => Seats > 0 ? Seats + " seats" : null;
    }
}
