using System.Collections.Generic;
using System.Linq;
using DALNONO.Mobile.Core.MyDeliveries;
using DALNONO.Mobile.Interfaces;

namespace DALNONO.Mobile.Views.MyDeliveries
{
    public static class NotificationsExtensions
    {
        /// <summary>
        /// One home feed widget per delivery notification that is not archived.
        /// </summary>
        public static IEnumerable<IWidget> ToWidgets(this Notifications notifications)
        {
            return (notifications?.Items ?? new List<NotificationsItem>())
                .Where(d => !d.Archived)
                .Select(d => (IWidget)new DeliveryWidget(d))
                .ToList();
        }
    }
}
