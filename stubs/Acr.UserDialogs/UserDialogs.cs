// Stands in for Acr.UserDialogs' UserDialogs entry point; needs no platform set-up.
namespace Acr.UserDialogs
{
    /// <summary>
    /// Holds the one dialog service of the app.
    /// </summary>
    public static class UserDialogs
    {
        public static IUserDialogs Instance { get; set; } = new UserDialogsImpl();
    }
}
