/*
 * Describes the shared app state: deliveries with their error and loading flags, delivery
 * notifications, the Firebase user, social updates keyed by string, liked updates, user names,
 * settings, module data and widgets. Every property has a setter, and PropertyChanged lets
 * listeners learn when values change.
 */
using System.Collections.Generic;
using DALNONO.Mobile.Core.MyDeliveries;
using DALNONO.Mobile.Core.Rest.Models;
using DALNONO.Mobile.Core.Services;
using DALNONO.Mobile.Core.Social.Models;
using DALNONO.Mobile.Interfaces;
using DALNONO.Mobile.ViewModels.Settings;
using User = DALNONO.Mobile.Core.Social.Models.User;
using System;
using System.ComponentModel;

namespace DALNONO.Mobile.StateStore
{
    public interface IAppState
    {        
        List<ConsignmentsItem> Deliveries { get; set; }
        Exception DeliveriesError { get; set; }
        List<NotificationsItem> DeliveryNotifications { get; set; }
        User FirebaseUser { get; set; }
        string FirebaseUserId { get; set; }
        bool HasDeliveries { get; set; }
        bool HasNews { get; set; }
        bool HasPAC { get; set; }
        bool IsLoadingDeliveries { get; set; }
        bool IsLoadingModules { get; set; }
        List<string> LikedUpdates { get; set; }
        ModuleState ModuleData { get; set; }
        List<ServiceUser> ServiceUsers { get; set; }
        NotificationSetting SmartFlowNotificationSetting { get; set; }
        Dictionary<string, Update> Updates { get; set; }
        Dictionary<string, UserName> UserNames { get; set; }
        UserSettings UserSettings { get; set; }
        WidgetCollection Widgets { get; set; }

        event PropertyChangedEventHandler PropertyChanged;

        void ResetWidgets();
        /// <summary>
        /// Widgets are supplied per module id, so each module can hand over its own set.
        /// </summary>
        void UpdateWidgets(string moduleId, IEnumerable<IWidget> widgets);
    }
}
