/*
 * Bindable JSON model of a person, used as NotificationsItem.ServiceUser. Each setter returns when
 * the value is unchanged; strings use ordinal comparison. Otherwise it stores the value and
 * notifies. The first-name and last-name setters also notify Name, since Name is built from both.
 */
using Newtonsoft.Json;
using System;

namespace DALNONO.Mobile.Core.MyDeliveries
{
    [Serializable]
    public class User : BasePropertyChange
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

        string firstName;
        [JsonProperty("firstName")]
        public string FirstName
        {
            get { return firstName; }
            set
            {
                // Ordinal comparison treats "a" and "A" as different, so a case-only change still
                // notifies. Null matches only null.
                if (string.Equals(firstName, value, StringComparison.Ordinal))
                    return;
                firstName = value;
                // Name is computed from FirstName and LastName, so it is announced on every real
                // change to either.
                RaisePropertyChanged(PropertyNames.Name);
                RaisePropertyChanged(PropertyNames.FirstName);
            }
        }

        string lastName;
        [JsonProperty("lastName")]
        public string LastName
        {
            get { return lastName; }
            set
            {
                if (string.Equals(lastName, value, StringComparison.Ordinal))
                    return;
                lastName = value;
                RaisePropertyChanged(PropertyNames.Name);
                RaisePropertyChanged(PropertyNames.LastName);
            }
        }
        /// <summary>
        /// Joined with one space and not trimmed. A null LastName leaves a trailing space, and two
        /// nulls give a single space.
        /// </summary>
        public string Name => $"{FirstName} {LastName}";

        string phoneNumber;
        [JsonProperty("phoneNumber")]
        public string PhoneNumber
        {
            get { return phoneNumber; }
            set
            {
                if (string.Equals(phoneNumber, value, StringComparison.Ordinal))
                    return;
                phoneNumber = value;
                RaisePropertyChanged(PropertyNames.PhoneNumber);
            }
        }

        string referenceId;
        [JsonProperty("referenceId")]
        public string ReferenceId
        {
            get { return referenceId; }
            set
            {
                if (string.Equals(referenceId, value, StringComparison.Ordinal))
                    return;
                referenceId = value;
                RaisePropertyChanged(PropertyNames.ReferenceId);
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
                RaisePropertyChanged(PropertyNames.Status);
            }
        }

        /// <summary>
        /// Typed object, so it holds whatever the deserializer produces for this field.
        /// object.Equals accepts null on either side.
        /// </summary>
        object notifyByApp;
        [JsonProperty("notifyByApp")]
        public object NotifyByApp
        {
            get { return notifyByApp; }
            set
            {
                if (object.Equals(notifyByApp, value))
                    return;
                notifyByApp = value;
                RaisePropertyChanged(PropertyNames.NotifyByApp);
            }
        }

        string email;
        [JsonProperty("email")]
        public string Email
        {
            get { return email; }
            set
            {
                if (string.Equals(email, value, StringComparison.Ordinal))
                    return;
                email = value;
                RaisePropertyChanged(PropertyNames.Email);
            }
        }
    }
}
