using System.Linq;
using System.Threading.Tasks;
using DALNONO.Mobile.Core.Rest.Models;
using DALNONO.Mobile.StateStore;
using DALNONO.Mobile.Views.Social;
using Xamarin.Forms;

namespace DALNONO.Mobile
{
    /// <summary>
    /// Opens the page a tapped notification points at: the update it names, else the portal's module of its
    /// notification type (such as deliveries or a page).
    /// </summary>
    public class BaseNotification
    {
        public virtual async Task Open(INavigation navigation, NotificationData data)
        {
            if (!string.IsNullOrEmpty(data.UpdateId))
            {
                var page = Resolver.Resolve<SingleUpdateItemView>();
                page.SetUpdateId(data.UpdateId);
                await navigation.PushAsync(page);
            }
            else if (Resolver.Resolve<AppState>().ModuleData?.ModuleItems?.FirstOrDefault(m => m.Type == data.NotificationType) is IModuleType module
                && ModuleMapper.Resolve(module) is Page modulePage)
            {
                await navigation.PushAsync(modulePage);
            }
        }
    }
}
