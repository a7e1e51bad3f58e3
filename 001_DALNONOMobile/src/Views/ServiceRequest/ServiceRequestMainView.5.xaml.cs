using DALNONO.Mobile.Controls;
using DALNONO.Mobile.ViewModels.ServiceRequests;
using DALNONO.Mobile.Views.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DALNONO.Mobile.Views.ServiceRequest
{
	[Module("fault-report")]
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ServiceRequestMainView : ContentPage
	{
		public ServiceRequestMainView()
		{
			InitializeComponent ();
		}

		// Placeholder row shown while the service requests are loading.
		private DataTemplate CreateSkeletonItemTemplate()
		{
			// The factory runs once for every placeholder row, so each row gets its own grid and
			// views.
			return new DataTemplate(() =>
			{
				var skeletonColor = new Color(0.8, 0.8, 0.8, 1);

				var grid = new Grid
				{
					Padding = new Thickness(20, 20, 0, 0)
				};
				// Row heights 12, 20, 16 and 1 match marker, title bar, detail bar and divider in
				// that order.
				grid.RowDefinitions.Add(new RowDefinition { Height = 12 });
				grid.RowDefinitions.Add(new RowDefinition { Height = 20 });
				grid.RowDefinitions.Add(new RowDefinition { Height = 16 });
				grid.RowDefinitions.Add(new RowDefinition { Height = 1 });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 149 });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 40 });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 50 });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

				var marker = new SkeletonView
				{
					CornerRadius = 3,
					HeightRequest = 20,
					BackgroundColor = skeletonColor,
					WidthRequest = 10
				};
				Grid.SetRow(marker, 0);
				Grid.SetColumn(marker, 0);
				grid.Children.Add(marker);

				var titleBar = new SkeletonView
				{
					CornerRadius = 3,
					HeightRequest = 20,
					BackgroundColor = skeletonColor,
					WidthRequest = 200
				};
				Grid.SetRow(titleBar, 1);
				Grid.SetColumnSpan(titleBar, 3);
				grid.Children.Add(titleBar);

				var detailBar = new SkeletonView
				{
					CornerRadius = 3,
					HeightRequest = 20,
					BackgroundColor = skeletonColor,
					WidthRequest = 20
				};
				Grid.SetRow(detailBar, 2);
				Grid.SetColumnSpan(detailBar, 2);
				grid.Children.Add(detailBar);

				var divider = new BoxView
				{
					Color = GetResourceColor("Gray"),
					HeightRequest = 1
				};
				Grid.SetRow(divider, 3);
				// Spans all four columns, so the divider stretches across the star column to the
				// full row width.
				Grid.SetColumnSpan(divider, 4);
				grid.Children.Add(divider);

				return grid;
			});
		}

		/// <summary>
		/// Looks in the page's own Resources first, so a page-level "Gray" overrides the app-wide
		/// one. Falls back to Application.Current.Resources, whose indexer throws when the key is
		/// missing, and the cast throws if the value is not a Color.
		/// </summary>
		private Color GetResourceColor(string key)
		{
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return (Color)value;

			return (Color)Application.Current.Resources[key];
		}
	}
}
