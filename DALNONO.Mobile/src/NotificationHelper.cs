using System;
using Xamarin.Forms;

namespace DALNONO.Mobile
{
    /// <summary>
    /// Keeps the notification the app was opened from until the home feed can show it.
    /// </summary>
    public static class NotificationHelper
    {
        private static NotificationData currentData;
        private static BaseNotification currentNotification;

        public static void OnOpenFromNotification(NotificationData data, BaseNotification notification)
        {
            currentData = data;
            currentNotification = notification;
        }

        /// <summary>
        /// Opens the pending notification once, on the main thread.
        /// </summary>
        public static void HandleCurrentNotification(INavigation navigation)
        {
            var data = currentData;
            var notification = currentNotification;
            if (data == null || notification == null || navigation == null)
            {
                return;
            }

            currentData = null;
            currentNotification = null;
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    await notification.Open(navigation, data);
                }
                catch (Exception e)
                {
                    ExceptionHelper.HandleSilent(e, "Open from notification");
                }
            });
        }
    }
}
