using DALNONO.Mobile.ViewModels;
using DALNONO.Mobile.Views.Social;

namespace DALNONO.Mobile.Commands
{
    /// <summary>
    /// Opens the page for writing a new update modally over the home screen.
    /// </summary>
    public class CreatUpdateCommand : BaseCommand
    {
        private readonly HomeViewModel viewModel;

        public CreatUpdateCommand(HomeViewModel viewModel)
        {
            this.viewModel = viewModel;
        }

        public override async void Execute(object parameter)
        {
            await viewModel.Navigation.PushModalAsync(Resolver.Resolve<CreateAndEditUpdateView>());
        }
    }
}
