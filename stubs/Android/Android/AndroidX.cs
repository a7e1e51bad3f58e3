// Stands in for AndroidX (AppCompat, Core) of the Xamarin.AndroidX bindings.
using Android.App;
using Android.Content;

namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : Activity
    {
    }
}

namespace AndroidX.Core.App
{
    public static class NotificationCompat
    {
        /// <summary>
        /// Builds a notification of a channel.
        /// </summary>
        public class Builder : Java.Lang.Object
        {
            readonly Notification notification;

            public Builder(Context context, string channelId)
            {
                notification = new Notification { ChannelId = channelId };
            }

            public Builder SetContentTitle(string title) => Set(() => notification.Title = title);

            public Builder SetContentText(string text) => Set(() => notification.Text = text);

            public Builder SetContentIntent(PendingIntent intent) => Set(() => notification.ContentIntent = intent);

            public Builder SetColor(int argb) => Set(() => notification.Color = argb);

            public Builder SetWhen(long when) => Set(() => notification.When = when);

            public Builder SetShowWhen(bool show) => Set(() => notification.ShowWhen = show);

            public Builder SetSmallIcon(int icon) => Set(() => notification.SmallIcon = icon);

            public Builder SetDefaults(int defaults) => Set(() => notification.Defaults = defaults);

            public Notification Build() => notification;

            Builder Set(System.Action set)
            {
                set();
                return this;
            }
        }
    }
}

namespace AndroidX.Core.Content
{
    /// <summary>
    /// Only its name: the head imports the namespace.
    /// </summary>
    public static class ContextCompat
    {
    }
}

namespace AndroidX.Core.View
{
    /// <summary>
    /// Only its name: the head imports the namespace.
    /// </summary>
    public static class ViewCompat
    {
    }
}
