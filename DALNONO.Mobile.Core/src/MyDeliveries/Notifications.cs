/*
 * Bindable models for the notifications feed. NotificationBase holds the JSON fields every
 * notification shares and derives flags from Type and Status. Notifications is a counted page of
 * NotificationsItem. Each NotificationsItem adds a user, a consignment and an expanded state set
 * by the view. A setter also notifies the computed properties that read its field, so bound views
 * refresh derived text and flags together.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace DALNONO.Mobile.Core.MyDeliveries
{
    [Serializable]
    public class NotificationBase : BasePropertyChange
    {
        long id;
        [JsonProperty("id")]
        public long Id
        {
            get { return id; }
            set
            {
                if (id == value)
                    return;
                id = value;
                RaisePropertyChanged(PropertyNames.Id);
            }
        }

        string type;
        [JsonProperty("type")]
        public string Type
        {
            get { return type; }
            set
            {
                if (string.Equals(type, value, StringComparison.Ordinal))
                    return;
                type = value;
                // IsArrived and IsReminder are computed from Type and have no setters of their
                // own, so they are announced here.
                RaisePropertyChanged(PropertyNames.IsArrived);
                RaisePropertyChanged(PropertyNames.IsReminder);
                RaisePropertyChanged(PropertyNames.Type);
            }
        }

        string status;
        [JsonProperty("status")]
        public string Status
        {
            get { return status; }
            set
            {
                if (string.Equals(status, value, StringComparison.Ordinal))
                    return;
                status = value;
                // Archived is computed from Status, so it is announced with it.
                RaisePropertyChanged(PropertyNames.Archived);
                RaisePropertyChanged(PropertyNames.Status);
            }
        }
        /// <summary>
        /// These compare without regard to case, so "arrived", "ARRIVED" and "Arrived" all match. A
        /// missing Type or Status reads as false.
        /// </summary>
        public bool IsArrived =>Type?.Equals("Arrived", StringComparison.InvariantCultureIgnoreCase) ?? false;
        public bool IsReminder =>Type?.Equals("Reminder", StringComparison.InvariantCultureIgnoreCase) ?? false;
        public bool Archived =>Status?.Equals("Archived", StringComparison.InvariantCultureIgnoreCase) ?? false;

        DateTime eventDate;
        [JsonProperty("eventDate")]
        public DateTime EventDate
        {
            get { return eventDate; }
            set
            {
                if (DateTime.Equals(eventDate, value))
                    return;
                eventDate = value;
                // EventDateString is derived from EventDate, so it is announced too.
                RaisePropertyChanged(PropertyNames.EventDateString);
                RaisePropertyChanged(PropertyNames.EventDate);
            }
        }
        /// <summary>
        /// Uses a 24-hour clock with no seconds or time zone.
        /// </summary>
        public string EventDateString => EventDate.ToString("yyyy-MM-dd HH:mm");

    }

    [Serializable]
    public class Notifications : BasePropertyChange
    {
        long totalCount;
        [JsonProperty("totalCount")]
        public long TotalCount
        {
            get { return totalCount; }
            set
            {
                if (totalCount == value)
                    return;
                totalCount = value;
                RaisePropertyChanged(PropertyNames.TotalCount);
            }
        }

        List<NotificationsItem> items;
        [JsonProperty("items")]
        public List<NotificationsItem> Items
        {
            get { return items; }
            set
            {
                // Reference comparison, so changes made inside the same list raise nothing.
                if (Items == value)
                    return;
                items = value;
                RaisePropertyChanged(PropertyNames.Items);
            }
        }
    }

    [Serializable]
    public class NotificationsItem : NotificationBase
    {
        /// <summary>
        /// Typed as the bindable User, not the ServiceUser class with the same name in this
        /// namespace.
        /// </summary>
        User serviceUser;
        [JsonProperty("serviceUser")]
        public User ServiceUser
        {
            get { return serviceUser; }
            set
            {
                if (object.Equals(serviceUser, value))
                    return;
                serviceUser = value;
                RaisePropertyChanged(PropertyNames.ServiceUser);
            }
        }

        bool isExpanded;
        /// <summary>
        /// Has no JsonProperty attribute. IsExpandedAndIsPackage reads it, hence the second
        /// notification.
        /// </summary>
        public bool IsExpanded
        {
            get { return isExpanded; }
            set
            {
                if (isExpanded == value)
                    return;
                isExpanded = value;
                RaisePropertyChanged(PropertyNames.IsExpandedAndIsPackage);
                RaisePropertyChanged(PropertyNames.IsExpanded);
            }
        }
        /// <summary>
        /// True only when a consignment with a non-empty Url exists, the item is expanded, and the
        /// consignment reports IsParcel. A null IsParcel counts as false.
        /// </summary>
        public bool IsExpandedAndIsPackage
        {
            get
            {
                if (string.IsNullOrEmpty(Consignment?.Url))
                {
                    return false;
                }
                if (IsExpanded)
                {
                    return Consignment?.IsParcel ?? false;
                }
                return false;
            }
        }
        public string Title
        {
            get
            {
                if (IsReminder)
                {
                    // A null consignment or consignment Type becomes an empty word, and Trim removes
                    // the spaces left at the ends, e.g. Type "Parcel" gives "Reminder - you got a
                    // parcel to pick-up".
                    return $"Reminder - you got a {Consignment?.Type?.ToLower() ?? ""} to pick-up".Trim();
                }
                else
                {
                    // Lower-cases both words, e.g. consignment Type "Parcel" and Type "Arrived"
                    // give "New parcel arrived". With both missing, only "New" is left after Trim.
                    return $"New {Consignment?.Type?.ToLower() ?? ""} {Type?.ToLower() ?? ""}".Trim();
                }
            }
        }
        Consignment consignment;
        [JsonProperty("consignment")]
        public Consignment Consignment
        {
            get { return consignment; }
            set
            {
                if (object.Equals(consignment, value))
                    return;
                consignment = value;
                // Title and IsExpandedAndIsPackage both read Consignment, so they are refreshed
                // with it.
                RaisePropertyChanged(PropertyNames.IsExpandedAndIsPackage);
                RaisePropertyChanged(PropertyNames.Title);
                RaisePropertyChanged(PropertyNames.Consignment);
            }
        }
    }
}
