// Stands in for Xamarin.Essentials.Permissions: on the device stand-in every permission is granted.
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Checks the app's runtime permissions.
    /// </summary>
    public static class Permissions
    {
        public static Task<PermissionStatus> CheckStatusAsync<TPermission>()
            where TPermission : BasePermission, new() => Task.FromResult(PermissionStatus.Granted);

        /// <summary>
        /// Whether to explain the permission before asking: never, as it is granted.
        /// </summary>
        public static bool ShouldShowRationale<TPermission>()
            where TPermission : BasePermission, new() => false;

        /// <summary>
        /// A permission the app can ask for.
        /// </summary>
        public abstract class BasePermission
        {
        }

        /// <summary>
        /// Location while the app is in use.
        /// </summary>
        public class LocationWhenInUse : BasePermission
        {
        }
    }
}
