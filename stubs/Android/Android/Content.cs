// Stands in for Android.Content, Android.Content.PM and Android.Content.Res of Mono.Android.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content.PM;
using Android.Content.Res;

namespace Android.Content
{
    /// <summary>
    /// An app's view of the device: its resources, assets, permissions and system services.
    /// </summary>
    public class Context : Java.Lang.Object
    {
        public const string NotificationService = "notification";

        public const string VibratorService = "vibrator";

        static readonly App.NotificationManager Notifications = new App.NotificationManager();

        static readonly OS.Vibrator Vibrator = new OS.Vibrator();

        public AssetManager Assets { get; } = new AssetManager();

        public Resources Resources { get; } = new Resources();

        public virtual Context ApplicationContext => App.Application.Current;

        /// <summary>
        /// A permission is granted when the app's AndroidManifest.xml asks for it (the user allows all).
        /// </summary>
        public Permission CheckSelfPermission(string permission) =>
            Resources.ManifestPermissions.Contains(permission) ? Permission.Granted : Permission.Denied;

        public Graphics.Drawables.Drawable GetDrawable(int id) => new Graphics.Drawables.Drawable { Name = Resources.GetName(id) };

        /// <summary>
        /// Names other than notification and vibrator give null here, while Android returns a
        /// service for many more names.
        /// </summary>
        public Java.Lang.Object GetSystemService(string name) =>
            name == NotificationService ? Notifications : name == VibratorService ? Vibrator : (Java.Lang.Object)null;

        public virtual void StartActivity(Intent intent) => App.Activity.Launch?.Invoke(intent);
    }

    [Flags]
    public enum ActivityFlags
    {
        NewTask = 0x10000000,
        SingleTop = 0x20000000,
        ClearTop = 0x4000000,
    }

    /// <summary>
    /// A message naming what to open, with its extras.
    /// </summary>
    public class Intent : Java.Lang.Object
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
        public const string CategoryLauncher = "android.intent.category.LAUNCHER";

        readonly Dictionary<string, string> extras = new Dictionary<string, string>();

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(Context context, Type type)
        {
            Component = type;
        }

        public string Action { get; set; }

        public Type Component { get; set; }

        public ActivityFlags Flags { get; private set; }

        public IDictionary<string, string> Extras => extras;

        public string GetStringExtra(string name) => extras.TryGetValue(name, out var v) ? v : null;

        public Intent PutExtra(string name, string value)
        {
            extras[name] = value;
            return this;
        }

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }

        public override string ToString() =>
            (Action ?? Component?.Name) + string.Concat(extras.Select(e => " " + e.Key + "=" + e.Value));
    }
}

namespace Android.Content.PM
{
    public enum Permission
    {
        Denied = -1,
        Granted = 0,
    }
}

namespace Android.Content.Res
{
    /// <summary>
    /// The app's assets folder.
    /// </summary>
    public class AssetManager : Java.Lang.Object
    {
        /// <summary>
        /// Reads from an Assets folder beside the program on disk, not from assets packed into the
        /// app.
        /// </summary>
        public Stream Open(string name) => File.OpenRead(Path.Combine(AppContext.BaseDirectory, "Assets", name));
    }

    /// <summary>
    /// The app's resources: ids of the designer's Resource classes, values from res/values/*.xml and the
    /// permissions of AndroidManifest.xml, all read from the app's output folder.
    /// </summary>
    public class Resources : Java.Lang.Object
    {
        static readonly Lazy<Dictionary<int, string>> Names = new Lazy<Dictionary<int, string>>(() =>
            AppDomain.CurrentDomain.GetAssemblies().Where(a => a.GetType(a.GetName().Name + ".Resource") != null)
                .SelectMany(a => a.GetType(a.GetName().Name + ".Resource").GetNestedTypes())
                .SelectMany(t => t.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.IsLiteral && f.FieldType == typeof(int)))
                .GroupBy(f => (int)f.GetRawConstantValue())
                .ToDictionary(g => g.Key, g => g.First().Name));

        static readonly Lazy<Dictionary<string, string>> Values = new Lazy<Dictionary<string, string>>(() =>
        {
            var dir = Path.Combine(AppContext.BaseDirectory, "res", "values");
            return (Directory.Exists(dir) ? Directory.GetFiles(dir, "*.xml") : new string[0])
                .SelectMany(f => XDocument.Load(f).Root.Elements())
                .Where(e => e.Attribute("name") != null)
                .GroupBy(e => e.Attribute("name").Value)
                .ToDictionary(g => g.Key, g => g.First().Value.Trim());
        });

        internal static readonly Lazy<HashSet<string>> Manifest = new Lazy<HashSet<string>>(() =>
        {
            var file = Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml");
            XNamespace android = "http://schemas.android.com/apk/res/android";
            return new HashSet<string>(File.Exists(file)
                ? XDocument.Load(file).Root.Elements("uses-permission").Select(e => (string)e.Attribute(android + "name"))
                : new string[0]);
        });

        internal HashSet<string> ManifestPermissions => Manifest.Value;

        public string GetName(int id) => Names.Value.TryGetValue(id, out var name) ? name : null;

        /// <summary>
        /// An unknown id gives null here, where Android's GetString throws
        /// Resources.NotFoundException.
        /// </summary>
        public string GetString(int id) => Values.Value.TryGetValue(GetName(id) ?? "", out var v) ? v : null;

        /// <summary>
        /// A missing color is parsed as black here, where Android throws
        /// Resources.NotFoundException.
        /// </summary>
        public Graphics.Color GetColor(int id) => Graphics.Color.ParseColor(GetString(id) ?? "#000000");
    }
}
