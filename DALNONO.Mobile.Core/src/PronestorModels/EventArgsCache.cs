/*
 * Keeps one ready-made PropertyChangedEventArgs per PronestorMeetingRoom property, so a change
 * notification reuses an instance instead of allocating a new one on every raise. Sharing works
 * because handlers only read PropertyName, which cannot be changed after construction. The static
 * readonly fields are created once, when the class is first used, and are then shared by every
 * room object in the process. Being internal, they can be used only inside this assembly.
 */
using System.ComponentModel;

namespace DALNONO.Mobile.Core.PronestorModels
{
    /// <summary>
    /// One shared PropertyChangedEventArgs per PronestorMeetingRoom property.
    /// </summary>
    internal static class EventArgsCache
    {
        /// <summary>
        /// Each field is named after the property it announces, and its string repeats that name. A
        /// new room property needs a matching field here; a misspelt string raises a name that no
        /// binding listens to.
        /// </summary>
        internal static readonly PropertyChangedEventArgs Attributes = new PropertyChangedEventArgs("Attributes");
        internal static readonly PropertyChangedEventArgs AvailableBeforeClock = new PropertyChangedEventArgs("AvailableBeforeClock");
        internal static readonly PropertyChangedEventArgs AvailableTime = new PropertyChangedEventArgs("AvailableTime");
        internal static readonly PropertyChangedEventArgs BookingText = new PropertyChangedEventArgs("BookingText");
        internal static readonly PropertyChangedEventArgs Capacity = new PropertyChangedEventArgs("Capacity");
        internal static readonly PropertyChangedEventArgs Category = new PropertyChangedEventArgs("Category");
        internal static readonly PropertyChangedEventArgs Description = new PropertyChangedEventArgs("Description");
        internal static readonly PropertyChangedEventArgs Id = new PropertyChangedEventArgs("Id");
        internal static readonly PropertyChangedEventArgs IsDeleted = new PropertyChangedEventArgs("IsDeleted");
        internal static readonly PropertyChangedEventArgs LocationId = new PropertyChangedEventArgs("LocationId");
        internal static readonly PropertyChangedEventArgs Name = new PropertyChangedEventArgs("Name");
        internal static readonly PropertyChangedEventArgs PermissionType = new PropertyChangedEventArgs("PermissionType");
        internal static readonly PropertyChangedEventArgs PostMinutes = new PropertyChangedEventArgs("PostMinutes");
        internal static readonly PropertyChangedEventArgs PreMinutes = new PropertyChangedEventArgs("PreMinutes");
        internal static readonly PropertyChangedEventArgs RequiresBookingNote = new PropertyChangedEventArgs("RequiresBookingNote");
        internal static readonly PropertyChangedEventArgs Status = new PropertyChangedEventArgs("Status");
        internal static readonly PropertyChangedEventArgs TableSetups = new PropertyChangedEventArgs("TableSetups");
        internal static readonly PropertyChangedEventArgs Type = new PropertyChangedEventArgs("Type");
        internal static readonly PropertyChangedEventArgs WeekSchema = new PropertyChangedEventArgs("WeekSchema");
    }
}
