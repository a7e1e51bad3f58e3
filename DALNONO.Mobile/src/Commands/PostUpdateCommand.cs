/*
 * Publishes a social update from the create/edit view model. With no current update it builds a
 * new one and sends it to the selected recipients; otherwise it edits the existing update's text
 * and media through the view model's actions. After either path it vibrates and closes the modal
 * page on the main thread and records a tracking event, then calls Ready on the view model even
 * after a failure. CanExecute doubles as a prompt, shaking an element when no recipients are
 * chosen.
 */
using DALNONO.Mobile.Core.Social.Models;
using DALNONO.Mobile.Core.Services;
using DALNONO.Mobile.Interfaces;
using DALNONO.Mobile.StateStore;
using DALNONO.Mobile.ViewModels.Social;
using System;
using System.Linq;
using Xamarin.Forms;

namespace DALNONO.Mobile.Commands
{
    class PostUpdateCommand : BaseCommand
    {
        private CreateAndEditUpdateViewModel viewModel;
        private readonly UpdatesClient updatesClient;
        private readonly AppState appState;

        public PostUpdateCommand(CreateAndEditUpdateViewModel viewModel, UpdatesClient updatesClient, AppState appState)
        {
            this.viewModel = viewModel;
            this.updatesClient = updatesClient;
            this.appState = appState;
        }

        public async override void Execute(object parameter)
        {
            // Checked again here because Execute can be invoked without CanExecute having run
            // first.
            if (!viewModel.IsEnabledToPublish)
            {
                return;
            }
            try
            {
                if (viewModel.CurrentUpdate == null)
                {
                    viewModel.LoadingStart();
                    // The author name is looked up in app state by the view model's user id,
                    // falling back to "Team member" when no name is found.
                    Update updateBase = new Update()
                    {
                        MainText = viewModel.UpdateMainText,
                        FirebaseImage = viewModel.SelectedImage,                      
                        FirebaseVideo = viewModel.SelectedVideo?.ToString(),
                        Created = DateTime.Now.ToTs(),
                        AuthorName = appState.UserNames.FirstOrDefault(u => u.Key == viewModel.UserId).Value?.Name ?? "Team member",
                        UserId = appState.FirebaseUser.IdStoreObjectId,
                        FirebaseUserId = appState.FirebaseUserId
                    };
                    
                    // Distinct is needed because ToDictionary throws on a duplicate key; each
                    // recipient id maps to true.
                    await updatesClient.SendUpdate(updateBase, viewModel.ShareToUserList.Distinct().ToDictionary(p => p, t => true));
                    viewModel.Actions.StoreShareToFilter((int)viewModel.ShareTo, viewModel.DisabledUserList);
                    TinyPubSubLib.TinyPubSub.Publish("scrolltop");
                }
                else
                {
                    // Null image or video selections become empty strings in the edit payload.
                    var update = new UpdateBase()
                    {
                        Id = viewModel.CurrentUpdate.Id,
                        FirebaseImage = viewModel.SelectedImage ?? string.Empty,
                        FirebaseVideo = viewModel.SelectedVideo?.ToString() ?? string.Empty,
                        MainText = viewModel.UpdateMainText,
                    };
                    viewModel.Actions.EditUpdate(update);
                }
                Device.BeginInvokeOnMainThread(async () =>
                {
                    Resolver.Resolve<IHapticFeedback>().TichVebration();
                    await viewModel.Navigation.PopModalAsync();
                });
                TrackingHelper.TrackActionEvent("Published update", null);
            }
            catch (Exception ex)
            {
                await ExceptionHelper.HandleAsync(ex, "Something went wrong while submitting an update, please try again" );
            }
            // Reached after success and after a handled exception, so the view model leaves its
            // loading state either way.
            viewModel.Ready();
        }

        public override bool CanExecute(object parameter)
        {
            if (!viewModel.ShareToUserList.Any())
            {
                viewModel.ShakingElement?.Invoke();
            }
            return viewModel.IsEnabledToPublish;
        }
    }
}
