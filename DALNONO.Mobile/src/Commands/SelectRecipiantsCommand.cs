/*
 * Opens the recipient picker as a modal page bound to the same create/edit view model, so choices
 * made there land directly on that view model.
 */
using DALNONO.Mobile.ViewModels.Social;
using DALNONO.Mobile.Views.Social;
using System;
using Xamarin.Forms;

namespace DALNONO.Mobile.Commands
{
    public class SelectRecipiantsCommand : BaseCommand
    {
        private CreateAndEditUpdateViewModel createAndEditUpdateViewModel;

        public SelectRecipiantsCommand(CreateAndEditUpdateViewModel createAndEditUpdateViewModel)
        {
            this.createAndEditUpdateViewModel = createAndEditUpdateViewModel;
        }
        public async override void Execute(object parameter)
        {
            var page = Resolver.Resolve<RecipientsView>();
            page.BindingContext = createAndEditUpdateViewModel;
            TrackingHelper.TrackViewEventAsync("choose recipients");
            await createAndEditUpdateViewModel.Navigation.PushModalAsync(page);          
        }
        public override bool CanExecute(object parameter)
        {
            // Recipients can only be chosen while composing a new update; while an existing update
            // is being edited the command is disabled.
            return createAndEditUpdateViewModel.CurrentUpdate == null;
        }
    }
}
