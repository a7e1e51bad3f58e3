/*
 * Launches a URL taken from an item view model's string parameter through the system launcher, but
 * only after a resolved iPhone feature service reports that the address can be opened.
 */
using System;
using DALNONO.Mobile.Contracts;
using DALNONO.Mobile.ViewModels;
using Xamarin.Essentials;

namespace DALNONO.Mobile.Commands
{
    public class OpenURIIOSCommand : BaseCommand
    {
        private readonly ViewModelBase viewModel;

        public OpenURIIOSCommand(ViewModelBase viewModel)
        {
            this.viewModel = viewModel;
        }
        public async override void Execute(object parameter)
        {
            try
            {            
                var itemVm = parameter as CustomItemViewModel;
                if (itemVm != null)
                {
                    var path = itemVm.Parameter as string;
                    if (path != null && !string.IsNullOrEmpty(path))
                    {
                        viewModel.IsBusy = true;
                        if (Resolver.Resolve<IIPhoneFeatureService>().CanOpenUrl(path))
                        {
                            // Awaited, so the busy flag set above stays on until the launch
                            // finishes; a malformed string makes the Uri constructor throw, and
                            // the catch below handles that silently.
                            await Launcher.OpenAsync(new Uri(path));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.HandleSilent(ex, "Open URI IOS");
            }
            finally
            {
                viewModel.IsBusy = false;
            }
        }
    }
}
