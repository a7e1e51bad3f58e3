/*
 * Holds the data of one room record read from JSON and raises PropertyChanged only when a
 * property's value actually changes, so bound views are not refreshed for nothing. Every setter
 * follows the same steps: compare the new value with the backing field, return early if they are
 * equal, store the value, then pass this property's EventArgsCache entry to OnPropertyChanged.
 * FromJson turns a JSON array into a list of rooms using the shared PronestorModels.Converter
 * settings. IsMeetingRoom classifies a room by the id of its Category.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace DALNONO.Mobile.Core.PronestorModels
{
    /// <summary>
    /// No constructor is declared, so every field starts at its default (0, null, false or
    /// DateTimeOffset.MinValue) until JSON or code assigns it, and those first assignments raise
    /// PropertyChanged like any later change.
    /// </summary>
    public class PronestorMeetingRoom : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private long id;

        [JsonProperty("Id")]
        public long Id
        {
            get => id;
            set
            {
                // Plain value comparison, so assigning the same id again, such as during repeated
                // deserialization, raises no event.
                if (id == value)
                {
                    return;
                }
                id = value;
                OnPropertyChanged(EventArgsCache.Id);
            }
        }

        private string name;

        [JsonProperty("Name")]
        public string Name
        {
            get => name;
            set
            {
                // Ordinal comparison is case-sensitive, so changing "Room A" to "room a" counts as
                // a change and raises the event; null replaced by null counts as equal and raises
                // nothing.
                if (string.Equals(name, value, StringComparison.Ordinal))
                {
                    return;
                }
                name = value;
                OnPropertyChanged(EventArgsCache.Name);
            }
        }

        private long type;

        [JsonProperty("Type")]
        public long Type
        {
            get => type;
            set
            {
                if (type == value)
                {
                    return;
                }
                type = value;
                OnPropertyChanged(EventArgsCache.Type);
            }
        }

        private BookingStatusEnum status;

        /// <summary>
        /// Status and BookingText have no JsonProperty attribute, unlike most members here, so any
        /// JSON mapping for them depends on the serializer settings rather than an explicit name.
        /// </summary>
        public BookingStatusEnum Status
        {
            get => status;
            set
            {
                if (status == value)
                {
                    return;
                }
                status = value;
                OnPropertyChanged(EventArgsCache.Status);
            }
        }

        private string bookingText;

        public string BookingText
        {
            get => bookingText;
            set
            {
                if (string.Equals(bookingText, value, StringComparison.Ordinal))
                {
                    return;
                }
                bookingText = value;
                OnPropertyChanged(EventArgsCache.BookingText);
            }
        }

        private Category category;

        [JsonProperty("Category")]
        public Category Category
        {
            get => category;
            set
            {
                // The static object.Equals returns true when both references are the same or both
                // are null, and otherwise uses Category's own Equals, so how equal categories are
                // judged depends on that type.
                if (Equals(category, value))
                {
                    return;
                }
                category = value;
                OnPropertyChanged(EventArgsCache.Category);
            }
        }

        private long locationId;
        [JsonProperty("LocationId")]
        public long LocationId
        {
            get => locationId;
            set
            {
                if (locationId == value)
                {
                    return;
                }
                locationId = value;
                OnPropertyChanged(EventArgsCache.LocationId);
            }
        }

        private string description;

        [JsonProperty("Description")]
        public string Description
        {
            get => description;
            set
            {
                if (string.Equals(description, value, StringComparison.Ordinal))
                {
                    return;
                }
                description = value;
                OnPropertyChanged(EventArgsCache.Description);
            }
        }

        private long capacity;

        [JsonProperty("Capacity")]
        public long Capacity
        {
            get => capacity;
            set
            {
                if (capacity == value)
                {
                    return;
                }
                capacity = value;
                OnPropertyChanged(EventArgsCache.Capacity);
            }
        }

        private long preMinutes;

        [JsonProperty("PreMinutes")]
        public long PreMinutes
        {
            get => preMinutes;
            set
            {
                if (preMinutes == value)
                {
                    return;
                }
                preMinutes = value;
                OnPropertyChanged(EventArgsCache.PreMinutes);
            }
        }

        private long postMinutes;

        [JsonProperty("PostMinutes")]
        public long PostMinutes
        {
            get => postMinutes;
            set
            {
                if (postMinutes == value)
                {
                    return;
                }
                postMinutes = value;
                OnPropertyChanged(EventArgsCache.PostMinutes);
            }
        }

        private DateTimeOffset availableTime;

        [JsonProperty("AvailableTime")]
        public DateTimeOffset AvailableTime
        {
            get => availableTime;
            set
            {
                // DateTimeOffset.Equals compares the UTC instant, so assigning 10:00+02:00 over
                // 08:00+00:00 counts as equal: the field keeps its old offset and no event is
                // raised.
                if (DateTimeOffset.Equals(availableTime, value))
                {
                    return;
                }
                availableTime = value;
                OnPropertyChanged(EventArgsCache.AvailableTime);
            }
        }

        private DateTimeOffset availableBeforeClock;

        [JsonProperty("AvailableBeforeClock")]
        public DateTimeOffset AvailableBeforeClock
        {
            get => availableBeforeClock;
            set
            {
                // Same instant-based comparison as AvailableTime; a value that differs only in
                // offset is not stored.
                if (DateTimeOffset.Equals(availableBeforeClock, value))
                {
                    return;
                }
                availableBeforeClock = value;
                OnPropertyChanged(EventArgsCache.AvailableBeforeClock);
            }
        }

        private Dictionary<string, DateTimeOffset> weekSchema;

        [JsonProperty("WeekSchema")]
        public Dictionary<string, DateTimeOffset> WeekSchema
        {
            get => weekSchema;
            set
            {
                // For a Dictionary, Equals is reference equality, so assigning a new dictionary
                // with identical entries still counts as a change and raises the event, while
                // adding or removing entries in the existing dictionary raises nothing.
                if (Equals(WeekSchema, value))
                {
                    return;
                }
                weekSchema = value;
                OnPropertyChanged(EventArgsCache.WeekSchema);
            }
        }

        private List<string> attributes;

        [JsonProperty("Attributes")]
        public List<string> Attributes
        {
            get => attributes;
            set
            {
                // Reference equality again: a fresh list with the same strings raises the event,
                // but editing the current list in place is not reported.
                if (Equals(Attributes, value))
                {
                    return;
                }
                attributes = value;
                OnPropertyChanged(EventArgsCache.Attributes);
            }
        }

        private List<TableSetup> tableSetups;

        [JsonProperty("TableSetups")]
        public List<TableSetup> TableSetups
        {
            get => tableSetups;
            set
            {
                // TableSetups follows the same reference rule, so changes inside the list or
                // inside its TableSetup items raise no notification here.
                if (Equals(TableSetups, value))
                {
                    return;
                }
                tableSetups = value;
                OnPropertyChanged(EventArgsCache.TableSetups);
            }
        }

        private bool isDeleted;

        [JsonProperty("IsDeleted")]
        public bool IsDeleted
        {
            get => isDeleted;
            set
            {
                if (isDeleted == value)
                {
                    return;
                }
                isDeleted = value;
                OnPropertyChanged(EventArgsCache.IsDeleted);
            }
        }

        private long permissionType;

        [JsonProperty("PermissionType")]
        public long PermissionType
        {
            get => permissionType;
            set
            {
                if (permissionType == value)
                {
                    return;
                }
                permissionType = value;
                OnPropertyChanged(EventArgsCache.PermissionType);
            }
        }

        private bool requiresBookingNote;

        [JsonProperty("RequiresBookingNote")]
        public bool RequiresBookingNote
        {
            get => requiresBookingNote;
            set
            {
                if (requiresBookingNote == value)
                {
                    return;
                }
                requiresBookingNote = value;
                OnPropertyChanged(EventArgsCache.RequiresBookingNote);
            }
        }

        public bool IsMeetingRoom()
        {
            // Returns true only when Category.Id is 16 or 17. Category must be set first, because
            // a null Category makes this line throw a NullReferenceException.
            return this.Category.Id == 16 || this.Category.Id == 17;
        }

        /// <summary>
        /// Expects a top-level JSON array and deserializes each element through the property
        /// setters; the JSON literal null yields a null list rather than an empty one.
        /// </summary>
        public static List<PronestorMeetingRoom> FromJson(string json)
        => JsonConvert.DeserializeObject<List<PronestorMeetingRoom>>(json, PronestorModels.Converter.Settings);

        /// <summary>
        /// Protected, so subclasses can raise notifications with their own event args.
        /// </summary>
        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            // The null-conditional call reads the delegate once, so with no subscribers nothing
            // happens, and a handler removed on another thread cannot cause a null invocation.
            PropertyChanged?.Invoke(this, eventArgs);
        }
    }
}
