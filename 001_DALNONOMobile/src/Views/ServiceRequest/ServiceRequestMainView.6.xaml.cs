using DALNONO.Abstractions.ServiceRequest.Common.Dtos.Responses;
using DALNONO.Mobile.Core;
using DALNONO.Mobile.Models.PSS;
using DALNONO.Mobile.Util;
using Microsoft.Extensions.Logging;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DALNONO.Mobile.Services.WebApi;
using Xamarin.CommunityToolkit.Extensions;
using DALNONO.Mobile.Views.PSS;
using DALNONO.Mobile.Services;
using DALNONO.Mobile.Methods.Device;
using Xamarin.Essentials;
using DALNONO.Mobile.Methods.Navigation;
using DALNONO.Mobile.ViewModels;
using DALNONO.Abstractions.ServiceRequest.Common.Dtos.Responses.GC;
using DALNONO.Abstractions.ServiceRequest.Common.Dtos;
using DALNONO.Abstractions.ServiceRequest.Common.Enums;
using DALNONO.Mobile.Properties;
using DALNONO.Mobile.Controls.Modals;
using Acr.UserDialogs;
using DALNONO.Mobile.Views.Controls;
using DALNONO.Mobile.Views.Control;
using DALNONO.Mobile.ViewModels.ServiceRequest;
using Xamarin.Forms.PlatformConfiguration;

namespace DALNONO.Mobile.Views.ServiceRequest
{
    [Module("fault-report")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ServiceRequestMainView : ContentPage
    {
        /// <summary>
        /// Opaque light grey (80% on each channel), shared by all three bars.
        /// </summary>
        private static readonly Color SkeletonColor = new Color(0.8, 0.8, 0.8, 1d);

        private DataTemplate CreateSkeletonTemplate()
        {
            // The factory runs once per templated item, so every placeholder row gets its own grid
            // and views; sharing instances across rows would not work because a view has only one
            // parent.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    Padding = new Thickness(20, 20, 0, 0)
                };
                // Row heights 12, 20, 16 and 1; the 20-high bars in the 12 and 16 rows are limited
                // by those rows, and the last row holds the 1-high divider.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(12) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(16) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
                // Fixed columns 149, 40 and 50 wide, then a star column that takes the rest: the
                // second bar spans 239 units, the third 189 and the divider the full width.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(149) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var firstBar = new DALNONO.Mobile.Controls.SkeletonView
                {
                    CornerRadius = new CornerRadius(3),
                    HeightRequest = 20,
                    BackgroundColor = SkeletonColor,
                    WidthRequest = 10
                };
                Grid.SetRow(firstBar, 0);
                Grid.SetColumn(firstBar, 0);
                grid.Children.Add(firstBar);

                var secondBar = new DALNONO.Mobile.Controls.SkeletonView
                {
                    CornerRadius = new CornerRadius(3),
                    HeightRequest = 20,
                    BackgroundColor = SkeletonColor,
                    WidthRequest = 200
                };
                Grid.SetRow(secondBar, 1);
                Grid.SetColumnSpan(secondBar, 3);
                grid.Children.Add(secondBar);

                var thirdBar = new DALNONO.Mobile.Controls.SkeletonView
                {
                    CornerRadius = new CornerRadius(3),
                    HeightRequest = 20,
                    BackgroundColor = SkeletonColor,
                    WidthRequest = 20
                };
                Grid.SetRow(thirdBar, 2);
                Grid.SetColumnSpan(thirdBar, 2);
                grid.Children.Add(thirdBar);

                var divider = new BoxView
                {
                    Color = GetResourceColor("Gray"),
                    HeightRequest = 1
                };
                Grid.SetRow(divider, 3);
                Grid.SetColumnSpan(divider, 4);
                grid.Children.Add(divider);

                return grid;
            });
        }

        private Color GetResourceColor(string key)
        {
            // Page resources win over application resources, so a page-level "Gray" overrides the
            // shared one for the divider.
            if (Resources != null && Resources.TryGetValue(key, out var value) && value is Color pageColor)
            {
                return pageColor;
            }

            // Falls back to the app-wide dictionary only when the page has no Color under this
            // key; the cast throws if the app entry is missing or is not a Color.
            return (Color)Application.Current.Resources[key];
        }
    }
}
