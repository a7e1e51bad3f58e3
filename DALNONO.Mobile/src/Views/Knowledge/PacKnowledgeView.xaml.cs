/*
 * Xamarin.Forms page that gets its view model from the Resolver or the caller, binds it, and
 * passes appearing and disappearing events on to it.
 */
using DALNONO.Mobile.StateStore;
using DALNONO.Mobile.ViewModels.Knowledge;
using Xamarin.Forms;

namespace DALNONO.Mobile.Views.Knowledge
{
    [Module("pac-smartassistant")]
    public partial class PacKnowledgeView : ContentPage
    {
        public PacKnowledgeView() : this(
            Resolver.Resolve<PacKnowledgeViewModel>(),
            Resolver.Resolve<Store>())
        {
        }

        public PacKnowledgeView(PacKnowledgeViewModel vm, Store store) : base()
        {
            InitializeComponent();
            // Hands the page's Navigation to the view model before binding.
            vm.Navigation = Navigation;
            BindingContext = vm;
        }

        /// <summary>
        /// The casts require BindingContext to remain a ViewModelBase; any other type throws
        /// InvalidCastException.
        /// </summary>
        protected override void OnAppearing()
        {
            ((Mobile.ViewModels.ViewModelBase)BindingContext).Appearing();
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            ((Mobile.ViewModels.ViewModelBase)BindingContext).Disappearing();
            base.OnDisappearing();
        }
    }
}
