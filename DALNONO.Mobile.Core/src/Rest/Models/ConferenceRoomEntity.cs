namespace DALNONO.Mobile.Core.Rest.Models
{
    /// <summary>
    /// A conference room of the room directory; List names its room list, e.g. "Large meeting rooms".
    /// </summary>
    public class ConferenceRoomEntity
    {
        public string Building { get; set; } = string.Empty;
        public string Room { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
        public string Floor { get; set; } = string.Empty;
        public string List { get; set; } = string.Empty;
    }
}
