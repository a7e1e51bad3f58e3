namespace DALNONO.Mobile
{
    /// <summary>
    /// Shows user interfaces that do not do anything to the application state.
    /// Use this for reporting dialogs such as You were logged out, and so on.
    /// </summary>
    public interface INotificationDialog
    {
        /// <summary>
        /// Gives a mesage to the user.
        /// </summary>
        /// <param name="message">The message to give.</param>
        void ShowMessageToUser(string message);
    }
}
