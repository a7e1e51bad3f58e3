/*
 * Holds string constants naming three topics: settings updated, logout and showing the welcome
 * screen.
 */
namespace DALNONO.Mobile.Helpers
{
    public static class Topics
    {
        public const string SETTINGS_UPDATED = "settings-updated";
        public const string LOGOUT = "logout";
        public const string SHOW_WELCOME = "show-welcome";
    }
}
