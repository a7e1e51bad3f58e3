/*
 * Builds an FAQ category page whose view model, resolved through Resolver unless passed in, gets
 * the page's Navigation and becomes its binding context.
 */
using DALNONO.Mobile.ViewModels;
using DALNONO.Mobile.ViewModels.Faq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DALNONO.Mobile.Views.Faq
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FaqCategoryView
    {
        public FaqCategoryView() : this(Resolver.Resolve<FaqCategoryViewModel>())
        {
        }

        public FaqCategoryView(FaqCategoryViewModel vm)
        {
            InitializeComponent();
            vm.Navigation = Navigation;
            BindingContext = vm;
        }
        
        protected override void OnAppearing()
        {
            ((ViewModelBase)BindingContext).Appearing();
            base.OnAppearing();
        }
    }
}
