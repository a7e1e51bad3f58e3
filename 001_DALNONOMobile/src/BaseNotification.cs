using System.Threading.Tasks;
using DALNONO.Mobile.Views.Social;
using Xamarin.Forms;

namespace DALNONO.Mobile
{
    /// <summary>
    /// Opens the page a tapped notification points at: the update it names, if any.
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
        }
    }
}
