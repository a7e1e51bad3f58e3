/*
 * Shows one news list item as a tappable Xamarin.Forms widget. The constructor binds the item as
 * the view's context, copies its date and title into the widget's own notifying properties, and
 * attaches a tap recognizer. A tap records a tracking event and opens the item's URL through the
 * view's navigation. Other widgets count as equal when their times and titles match.
 */
using System;
using System.Windows.Input;
using DALNONO.Mobile.Core.Rest.Models;
using DALNONO.Mobile.Interfaces;
using DALNONO.Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DALNONO.Mobile.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewsWidget : ContentView, IWidget, IEquatable<IWidget>, IHasNavigation
    {
        private readonly NewsListObjItem item;

        public NewsWidget(NewsListObjItem newsItem)
        {
            InitializeComponent();

            this.BindingContext = newsItem;
            item = newsItem;
            When = newsItem.ParsedDate;
            Title = newsItem.Title;
            var tap_gesture_recognizer = new TapGestureRecognizer();
            // The getter builds a new Command on each read, so the recognizer keeps the one
            // instance read here.
            tap_gesture_recognizer.Command = OnClick;
            this.GestureRecognizers.Add(tap_gesture_recognizer);
        }

        public ICommand OnClick => new Command(async () => {
            TrackingHelper.TrackViewEvent("news article", new System.Collections.Generic.Dictionary<string, string> { { "News ID ", this.item?.Url } });
            await NavigatorHelper.OpenUrl(Navigation, this.item?.Url, null, null);
        });

        public bool Equals(IWidget other)
        {
            // Times must differ by strictly less than five seconds: 3 seconds apart with equal
            // titles is equal, 5 seconds apart is not. A null title matches only another null
            // title.
            return Math.Abs((When - other.When).TotalSeconds) < 5 && (Title == null ? other.Title == null : Title.Equals(other.Title));
        }

        public View WidgetControl => this;

        string title;
        public string Title
        {
            get { return title; }
            set
            {
                // An unchanged value returns early, so bindings get no change notification.
                if (string.Equals(title, value, StringComparison.Ordinal))
                    return;

                title = value;
                OnPropertyChanged();
            }
        }

        string icon = "";
        public string Icon
        {
            get { return icon; }
            set
            {
                if (string.Equals(icon, value, StringComparison.Ordinal))
                    return;

                icon = value;
                OnPropertyChanged();
            }
        }

        Color color = Color.Blue;
        public Color Color
        {
            get { return color; }
            set
            {
                if (color == value)
                    return;

                color = value;
                OnPropertyChanged();
            }
        }

        DateTime when;
        public DateTime When
        {
            get { return when; }
            set
            {
                if (DateTime.Equals(when, value))
                    return;

                when = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Explicit implementation that hands callers of the interface this view's own Navigation.
        /// </summary>
        INavigation IHasNavigation.Navigation => this.Navigation;
    }
}
