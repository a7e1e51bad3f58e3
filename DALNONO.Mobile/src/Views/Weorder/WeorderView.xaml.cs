/*
 * Page that binds a WeorderViewModel (resolved when none is passed), hands it this page's
 * navigation, and notifies it each time the page appears.
 */
using DALNONO.Mobile.ViewModels;
using DALNONO.Mobile.ViewModels.Weorder;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DALNONO.Mobile.Views.Weorder
{
	[Module("weorder")]
	public partial class WeorderView : ContentPage
	{
		public WeorderView() : this(Resolver.Resolve<WeorderViewModel>()) { }

		public WeorderView(WeorderViewModel vm)
		{
			InitializeComponent();
			BindingContext = vm;
			vm.Navigation = Navigation;
		}

		protected override void OnAppearing()
		{
			(BindingContext as ViewModelBase).Appearing();
			// The view model's Appearing runs before the base page's appearing handling.
			base.OnAppearing();
		}
	}
}
