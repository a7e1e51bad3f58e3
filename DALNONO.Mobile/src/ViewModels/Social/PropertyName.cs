/*
 * Holds string constants whose values equal their own identifiers through nameof, so each value is
 * the constant's name and renaming a constant changes the string it carries.
 */
namespace DALNONO.Mobile.ViewModels.Social
{
    /// <summary>
    /// Names of the properties the team view models announce.
    /// </summary>
    public static class PropertyName
    {
        public const string Children = nameof(Children);
        public const string IsSelectedUserId = nameof(IsSelectedUserId);
        public const string SearchText = nameof(SearchText);
        public const string SelectedUserId = nameof(SelectedUserId);
        public const string ShowUsersFilter = nameof(ShowUsersFilter);
        public const string UserId = nameof(UserId);
        public const string Users = nameof(Users);
        public const string UsersFilter = nameof(UsersFilter);
        /// <summary>
        /// Its value is the lowercase text found, unlike the capitalised names around it.
        /// </summary>
        public const string found = nameof(found);
    }
}
