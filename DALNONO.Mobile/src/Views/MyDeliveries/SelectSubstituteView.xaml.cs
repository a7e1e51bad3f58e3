/*
 * Page listing substitute users, bound to a view model that it either receives or resolves from
 * Resolver. The view model gets the page's Navigation. List selections are forwarded to
 * subscribers of UserSelected, and OpenForContract stores the contract id on the view model.
 */
using System;
using DALNONO.Mobile.Core.MyDeliveries;
using Xamarin.Forms;

// ReSharper disable once CheckNamespace

namespace DALNONO.Mobile.Views.MyDeliveries
{
    public partial class SelectSubstituteView : ContentPage
    {
        private readonly ViewModels.MyDeliveries.SelectSubstituteViewModel viewModel;

        /// <summary>
        /// Resolves the view model, then uses the other constructor.
        /// </summary>
        public SelectSubstituteView() : this(Resolver.Resolve<ViewModels.MyDeliveries.SelectSubstituteViewModel>()) { }

        public SelectSubstituteView(ViewModels.MyDeliveries.SelectSubstituteViewModel viewModel)
        {
            InitializeComponent();


            this.viewModel = viewModel;
            BindingContext = viewModel;
            viewModel.Navigation = Navigation;
        }
        
        public event EventHandler<SubstituteUser> UserSelected;

        protected override void OnAppearing()
        {
            viewModel.Appearing();
            base.OnAppearing();
        }

        void Handle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // When the selection is cleared or the item is not a SubstituteUser, the cast yields
            // null, and handlers receive null.
            var item = e.SelectedItem as SubstituteUser;
            UserSelected?.Invoke(this, item);
        }

        public void OpenForContract(long contractId)
        {
            this.viewModel.ContractId = contractId;
        }
    }
}
