/*
 * Hosts the Xamarin.Forms app as the Android entry activity and handles the app's notification
 * deep links. OnCreate runs a fixed order: it sets the Forms layouts, starts Firebase and
 * Instabug, and builds the Autofac container for Bootstrapper. It then initializes Essentials,
 * Forms and the plugin packages, creates the push channel, and handles the launch intent before it
 * loads App. Notification extras are read by HandleOpenFromNotification both at launch and from
 * OnNewIntent. Permission results are passed on to three handlers before the base call.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Core.App;
using AndroidX.Core.View;
using System;
using Com.Instabug.Library;
using Com.Instabug.Library.Invocation;
using Java.Lang;
using Acr.UserDialogs;
using DALNONO.Mobile.Core.DependencyInjection;
using DALNONO.Mobile.Core.Helpers;
using TinyPubSubLib;
using ZXing.Net.Mobile.Android;
using ZXing.Mobile;
using Exception = System.Exception;
using Permission = Android.Content.PM.Permission;
using Uri = System.Uri;
using Net = Android.Net;
using Android.Graphics;
using TinyXamarinFirebase.Forms;
using TinyXamarinFirebase;
using Firebase;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Essentials;
using Autofac;
using Xamarin.Forms.PlatformConfiguration;
using Android.OS.Storage;
using Java.IO;
using AndroidX.Core.Content;
using Android;

namespace DALNONO.Mobile.Droid
{
    [IntentFilter(new[] { Intent.ActionView },
        Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable },
        
        DataHost = "cooriddev",
       DataScheme = "obterex.mobile.mwp",
       DataPathPrefix = "/android/" + "obterex.mobile.mwp" + "/callback"
    )]

    public class MainActivity : FormsAppCompatActivity
    {
        //Creat static property for storing the MainActivity
        static MainActivity instance;

        Firebase.FirebaseApp app;

        //Property to get the MainActivity
        public static MainActivity CurrentActivity
        {
            get { return instance; }
        }

        internal static readonly int NOTIFICATION_ID = 100;

        internal static readonly string CHANNEL_ID = "mw_push";

        public static bool KeepFocuse { get; set; }
        protected override void OnCreate(Bundle savedInstanceState)
        {
            instance = this;
            // These layouts are assigned before base.OnCreate, so the Forms activity uses them
            // when it builds its tab bar and toolbar.
            FormsAppCompatActivity.TabLayoutResource = Resource.Layout.Tabbar;
            FormsAppCompatActivity.ToolbarResource = Resource.Layout.Toolbar;

            // Firebase is started first because its app instance is passed to
            // Bootstrapper.Initialize below.
            app = Firebase.FirebaseApp.InitializeApp(this);
            SetTheme(Resource.Style.MainTheme);


            base.OnCreate(savedInstanceState);

            // Instabug is invoked by shaking the device, and its onboarding welcome message is
            // turned off.
            new Com.Instabug.Library.Instabug.Builder(this.Application, "YOUR_INSTABUG_KEY").SetInvocationEvents(InstabugInvocationEvent.Shake).Build();
            Com.Instabug.Library.Instabug.SetWelcomeMessageState(Com.Instabug.Library.UI.Onboarding.WelcomeMessage.State.Disabled);
            Com.Instabug.Library.Instabug.PrimaryColor = Android.Graphics.Color.ParseColor("#DD8633");
            var builder = new ContainerBuilder();
            // Registers each type in the Services namespace of this assembly under every interface
            // it implements, as one shared instance per container.
            builder.RegisterAssemblyTypes(typeof(MainActivity).Assembly).InNamespace("DALNONO.Mobile.Droid.Services").AsImplementedInterfaces().SingleInstance();
            Bootstrapper.Initialize(app, builder);

            // Essentials and Forms must be initialized before the plugin Init calls and
            // LoadApplication, which depend on them.
            Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            Xamarin.Forms.Forms.Init(this, savedInstanceState);

            CreateNotificationChannel();
            InitPackages(savedInstanceState);
            // A cold start from a tapped notification delivers its extras in the launch intent.
            HandleOpenFromNotification(this.Intent);

            LoadApplication(new App());
          
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            // If one handler throws, the handlers after it are skipped, but the error is only
            // logged and base still runs.
            try
            {
                Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
                Plugin.Permissions.PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
                PermissionsHandler.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            }
            catch (Exception e)
            {
                ExceptionHelper.HandleSilent(e, "Error when permissions was set");
            }

            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Android.App.Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
        }

        void InitPackages(Bundle bundle)
        {
            MobileBarcodeScanner.Initialize(this.Application);
            UserDialogs.Init(this);
            Plugin.InputKit.Platforms.Droid.Config.Init(this, bundle);
            ZXing.Net.Mobile.Forms.Android.Platform.Init();
            FFImageLoading.Forms.Platform.CachedImageRenderer.Init(true);
            Stormlion.PhotoBrowser.Droid.Platform.Init(this);
            Xamarin.FormsMaps.Init(this, bundle);
        }


        protected override void OnNewIntent(Intent intent)
        {
            // Handles taps that arrive while the activity already exists; "got_notification" is
            // published for every new intent, even one without a notification type.
            HandleOpenFromNotification(intent);
            base.OnNewIntent(intent);
            TinyPubSub.Publish("got_notification");
        }

        void HandleOpenFromNotification(Intent intent)
        {
            // Missing extras read as null, and so does the type.
            var type = intent.GetStringExtra("notificationType");

            NotificationData data = new NotificationData();
            data.NotificationType = type;
            data.TimeStamp = intent.GetStringExtra("timestamp");
            data.UpdateId = intent.GetStringExtra("updateid");
            data.UserId = intent.GetStringExtra("userId");
            data.NotificationGuidId = intent.GetStringExtra("notificationGuidId");

            // The data is dispatched only when the type is present. For example, an intent
            // carrying only a timestamp is ignored.
            if (!string.IsNullOrEmpty(type))
            {
                NotificationHelper.OnOpenFromNotification(data, new BaseNotification());
            }
        }
        void CreateNotificationChannel()
        {
            if (Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.O)
            {
                // Notification channels are new in API 26 (and not a part of the
                // support library). There is no need to create a notification
                // channel on older versions of Android.
                return;
            }

            var channelName = "MyWorkplace push";
            var channelDescription = "Important messages for updates, news and deliveries";
            // The id is CHANNEL_ID. Calling this again on each OnCreate does not add a second
            // channel with that id.
            var channel = new NotificationChannel(CHANNEL_ID, channelName, NotificationImportance.Default)
            {
                Description = channelDescription
            };

            var notificationManager = (NotificationManager)GetSystemService(NotificationService);
            notificationManager.CreateNotificationChannel(channel);
        }
    }
}
