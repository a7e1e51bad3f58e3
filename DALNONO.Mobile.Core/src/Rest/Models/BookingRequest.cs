using System;

namespace DALNONO.Mobile.Core.Rest.Models
{
    /// <summary>
    /// A request to book a room of a site from StartDate to EndDate.
    /// </summary>
    public class BookingRequest
    {
        public string SiteId { get; set; }
        public string RoomId { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string Title { get; set; }
    }
}
