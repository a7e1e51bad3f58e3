// Part of the device stand-in (no Android type): the phone that runs the app's launcher activity through its
// lifecycle on the main thread, shows the screen as text and takes taps, typing and the back button. The Device
// program drives it from standard input; tests drive it in code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Firebase.Messaging;
using Xamarin.Essentials;

namespace Android
{
    /// <summary>
    /// The stand-in phone. One per process (Forms is process-wide); Start returns the running one.
    /// </summary>
    public sealed class Phone
    {
        static readonly XNamespace Ns = "http://schemas.android.com/apk/res/android";
        static readonly List<string> opened = new List<string>();
        readonly Assembly app;
        readonly Stack<Activity> activities = new Stack<Activity>();
        Timer refresh;
        string last;

        Phone(Assembly app)
        {
            this.app = app;
        }

        public static Phone Current { get; private set; }

        /// <summary>
        /// Raised (off the main thread's callers) with the new screen text whenever it changes.
        /// </summary>
        public event Action<string> Changed;

        /// <summary>
        /// Raised with "kind: address" when the app opens something (browser, launcher, email, uri).
        /// </summary>
        public static event Action<string> OpenedSomething;

        /// <summary>
        /// What the app opened, as "kind: address", oldest first.
        /// </summary>
        public static IReadOnlyList<string> Opened
        {
            get
            {
                lock (opened)
                {
                    return opened.ToList();
                }
            }
        }

        public Activity Activity => activities.Count > 0 ? activities.Peek() : null;

        public bool IsRunning => Activity != null;

        /// <summary>
        /// The push token the device handed to the app's messaging service.
        /// </summary>
        public string PushToken { get; private set; }

        /// <summary>
        /// The notifications posted by the app.
        /// </summary>
        public IReadOnlyList<Notification> Notifications => Looper.MainLooper.Run(() =>
            ((NotificationManager)Application.Current.GetSystemService(Context.NotificationService)).Posted.Values.ToList());

        /// <summary>
        /// The screen as text.
        /// </summary>
        public string Screen => Looper.MainLooper.Run(() => Capture().ToString());

        /// <summary>
        /// Starts app (the Android head's assembly): its launcher activity, from AndroidManifest.xml in the app's
        /// folder or else the [Activity(MainLauncher = true)] class, is created, started and resumed; then the
        /// messaging service gets the device's push token.
        /// </summary>
        public static Phone Start(Assembly app)
        {
            if (Current?.IsRunning == true)
            {
                return Current;
            }

            var phone = Current = new Phone(app);
            DeviceHooks.OsVersion = new Version(11, 0);
            var manifest = ReadManifest(app);
            DeviceHooks.VersionString = (string)manifest?.Root.Attribute(Ns + "versionName") ?? DeviceHooks.VersionString;
            DeviceHooks.BuildString = (string)manifest?.Root.Attribute(Ns + "versionCode") ?? DeviceHooks.BuildString;
            Activity.Launch = intent => Looper.MainLooper.Post(() => phone.Launch(intent));
            Looper.MainLooper.Run(() =>
            {
                phone.Launch(new Intent(Intent.ActionMain) { Component = Launcher(app, manifest) });
                phone.Messaging().OnNewToken(phone.PushToken = "fcm-" + Guid.NewGuid().ToString("N"));
                return 0;
            });
            phone.refresh = new Timer(_ =>
            {
                // One refresh waits on the main thread at a time.
                if (Interlocked.Exchange(ref phone.refreshing, 1) == 0)
                {
                    Looper.MainLooper.Post(() => { phone.refreshing = 0; phone.Refresh(); });
                }
            }, null, 100, 200);
            return phone;
        }

        /// <summary>
        /// Shows on the device what the app opened (the browser, launcher, e-mail or an uri).
        /// </summary>
        public static void Open(string kind, Uri uri)
        {
            lock (opened)
            {
                opened.Add(kind + ": " + uri);
            }

            OpenedSomething?.Invoke(kind + ": " + uri);
        }

        /// <summary>
        /// Taps the element showing text (a button, a tab, a row, a switch, a dialog button...).
        /// </summary>
        public string Tap(string text) => Looper.MainLooper.Run(() =>
            Capture().Tap(text) ?? throw new InvalidOperationException("Nothing to tap named '" + text + "' on:\n" + Capture()));

        /// <summary>
        /// Types text into the field whose placeholder, title or x:Name is field (then the keyboard's Done).
        /// </summary>
        public void Type(string field, string text) => Looper.MainLooper.Run(() =>
            Capture().Type(field, text) ? 0 : throw new InvalidOperationException("No field '" + field + "' on:\n" + Capture()));

        /// <summary>
        /// The back button: closes an open dialog, else goes to the activity (which may finish).
        /// </summary>
        public void Back() => Looper.MainLooper.Run(() =>
        {
            if (!Android.Screen.CancelDialog())
            {
                Activity?.OnBackPressed();
            }

            return 0;
        });

        /// <summary>
        /// Waits until the screen shows text; returns the screen, or throws TimeoutException with it.
        /// </summary>
        public string WaitFor(string text, TimeSpan? timeout = null)
        {
            var end = DateTime.UtcNow + (timeout ?? TimeSpan.FromSeconds(15));
            string screen;
            while ((screen = Screen).IndexOf(text, StringComparison.OrdinalIgnoreCase) < 0)
            {
                if (DateTime.UtcNow > end)
                {
                    throw new TimeoutException("'" + text + "' not shown; the screen is:\n" + screen);
                }

                Thread.Sleep(100);
            }

            return screen;
        }

        /// <summary>
        /// Hands a push to the app's messaging service (the manifest's com.google.firebase.MESSAGING_EVENT service).
        /// </summary>
        public void Push(IDictionary<string, string> data, string title = null, string body = null) => Looper.MainLooper.Run(() =>
        {
            Messaging().OnMessageReceived(new RemoteMessage(data, title, body));
            return 0;
        });

        /// <summary>
        /// A new instance of the app's messaging service, as the system creates one for each event.
        /// </summary>
        FirebaseMessagingService Messaging() => (FirebaseMessagingService)Activator.CreateInstance(
            app.GetTypes().First(t => typeof(FirebaseMessagingService).IsAssignableFrom(t) && !t.IsAbstract));

        /// <summary>
        /// Runs action on the main thread.
        /// </summary>
        public T Run<T>(Func<T> action) => Looper.MainLooper.Run(action);

        /// <summary>
        /// Leaves the app: the activities are paused, stopped and destroyed.
        /// </summary>
        public void Quit() => Looper.MainLooper.Run(() =>
        {
            while (activities.Count > 0)
            {
                Close();
            }

            refresh?.Dispose();

            // The app's process ends with it, and so do its running animations (endless ones too) and open dialogs.
            Xamarin.Forms.Internals.Ticker.SetDefault(null);
            Dialog.Shown.Clear();
            while (Android.Screen.CancelDialog())
            {
            }
            return 0;
        });

        Screen Capture() => Android.Screen.Capture(Activity);

        int refreshing;

        void Refresh()
        {
            if (!IsRunning)
            {
                return;
            }

            var screen = Capture().ToString();
            if (screen != last)
            {
                last = screen;
                Changed?.Invoke(screen);
            }
        }

        /// <summary>
        /// Starts the activity an intent names; one of the type on top gets the intent through OnNewIntent.
        /// </summary>
        void Launch(Intent intent)
        {
            var type = intent.Component ?? Activity?.GetType();
            if (Activity != null && Activity.GetType() == type)
            {
                Activity.PerformNewIntent(intent);
                return;
            }

            Activity?.PerformPause();
            var activity = (Activity)Activator.CreateInstance(type);
            activity.Intent = intent;
            activity.Finished += (s, e) => Looper.MainLooper.Post(() =>
            {
                if (Activity == activity)
                {
                    Close();
                    Activity?.PerformResume();
                }
            });
            activities.Push(activity);
            activity.PerformCreate(new Bundle());
            activity.PerformStart();
            activity.PerformResume();
        }

        void Close()
        {
            var activity = activities.Pop();
            activity.PerformPause();
            activity.PerformStop();
            activity.PerformDestroy();
            if (activities.Count == 0)
            {
                Closed?.Invoke();
            }
        }

        /// <summary>
        /// Raised when the last activity has closed (the app has ended).
        /// </summary>
        public event Action Closed;

        static XDocument ReadManifest(Assembly app)
        {
            var file = Path.Combine(Path.GetDirectoryName(app.Location), "AndroidManifest.xml");
            return File.Exists(file) ? XDocument.Load(file) : null;
        }

        static Type Launcher(Assembly app, XDocument manifest)
        {
            var name = manifest?.Descendants("activity")
                .FirstOrDefault(a => a.Descendants("action").Any(e => (string)e.Attribute(Ns + "name") == Intent.ActionMain)
                    && a.Descendants("category").Any(e => (string)e.Attribute(Ns + "name") == Intent.CategoryLauncher))
                ?.Attribute(Ns + "name")?.Value;
            var types = app.GetTypes().Where(t => typeof(Activity).IsAssignableFrom(t));
            return (name == null ? null : types.FirstOrDefault(t => t.FullName == name || t.FullName.EndsWith(name)))
                ?? types.FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)
                ?? throw new InvalidOperationException("No launcher activity in " + app.GetName().Name);
        }
    }
}
