using System;
using DALNONO.Mobile.ViewModels.ServiceRequest;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DALNONO.Mobile.Views.ServiceRequest
{
    public partial class ServiceRequestDetailView : ContentPage
    {
        readonly ServiceRequestDetailViewModel ViewModel;

        /// <summary>
        /// Resolves the view model from the container when the page is created without one.
        /// </summary>
        public ServiceRequestDetailView()
            : this(Resolver.Resolve<ServiceRequestDetailViewModel>())
        {
        }

        public ServiceRequestDetailView(ServiceRequestDetailViewModel vm)
        {
            InitializeComponent();
            BindingContext = vm;
            ViewModel = vm;
            // The view model receives this page's Navigation so it can push or pop pages from the
            // stack this page belongs to.
            vm.Navigation = Navigation;
        }

        string _Id = string.Empty;
        public string Id
        {
            get => _Id;
            set
            {
                // Ordinal comparison skips the change notification when the same identifier is
                // assigned again.
                if (string.Equals(_Id, value, StringComparison.Ordinal))
                    return;
                _Id = value;
                OnPropertyChanged();
            }
        }

        protected override void OnAppearing()
        {
            ((ViewModels.ViewModelBase)BindingContext).Appearing();
            base.OnAppearing();

        }

        protected override void OnDisappearing()
        {
            ((ViewModels.ViewModelBase)BindingContext).Disappearing();
            base.OnDisappearing();
        }

        public void SetServiceRequestItem(Core.Rest.Models.ServiceRequestEntity serviceRequestItem)
        {
            // Item is set before OnAppear so the refresh reads the newly supplied request.
            ViewModel.Item = serviceRequestItem;
            ViewModel.OnAppear();
        }
    }
}
