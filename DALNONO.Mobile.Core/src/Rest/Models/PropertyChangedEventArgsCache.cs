/*
 * Holds one prebuilt PropertyChangedEventArgs per notified property name, so raising a change
 * reuses a static instance instead of allocating a new one each time. One instance can be shared
 * by every sender and thread because its PropertyName is read-only. Each string must equal the
 * raised property's name exactly, including case. Bindings match by that string, so a misspelled
 * name leaves views showing stale values without any error.
 */
using System.ComponentModel;

namespace DALNONO.Mobile.Core.Rest.Models
{
    /// <summary>
    /// One shared PropertyChangedEventArgs per property of the portal, module and food models.
    /// </summary>
    internal static class PropertyChangedEventArgsCache
    {
        /// <summary>
        /// The names PrimaryColor through BackgroundImageUrl match the properties of those names.
        /// Code is a different string from PortalCode, so raising Code does not refresh a binding
        /// to PortalCode.
        /// </summary>
        internal static readonly PropertyChangedEventArgs PrimaryColor = new PropertyChangedEventArgs("PrimaryColor");
        internal static readonly PropertyChangedEventArgs SecondaryColorFirst = new PropertyChangedEventArgs("SecondaryColorFirst");
        internal static readonly PropertyChangedEventArgs SecondaryColorSecond = new PropertyChangedEventArgs("SecondaryColorSecond");
        internal static readonly PropertyChangedEventArgs Name = new PropertyChangedEventArgs("Name");
        internal static readonly PropertyChangedEventArgs Code = new PropertyChangedEventArgs("Code");
        internal static readonly PropertyChangedEventArgs LocationLongitude = new PropertyChangedEventArgs("LocationLongitude");
        internal static readonly PropertyChangedEventArgs LocationLatitude = new PropertyChangedEventArgs("LocationLatitude");
        internal static readonly PropertyChangedEventArgs LogoImageUrl = new PropertyChangedEventArgs("LogoImageUrl");
        internal static readonly PropertyChangedEventArgs BackgroundImageUrl = new PropertyChangedEventArgs("BackgroundImageUrl");
        /// <summary>
        /// These are kept verbatim, so a binding to GetBadgeNumber updates only when this exact
        /// string is raised.
        /// </summary>
        internal static readonly PropertyChangedEventArgs Modules = new PropertyChangedEventArgs("Modules");
        internal static readonly PropertyChangedEventArgs PageType = new PropertyChangedEventArgs("PageType");
        internal static readonly PropertyChangedEventArgs WidgetType = new PropertyChangedEventArgs("WidgetType");
        internal static readonly PropertyChangedEventArgs Instance = new PropertyChangedEventArgs("Instance");
        internal static readonly PropertyChangedEventArgs Icon = new PropertyChangedEventArgs("Icon");
        internal static readonly PropertyChangedEventArgs Action = new PropertyChangedEventArgs("Action");
        internal static readonly PropertyChangedEventArgs GetBadgeNumber = new PropertyChangedEventArgs("GetBadgeNumber");
        internal static readonly PropertyChangedEventArgs HasBadge = new PropertyChangedEventArgs("HasBadge");
        internal static readonly PropertyChangedEventArgs Type = new PropertyChangedEventArgs("Type");
        internal static readonly PropertyChangedEventArgs ShowInPrimaryNavigation = new PropertyChangedEventArgs("ShowInPrimaryNavigation");
        internal static readonly PropertyChangedEventArgs ShowInSecondaryNavigation = new PropertyChangedEventArgs("ShowInSecondaryNavigation");
        internal static readonly PropertyChangedEventArgs ShowAsWidget = new PropertyChangedEventArgs("ShowAsWidget");
        internal static readonly PropertyChangedEventArgs Metadata = new PropertyChangedEventArgs("Metadata");
        internal static readonly PropertyChangedEventArgs HasMultipleItems = new PropertyChangedEventArgs("HasMultipleItems");
        /// <summary>
        /// FoodSecond and Food are distinct strings, so raising one does not notify bindings to the
        /// other.
        /// </summary>
        internal static readonly PropertyChangedEventArgs FoodSecond = new PropertyChangedEventArgs("FoodSecond");
        internal static readonly PropertyChangedEventArgs Food = new PropertyChangedEventArgs("Food");
        internal static readonly PropertyChangedEventArgs Languages = new PropertyChangedEventArgs("Languages");
        /// <summary>
        /// A new notified property needs one more field here that carries its exact name.
        /// </summary>
        internal static readonly PropertyChangedEventArgs DayNumber = new PropertyChangedEventArgs("DayNumber");
    }
}
