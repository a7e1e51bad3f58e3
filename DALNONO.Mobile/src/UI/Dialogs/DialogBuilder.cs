/*
 * Builds a black-masked "Loading" dialog with no cancel action, created hidden for callers to
 * show.
 */
using Acr.UserDialogs;
using Xamarin.Forms;

namespace DALNONO.Mobile.UI.Dialogs
{
    public class DialogBuilder : IDialogBuilder
    {
        public IProgressDialog CreateLoadingDialog()
        {
            return UserDialogs.Instance.Loading("Loading", null, null, false, MaskType.Black);
        }
    }
}
