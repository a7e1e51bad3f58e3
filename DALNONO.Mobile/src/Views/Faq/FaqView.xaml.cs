/*
 * Page bound to a FaqViewModel that receives this page's Navigation and is notified through
 * Appearing() each time the page appears.
 */
using DALNONO.Mobile.ViewModels;
using DALNONO.Mobile.ViewModels.Faq;
using Xamarin.Forms;

namespace DALNONO.Mobile.Views.Faq
{
    [Module("faq")]
    public partial class FaqView : ContentPage
    {
        public FaqView() : this(Resolver.Resolve<FaqViewModel>())
        {

        }
        /// <summary>
        /// The cast assumes BindingContext is still a ViewModelBase; any other type throws.
        /// </summary>
        protected override void OnAppearing()
        {
            ((ViewModelBase)BindingContext).Appearing();

            base.OnAppearing();
        }
        public FaqView(FaqViewModel vm)
        {
            InitializeComponent();

            vm.Navigation = Navigation;
            BindingContext = vm;

            // Sets an empty back-button title for pages pushed above this one.
            NavigationPage.SetBackButtonTitle(this, "");
        }
    }
}
