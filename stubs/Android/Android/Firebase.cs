// Stands in for the Firebase bindings (Xamarin.Firebase.Common, Xamarin.Firebase.Messaging): the app object and
// the messaging service that the device hands pushes to.
using System.Collections.Generic;
using Android.App;
using Android.Content;

namespace Firebase
{
    public class FirebaseApp : Java.Lang.Object
    {
        public static FirebaseApp Instance { get; private set; }

        public static FirebaseApp InitializeApp(Context context) => Instance ?? (Instance = new FirebaseApp());
    }
}

namespace Firebase.Messaging
{
    /// <summary>
    /// A push as received: its notification part (if any) and its data pairs.
    /// </summary>
    public class RemoteMessage : Java.Lang.Object
    {
        readonly Notification notification;

        public RemoteMessage(IDictionary<string, string> data, string title = null, string body = null)
        {
            Data = data ?? new Dictionary<string, string>();
            notification = title == null && body == null ? null : new Notification { Title = title, Body = body };
        }

        public IDictionary<string, string> Data { get; }

        public Notification GetNotification() => notification;

        public class Notification : Java.Lang.Object
        {
            public string Title { get; set; }

            public string Body { get; set; }
        }
    }

    public class FirebaseMessagingService : Service
    {
        public virtual void OnMessageReceived(RemoteMessage message)
        {
        }

        public virtual void OnNewToken(string token)
        {
        }
    }
}
