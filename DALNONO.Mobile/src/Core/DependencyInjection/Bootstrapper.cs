using System;
using System.Net.Http;
using Autofac;
using DALNONO.Mobile.Core.Contracts;
using DALNONO.Mobile.Core.Helpers;
using DALNONO.Mobile.Core.Rest;
using DALNONO.Mobile.Core.Social;
using DALNONO.Mobile.Helpers;
using DALNONO.Mobile.StateStore;
using DALNONO.Mobile.UI.Dialogs;
using TinyPubSubLib;
using Xamarin.Forms;

namespace DALNONO.Mobile.Core.DependencyInjection
{
    /// <summary>
    /// Sets up the app before Forms starts: registers the shared services, views and view models,
    /// builds the container for Resolver and maps the portal modules to their views. The platform
    /// registers its own services (IAuthenticate, IFeedbackService, ...) in the builder before
    /// calling Initialize.
    /// </summary>
    public static class Bootstrapper
    {
        /// <summary>
        /// The device's push token, set by the platform when the push service hands one out.
        /// </summary>
        public static string PushToken { get; set; }

        /// <summary>
        /// Asks for permission to show push notifications and publishes "PushPermissionsRequested"
        /// when done. A platform that has to ask the user replaces it.
        /// </summary>
        public static Action RequestPushPermissions { get; set; } = () => TinyPubSub.Publish("PushPermissionsRequested");

        public static CacheStorage CacheStorage { get; } = new CacheStorage();

        /// <param name="firebaseApp">The platform's Firebase app; the shared code talks to Firebase through FirebaseHelper.</param>
        public static void Initialize(object firebaseApp, ContainerBuilder builder)
        {
            var core = typeof(CacheStorageHelper).Assembly;
            builder.RegisterAssemblyTypes(core)
                .Where(t => t.Namespace == "DALNONO.Mobile.Core.Services" &&
                            (t.Name.EndsWith("Service") || t.Name.EndsWith("Client") || t.Name.EndsWith("Facotry")))
                .AsSelf().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<CacheStorageHelper>().As<ICacheStorageHelper>().SingleInstance();
            builder.Register(c => new DALNONOWeb()).As<ICMWWeb>().SingleInstance();
            builder.RegisterType<ObterexAPIGateway>().As<IObterexAPIGateway>().SingleInstance();
            builder.Register(c => new HttpClient()).SingleInstance();
            builder.RegisterType<FirebaseHelper>().SingleInstance();

            builder.RegisterType<AppState>().AsSelf().As<IAppState>().SingleInstance();
            builder.RegisterType<Store>().AsSelf().As<IStore>().SingleInstance();
            builder.RegisterType<Actions>().AsSelf().As<IActions>().SingleInstance();
            builder.RegisterType<ExceptionHandler>().As<IExceptionHandler>().SingleInstance();
            builder.RegisterType<DialogBuilder>().As<IDialogBuilder>();
            builder.RegisterAssemblyTypes(typeof(App).Assembly)
                .Where(t => t.IsSubclassOf(typeof(Page)) || t.Name.EndsWith("ViewModel"))
                .AsSelf();

            Resolver.Initialize(builder.Build());
            ModuleMapper.RegisterTypes(typeof(App).Assembly);
        }
    }
}
