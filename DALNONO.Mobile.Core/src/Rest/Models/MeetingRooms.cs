using System.Collections.Generic;

namespace DALNONO.Mobile.Core.Rest.Models
{
    /// <summary>
    /// The rooms of a site and whether the user may book them.
    /// </summary>
    public class MeetingRooms
    {
        public bool? CanBook { get; set; }
        public IList<MeetingRoom> Rooms { get; set; }
    }
}
