/*
 * Plain data holder for one booked service: its booking identifier, date, place and time, all
 * freely settable.
 */
using System;

namespace DALNONO.Mobile.Core.Services
{
    public class BookedServiceInfo
    {
        public string BookingId { get; set; }
        public DateTime Date { get; set; }
        public string Place { get; set; }
        public string Time { get; set; }
    }
}
