/*
 * Holds the app's shared state (deliveries, modules, user data, liked updates and the home feed)
 * as settable properties, plus the feed's widgets grouped by the module that gave them.
 * ResetWidgets and UpdateWidgets change the feed under one lock, so concurrent calls cannot
 * interleave their edits to the per-module lists and the shared Widgets collection. UpdateWidgets
 * compares a module's new widgets with its last ones, so the feed changes by single adds and
 * removes instead of being rebuilt.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DALNONO.Mobile.Core.MyDeliveries;
using DALNONO.Mobile.Core.Rest.Models;
using DALNONO.Mobile.Core.Services;
using DALNONO.Mobile.Core.Social.Models;
using DALNONO.Mobile.Interfaces;
using DALNONO.Mobile.ViewModels.Settings;
using TinyPubSubLib;
using User = DALNONO.Mobile.Core.Social.Models.User;

namespace DALNONO.Mobile.StateStore
{
    /// <summary>
    /// The shared app state. Every setter raises PropertyChanged (woven by PropertyChanged.Fody).
    /// </summary>
    public class AppState : IAppState, INotifyPropertyChanged
    {
        private readonly object widgetLock = new object();
        /// <summary>
        /// The widgets each module last gave, keyed by module id, so UpdateWidgets can compare
        /// against them; Widgets holds all modules' widgets together.
        /// </summary>
        private readonly Dictionary<string, List<IWidget>> moduleWidgets = new Dictionary<string, List<IWidget>>();

        public event PropertyChangedEventHandler PropertyChanged;

        public List<ConsignmentsItem> Deliveries { get; set; }
        public Exception DeliveriesError { get; set; }
        public List<NotificationsItem> DeliveryNotifications { get; set; }
        public User FirebaseUser { get; set; }
        public string FirebaseUserId { get; set; }
        public bool HasDeliveries { get; set; }
        public bool HasNews { get; set; }
        public bool HasPAC { get; set; }
        public bool IsLoadingDeliveries { get; set; }
        public bool IsLoadingModules { get; set; }
        public List<string> LikedUpdates { get; set; } = new List<string>();
        public ModuleState ModuleData { get; set; } = new ModuleState();
        public List<ServiceUser> ServiceUsers { get; set; }
        public NotificationSetting SmartFlowNotificationSetting { get; set; }
        public Dictionary<string, Update> Updates { get; set; } = new Dictionary<string, Update>();
        public Dictionary<string, UserName> UserNames { get; set; } = new Dictionary<string, UserName>();
        public UserSettings UserSettings { get; set; }
        public WidgetCollection Widgets { get; set; } = new WidgetCollection();

        /// <summary>
        /// Empties the feed and tells the widget list to clear itself.
        /// </summary>
        public void ResetWidgets()
        {
            lock (widgetLock)
            {
                moduleWidgets.Clear();
                Widgets.Clear();
            }

            // Published after the lock is released, so subscribers to the reset do not run while
            // holding it.
            TinyPubSub.Publish("widgetReset");
        }

        /// <summary>
        /// Replaces the module's widgets in the feed: widgets no longer given are removed, new ones
        /// added, unchanged ones left in place.
        /// </summary>
        public void UpdateWidgets(string moduleId, IEnumerable<IWidget> widgets)
        {
            lock (widgetLock)
            {
                // A null widget sequence counts as empty, so it removes all of the module's
                // widgets from the feed.
                var newWidgets = widgets?.ToList() ?? new List<IWidget>();
                moduleWidgets.TryGetValue(moduleId, out var oldWidgets);
                // A module seen for the first time has no old list, so every widget it gives is
                // added.
                oldWidgets = oldWidgets ?? new List<IWidget>();
                // Contains uses the widgets' equality: old [A, B] and new [B, C] removes A, adds C
                // and leaves B where it already was in the feed.
                foreach (var widget in oldWidgets.Where(d => !newWidgets.Contains(d)))
                {
                    Widgets.Remove(widget);
                }

                foreach (var widget in newWidgets.Where(d => !oldWidgets.Contains(d)))
                {
                    Widgets.Add(widget);
                }

                // The new list becomes the reference for this module's next update.
                moduleWidgets[moduleId] = newWidgets;
            }
        }
    }
}
