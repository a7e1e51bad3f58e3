/*
 * Settings page that binds to a MessageViewModel, taken from the Resolver when none is passed in,
 * and tells it each time the page appears.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DALNONO.Mobile.Interfaces;
using DALNONO.Mobile.ViewModels;
using DALNONO.Mobile.ViewModels.Settings;

namespace DALNONO.Mobile.Views.Settings
{
    public partial class MessageView : ContentPage
    {
        MessageViewModel _viewModel;
        
        public MessageView() : this(Resolver.Resolve<MessageViewModel>()){}
		public MessageView(MessageViewModel vm){
            InitializeComponent();
            // Gives the view model this page's navigation before it becomes the binding context.
            vm.Navigation = this.Navigation;
			this.BindingContext = _viewModel = vm;
		}

        protected override void OnAppearing ()
        {
            _viewModel?.Appearing();
            base.OnAppearing ();
        }
        
    }
}
