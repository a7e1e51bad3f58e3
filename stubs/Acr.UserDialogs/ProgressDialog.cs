// Stands in for Acr.UserDialogs' platform progress dialog: it keeps whether it shows, and its title.
namespace Acr.UserDialogs
{
    /// <summary>
    /// A loading dialog whose visible state is kept in <see cref="UserDialogsImpl.Showing"/>.
    /// </summary>
    public class ProgressDialog : IProgressDialog
    {
        private readonly UserDialogsImpl owner;

        public ProgressDialog(UserDialogsImpl owner, string title, MaskType? maskType)
        {
            this.owner = owner;
            Title = title;
            MaskType = maskType;
        }

        public string Title { get; set; }

        public MaskType? MaskType { get; }

        public bool IsShowing { get; private set; }

        public void Show()
        {
            lock (owner.Showing)
            {
                if (!IsShowing)
                {
                    owner.Showing.Add(this);
                }
            }

            IsShowing = true;
        }

        public void Hide()
        {
            lock (owner.Showing)
            {
                owner.Showing.Remove(this);
            }

            IsShowing = false;
        }

        public void Dispose() => Hide();
    }
}
