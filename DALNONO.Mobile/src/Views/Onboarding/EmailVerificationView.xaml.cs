/*
 * Hosts a compiled-XAML page that is bound to an email verification view model, hands that view
 * model the page's navigation, and calls its Appearing hook whenever the page appears.
 */
using DALNONO.Mobile.ViewModels;
using DALNONO.Mobile.ViewModels.Onboarding;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DALNONO.Mobile.Views.Onboarding {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class EmailVerificationView : ContentPage {

		/// <summary>
		/// Gets the view model from Resolver and passes it to the other constructor.
		/// </summary>
		public EmailVerificationView()
			: this(Resolver.Resolve<EmailVerificationViewModel>()) {
		}


		public EmailVerificationView(EmailVerificationViewModel vm) {
			InitializeComponent();
			// Gives the view model this page's navigation stack before it becomes the binding
			// context.
			vm.Navigation = this.Navigation;
			BindingContext = vm;
		}

		/// <summary>
		/// The view model's Appearing runs before the base handler, and the cast expects the
		/// binding context to be a ViewModelBase.
		/// </summary>
		protected override void OnAppearing() {
			((ViewModelBase)this.BindingContext).Appearing();
			base.OnAppearing();
		}
	}
}
