// Stands in for Xamarin.Forms.Platform.Android.Platform: finds the pages shown (modal on top, then into
// navigation, tabbed and flyout pages), sends them Appearing/Disappearing as they come and go, creates the
// renderers the app exports for the elements shown, keeps the open alerts and action sheets, and handles the
// back button.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Android.Content;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    public static class Platform
    {
        static readonly ConditionalWeakTable<VisualElement, IVisualElementRenderer> Renderers = new ConditionalWeakTable<VisualElement, IVisualElementRenderer>();
        static readonly object Subscriber = new object();
        static List<Page> shown = new List<Page>();

        /// <summary>
        /// Open alerts, action sheets and prompts (AlertArguments, ActionSheetArguments, PromptArguments), oldest first.
        /// </summary>
        public static List<object> Dialogs { get; } = new List<object>();

        internal static void Attach(Application application)
        {
            MessagingCenter.Unsubscribe<Page, AlertArguments>(Subscriber, Page.AlertSignalName);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(Subscriber, Page.ActionSheetSignalName);
            MessagingCenter.Unsubscribe<Page, PromptArguments>(Subscriber, Page.PromptSignalName);
            MessagingCenter.Subscribe<Page, AlertArguments>(Subscriber, Page.AlertSignalName, (page, args) => Dialogs.Add(args));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(Subscriber, Page.ActionSheetSignalName, (page, args) => Dialogs.Add(args));
            MessagingCenter.Subscribe<Page, PromptArguments>(Subscriber, Page.PromptSignalName, (page, args) => Dialogs.Add(args));
            shown = new List<Page>();
        }

        public static IVisualElementRenderer GetRenderer(VisualElement element) =>
            Renderers.TryGetValue(element, out var renderer) ? renderer : null;

        /// <summary>
        /// Creates (once) the renderer registered for element, if any.
        /// </summary>
        public static IVisualElementRenderer CreateRendererWithContext(VisualElement element, Context context)
        {
            if (Renderers.TryGetValue(element, out var renderer))
            {
                return renderer;
            }

            var type = Internals.Registrar.Registered.GetHandlerTypeForObject(element);
            renderer = type != null && typeof(IVisualElementRenderer).IsAssignableFrom(type)
                ? (IVisualElementRenderer)Activator.CreateInstance(type, context)
                : null;
            Renderers.Add(element, renderer);
            // As on Android, an element shown has a platform view: it takes part in layout.
            element.IsPlatformEnabled = true;
            try
            {
                renderer?.SetElement(element);
            }
            catch (Exception e)
            {
                global::Android.OS.Looper.Errors.Enqueue(e);
                Console.Error.WriteLine(type.Name + ": " + e);
            }

            return renderer;
        }

        /// <summary>
        /// The pages shown, from the window's page (the top modal page or MainPage) to the innermost one; pages
        /// that appeared since the last call get Appearing, pages gone get Disappearing.
        /// </summary>
        public static IReadOnlyList<Page> Update()
        {
            var main = Application.Current?.MainPage;
            var chain = new List<Page>();
            for (var page = main?.Navigation.ModalStack.LastOrDefault() ?? main; page != null; page = Inner(page))
            {
                chain.Add(page);
            }

            foreach (var gone in shown.AsEnumerable().Reverse().Where(p => !chain.Contains(p)))
            {
                gone.SendDisappearing();
            }

            var before = shown;
            shown = chain;
            foreach (var page in chain.Where(p => !before.Contains(p)))
            {
                page.IsPlatformEnabled = true;
                page.SendAppearing();
            }

            // The window lays the pages shown out on the screen.
            foreach (var page in chain.Where(p => p.Bounds.Size != Device.Info.ScaledScreenSize))
            {
                page.Layout(new Rectangle(Point.Zero, Device.Info.ScaledScreenSize));
            }

            return chain;
        }

        /// <summary>
        /// The back button: the top modal page, else MainPage, may handle it; an unhandled modal page is popped.
        /// False when nothing handled it (the activity then finishes).
        /// </summary>
        public static bool SendBackButtonPressed()
        {
            var main = Application.Current?.MainPage;
            var modal = main?.Navigation.ModalStack.LastOrDefault();
            if (modal != null)
            {
                if (!modal.SendBackButtonPressed())
                {
                    main.Navigation.PopModalAsync();
                }

                return true;
            }

            return main?.SendBackButtonPressed() ?? false;
        }

        static Page Inner(Page page)
        {
            switch (page)
            {
                case NavigationPage navigation: return navigation.CurrentPage;
                case FlyoutPage flyout: return flyout.IsPresented ? flyout.Flyout : flyout.Detail;
                case MultiPage<Page> multi: return multi.CurrentPage;
                default: return null;
            }
        }
    }
}
