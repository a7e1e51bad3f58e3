/*
 * Opens a URL in the system-preferred browser when the command parameter is an item view model
 * carrying a non-empty string, setting the bound view model's busy flag around the call.
 */
using System;
using DALNONO.Mobile.Contracts;
using DALNONO.Mobile.ViewModels;
using Xamarin.Essentials;

namespace DALNONO.Mobile.Commands
{
    public class OpenURIAndroidCommand : BaseCommand
    {
        private readonly ViewModelBase viewModel;

        public OpenURIAndroidCommand(ViewModelBase viewModel)
        {
            this.viewModel = viewModel;
        }
        public override void Execute(object parameter)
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
                        Browser.OpenAsync(path, BrowserLaunchMode.SystemPreferred);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is handled silently rather than shown to the user, and the finally
                // block clears the busy flag on every path.
                ExceptionHelper.HandleSilent(ex, "Open URI Android");
            }
            finally
            {
                viewModel.IsBusy = false;
            }
        }
    }
}
