/*
 * Handles Firebase Cloud Messaging for the app. A refreshed device token is stored in
 * Bootstrapper.PushToken for later use. Every incoming message becomes a local notification, and
 * tapping it opens MainActivity with the message's data pairs passed as intent extras.
 */
namespace DALNONO.Mobile.Droid
{
    using Android.App;
    using Android.Content;
    using Android.Runtime;
    using AndroidX.Core.App;

    using DALNONO.Mobile.Core.DependencyInjection;
    using Firebase.Messaging;

    [Service]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class PacFirebaseMessageService : FirebaseMessagingService
    {
        /// <summary>
        /// Keeps the device's new push token; the app registers it with the backend when a portal loads.
        /// </summary>
        public override void OnNewToken(string token)
        {
            base.OnNewToken(token);
            Bootstrapper.PushToken = token;
        }

        public override void OnMessageReceived(RemoteMessage message)
        {
            base.OnMessageReceived(message);

            this.ShowMessage(message);
        }

        // Each call posts with the fixed notification id 0, so a new message replaces the one
        // still on screen.
        public void ShowMessage(RemoteMessage message)
        {
            // The notification part may be missing, as with data-only messages; the fallbacks
            // below then supply placeholder title and body text.
            RemoteMessage.Notification notification = message.GetNotification();

            Intent resultIntent = new Intent(this, typeof(MainActivity));
            // SingleTop reuses MainActivity when it is already on top instead of stacking a second
            // copy.
            resultIntent.SetFlags(ActivityFlags.SingleTop);

            // Every data pair is copied as a string extra so MainActivity can read the payload
            // when opened.
            foreach (string key in message.Data.Keys)
            {
                resultIntent.PutExtra(key, message.Data[key]);
            }

            // The fixed request code with UpdateCurrent means the newest message's extras
            // overwrite the earlier pending intent; OneShot lets it fire only once.
            PendingIntent resultPendingIntent = PendingIntent.GetActivity(
                this,
                MainActivity.NOTIFICATION_ID,
                resultIntent,
                PendingIntentFlags.OneShot | PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable);

            NotificationCompat.Builder notificationBuilder = new NotificationCompat.Builder(
                    this,
                    MainActivity.CHANNEL_ID)
                .SetContentTitle(notification?.Title ?? "No title")
                .SetContentText(notification?.Body ?? "No body")
                .SetContentIntent(resultPendingIntent)
                .SetColor(this.Resources.GetColor(Resource.Color.colorPrimary).ToArgb())
                .SetWhen(Java.Lang.JavaSystem.CurrentTimeMillis())
                .SetShowWhen(true)
                .SetSmallIcon(Resource.Mipmap.icon);
            notificationBuilder.SetDefaults((int)(NotificationDefaults.Vibrate | NotificationDefaults.Sound));

            // Build the notification:
            Notification notificationForUser = notificationBuilder.Build();

            // Get the notification manager:
            if (this.GetSystemService(NotificationService) is NotificationManager notificationManager)
                notificationManager.Notify(0, notificationForUser);
        }
    }
}
