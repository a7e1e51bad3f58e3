using Xamarin.Forms;
using Acr.UserDialogs;

namespace DALNONO.Mobile.UI.Dialogs
{
    /// <summary>
    /// Builds Acr.UserDialogs progress dialogs.
    /// </summary>
    public interface IDialogBuilder
    {
        /// <summary>
        /// Creates a loading dialog.
        /// </summary>
        IProgressDialog CreateLoadingDialog();
    }
}
