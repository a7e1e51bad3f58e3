using System;
using System.Windows.Input;
using DALNONO.Mobile.Core.MyDeliveries;
using DALNONO.Mobile.Interfaces;
using Xamarin.Forms;

namespace DALNONO.Mobile.Views.MyDeliveries
{
    /// <summary>
    /// A delivery notification on the home feed: its title and time; a tap opens the delivery.
    /// </summary>
    public class DeliveryWidget : ContentView, IWidget
    {
        private readonly NotificationsItem item;

        public DeliveryWidget(NotificationsItem notification)
        {
            item = notification;
            Title = notification.Title;
            When = notification.EventDate;
            var title = new Label { Text = Title, Padding = new Thickness(16, 12, 16, 0) };
            var when = new Label { Text = notification.EventDateString, FontSize = 12, Padding = new Thickness(16, 0, 16, 12) };
            Content = new StackLayout { Spacing = 4, BackgroundColor = Color.White, Children = { title, when } };
            GestureRecognizers.Add(new TapGestureRecognizer { Command = OnClick });
        }

        public ICommand OnClick => new Command(async () =>
        {
            var page = Resolver.Resolve<SingleDeliveryView>();
            page.SetConsignment(item.Consignment);
            await Navigation.PushAsync(page);
        });

        public View WidgetControl => this;

        public string Title { get; set; }

        public string Icon { get; set; } = "";

        public Color Color { get; set; } = Color.Blue;

        public DateTime When { get; set; }

        /// <summary>
        /// The same notice when the times are under 5 seconds apart and the titles match, as for
        /// news widgets.
        /// </summary>
        public bool Equals(IWidget other)
        {
            return other != null && Math.Abs((When - other.When).TotalSeconds) < 5 && string.Equals(Title, other.Title, StringComparison.Ordinal);
        }
    }
}
