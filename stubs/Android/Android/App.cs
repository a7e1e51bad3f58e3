// Stands in for Android.App of Mono.Android: activities and their lifecycle, services, dialogs and notifications.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.App
{
    public enum Result
    {
        Canceled = 0,
        Ok = -1,
        FirstUser = 1,
    }

    /// <summary>
    /// The app's process-wide context.
    /// </summary>
    public class Application : Context
    {
        public static Application Current { get; } = new Application();

        public static Context Context => Current;

        public override Context ApplicationContext => this;
    }

    /// <summary>
    /// One screen of the app. The device (Phone) calls the lifecycle methods on the main thread.
    /// </summary>
    public class Activity : Context
    {
        /// <summary>
        /// Set by the device: starts (or brings forward) the activity an intent names.
        /// </summary>
        public static Action<Intent> Launch;

        public Application Application => Application.Current;

        public Intent Intent { get; set; } = new Intent(Intent.ActionMain);

        public bool IsFinishing { get; private set; }

        public int ThemeResId { get; private set; }

        public View ContentView { get; private set; }

        public void SetTheme(int resId) => ThemeResId = resId;

        public void SetContentView(View view) => ContentView = view;

        public void RunOnUiThread(Action action) => Looper.MainLooper.Post(action);

        /// <summary>
        /// Ends this activity; the device then stops it.
        /// </summary>
        public virtual void Finish()
        {
            IsFinishing = true;
            Finished?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler Finished;

        public virtual void OnBackPressed() => Finish();

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Content.PM.Permission[] grantResults)
        {
        }

        /// <summary>
        /// Entry points of the device into the protected lifecycle.
        /// </summary>
        public void PerformCreate(Bundle state) => OnCreate(state);

        public void PerformStart() => OnStart();

        public void PerformResume() => OnResume();

        public void PerformPause() => OnPause();

        public void PerformStop() => OnStop();

        public void PerformDestroy() => OnDestroy();

        public void PerformNewIntent(Intent intent) => OnNewIntent(intent);

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        protected virtual void OnNewIntent(Intent intent)
        {
        }

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }
    }

    /// <summary>
    /// A background component (the push service).
    /// </summary>
    public class Service : Context
    {
    }

    /// <summary>
    /// A window over the activity; it keeps its content and whether it is showing.
    /// </summary>
    public class Dialog : Java.Lang.Object
    {
        public Dialog(Context context, int themeResId)
        {
            Context = context;
        }

        public Context Context { get; }

        public bool IsShowing { get; private set; }

        public List<View> Content { get; } = new List<View>();

        public virtual void OnBackPressed() => Dismiss();

        /// <summary>
        /// The dialogs showing, oldest first (the device shows them over the activity).
        /// </summary>
        public static List<Dialog> Shown { get; } = new List<Dialog>();

        public void Show()
        {
            IsShowing = true;
            Shown.Add(this);
        }

        public void Dismiss()
        {
            IsShowing = false;
            Shown.Remove(this);
        }

        public void AddContentView(View view, ViewGroup.LayoutParams layoutParams)
        {
            view.LayoutParameters = layoutParams;
            Content.Add(view);
        }
    }

    public enum NotificationImportance
    {
        Low = 2,
        Default = 3,
        High = 4,
    }

    [Flags]
    public enum NotificationDefaults
    {
        Sound = 1,
        Vibrate = 2,
        Lights = 4,
    }

    [Flags]
    public enum PendingIntentFlags
    {
        OneShot = 0x40000000,
        UpdateCurrent = 0x8000000,
        Immutable = 0x4000000,
    }

    /// <summary>
    /// An intent the system sends later for the app (when a notification is tapped).
    /// </summary>
    public class PendingIntent : Java.Lang.Object
    {
        public Intent Intent { get; private set; }

        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) =>
            new PendingIntent { Intent = intent };

        public void Send() => Activity.Launch?.Invoke(Intent);
    }

    /// <summary>
    /// A notification as built by NotificationCompat.Builder.
    /// </summary>
    public class Notification : Java.Lang.Object
    {
        public string ChannelId { get; set; }

        public string Title { get; set; }

        public string Text { get; set; }

        public PendingIntent ContentIntent { get; set; }

        public int Color { get; set; }

        public long When { get; set; }

        public bool ShowWhen { get; set; }

        public int SmallIcon { get; set; }

        public int Defaults { get; set; }

        public override string ToString() => Title + ": " + Text;
    }

    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id;
            Name = name;
            Importance = importance;
        }

        public string Id { get; }

        public string Name { get; }

        public NotificationImportance Importance { get; }

        public string Description { get; set; }
    }

    /// <summary>
    /// Keeps the channels created and the notifications posted (by id, a repost replaces).
    /// </summary>
    public class NotificationManager : Java.Lang.Object
    {
        public Dictionary<string, NotificationChannel> Channels { get; } = new Dictionary<string, NotificationChannel>();

        public Dictionary<int, Notification> Posted { get; } = new Dictionary<int, Notification>();

        public void CreateNotificationChannel(NotificationChannel channel) => Channels[channel.Id] = channel;

        public void Notify(int id, Notification notification)
        {
            lock (Posted)
            {
                Posted[id] = notification;
            }
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }

        public bool MainLauncher { get; set; }

        public string Theme { get; set; }

        public string Icon { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public bool Exported { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; }

        public string[] Categories { get; set; }

        public string DataHost { get; set; }

        public string DataScheme { get; set; }

        public string DataPathPrefix { get; set; }
    }
}
