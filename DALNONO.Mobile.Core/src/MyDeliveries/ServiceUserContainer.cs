/*
 * JSON shapes for service users. ServiceUsersContainer wraps a ServiceUserList of ServiceUser
 * records plus two notification settings. ServiceUser and ServiceUserList are plain auto-property
 * classes with no change notification. The container's setters notify only when object.Equals sees
 * a change.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace DALNONO.Mobile.Core.MyDeliveries
{
    [Serializable]
    public class ServiceUser
    {
        [JsonProperty("id")]
        public long Id { get; set; }

        [JsonProperty("contract")]
        public Contract Contract { get; set; }

        /// <summary>
        /// Required.AllowNull makes Newtonsoft.Json fail when "assignee" is absent from the JSON.
        /// An explicit null is accepted and leaves Assignee null.
        /// </summary>
        [JsonProperty("assignee", Required = Required.AllowNull)]
        public SubstituteUser Assignee { get; set; }

        /// <summary>
        /// Nullable, so a missing or null end date deserializes to null without error.
        /// </summary>
        [JsonProperty("assigneeEndDate")]
        public DateTime? AssigneeEndDate { get; set; }

        [JsonProperty("isAssignee")]
        public bool IsAssignee { get; set; }

        [JsonProperty("firstName")]
        public string FirstName { get; set; }

        [JsonProperty("lastName")]
        public string LastName { get; set; }

        [JsonProperty("phoneNumber")]
        public string PhoneNumber { get; set; }

        [JsonProperty("referenceId")]
        public string ReferenceId { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }
    }
    [Serializable]
    public class ServiceUsersContainer : BasePropertyChange
    {
        #region ServiceUsers

        ServiceUserList serviceUsers;
        [JsonProperty("serviceUsers")]
        public ServiceUserList ServiceUsers
        {
            get { return serviceUsers; }
            set
            {
                if (object.Equals(serviceUsers, value))
                    return;
                serviceUsers = value;
                RaisePropertyChanged(PropertyNames.ServiceUsers);
            }
        }
        #endregion

        #region NotifyByApp
        /// <summary>
        /// NotifyByApp and NotifyByEmail are typed object and keep whatever value the deserializer
        /// produces. object.Equals treats two nulls as equal, so null to null raises nothing.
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
        #endregion

        #region NotifyByEmail
        object notifyByEmail;
        [JsonProperty("notifyByEmail")]
        public object NotifyByEmail
        {
            get { return notifyByEmail; }
            set
            {
                if (object.Equals(notifyByEmail, value))
                    return;
                notifyByEmail = value;
                RaisePropertyChanged(PropertyNames.NotifyByEmail);
            }
        }
        #endregion
    }
    [Serializable]
    public class ServiceUserList
    {
        [JsonProperty("items")]
        public List<ServiceUser> Items { get; set; }
    }
}
