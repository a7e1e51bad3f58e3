/*
 * Page whose constructor looks up, in the background, the portal matching the stored portal name
 * and saves settings from it.
 */
using DALNONO.Mobile.Core.Helpers;
using DALNONO.Mobile.Core.Services;
using DALNONO.Mobile.ViewModels.Onboarding;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DALNONO.Mobile.Views.Onboarding
{
    using Settings = DALNONO.Mobile.Core.Helpers.Settings;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpgradeView : ContentPage
    {
        public UpgradeView()
        {
            InitializeComponent();
            // The task is not awaited, so the constructor returns before the lookup finishes.
            Task.Run(async () =>
            {
                var list = await Resolver.Resolve<PortalCodeService>().GetAvailablePortalCodeList(Settings.CurrentCode);
                // The entry's PortalCode is compared with the stored portal name; if nothing
                // matches, no settings are saved.
                var currentPortal = list.FirstOrDefault(d => d.PortalCode == Settings.CurrentPortalName);
                if (currentPortal != null)
                {
                    SelectPortalViewModel.SaveSettingsFromSelection(currentPortal);
                }
            });
        }
    }
}
