/*
 * Xamarin.Forms page bound to an AddToTeamViewModel, either resolved through Resolver or passed
 * in, which also receives the page's Navigation. OnAppearing calls the bound view model's
 * Appearing before the base handler, and SetUserIdAndShereTo loads a user id and children into it.
 */
using DALNONO.Mobile.Core.Services;
using DALNONO.Mobile.ViewModels;
using DALNONO.Mobile.ViewModels.Social;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DALNONO.Mobile.Views.Social
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddToTeamView : ContentPage
    {
        private AddToTeamViewModel viewModel;
        public AddToTeamView() : this (Resolver.Resolve<AddToTeamViewModel>())
        {

        }

        public AddToTeamView(AddToTeamViewModel vm)
        {

            InitializeComponent();
            viewModel = vm;
            this.BindingContext = vm;

            viewModel.Navigation = this.Navigation;
        }
        protected override void OnAppearing()
        {
            (this.BindingContext as ViewModelBase).Appearing();
            base.OnAppearing();
        }

        /// <summary>
        /// Both values are assigned before OnAppear, so OnAppear runs with the new UserId and
        /// Children.
        /// </summary>
        public void SetUserIdAndShereTo(string id,List<IdStoreUser> Children)
        {
            viewModel.UserId = id;
            viewModel.Children = Children;
            viewModel.OnAppear();
        }

    }
}
