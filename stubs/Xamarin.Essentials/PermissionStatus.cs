// Stands in for Xamarin.Essentials.PermissionStatus.
namespace Xamarin.Essentials
{
    /// <summary>
    /// What the user answered for a permission.
    /// </summary>
    public enum PermissionStatus
    {
        Unknown,
        Denied,
        Disabled,
        Granted,
        Restricted
    }
}
