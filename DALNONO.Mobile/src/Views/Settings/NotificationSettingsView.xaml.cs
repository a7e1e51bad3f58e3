/*
 * Sets up the notification settings page by taking a view model (resolved from the container when
 * none is passed), giving it this page's navigation, binding it, and passing appearing and
 * disappearing events to it.
 */
using DALNONO.Mobile.ViewModels.Settings;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.Forms;

namespace DALNONO.Mobile.Views.Settings;

public partial class NotificationSettingsView : ContentPage
{
	public NotificationSettingsView() : this(Resolver.Resolve<NotificationSettingsViewModel>())
	{
		
	}
	public NotificationSettingsView(NotificationSettingsViewModel vm)
	{
		InitializeComponent();
		// The view model gets this page's navigation before it is bound.
		vm.Navigation = Navigation;
		BindingContext = vm;
	}
	/// <summary>
	/// Assumes BindingContext is still a ViewModelBase; any other value makes the cast throw.
	/// </summary>
	protected override void OnAppearing()
	{
		base.OnAppearing();
		((DALNONO.Mobile.ViewModels.ViewModelBase)BindingContext).Appearing();
	}
	protected override void OnDisappearing()
	{
		base.OnDisappearing();
		((DALNONO.Mobile.ViewModels.ViewModelBase)BindingContext).Disappearing();
	}
}
