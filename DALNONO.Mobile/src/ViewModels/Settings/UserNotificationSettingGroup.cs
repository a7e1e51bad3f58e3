/*
 * Holds notification setting rows as a list, together with a group name that is set once at
 * construction and cannot change.
 */
using System.Collections.Generic;

namespace DALNONO.Mobile.ViewModels.Settings
{
    /// <summary>
    /// A titled group of notification rows.
    /// </summary>
    public class UserNotificationSettingGroup : List<UserNotificationSetting>
    {
        /// <summary>
        /// The base List constructor copies the given items, so later changes to that list do not
        /// reach this group; null throws ArgumentNullException.
        /// </summary>
        public UserNotificationSettingGroup(string name, List<UserNotificationSetting> items) : base(items)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
