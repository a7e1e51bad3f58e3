/*
 * Exposes a Xamarin.Forms INavigation for types that can navigate.
 */
namespace DALNONO.Mobile.ViewModels
{
    public interface IHasNavigation
    {
        Xamarin.Forms.INavigation Navigation { get; }
    }
}
