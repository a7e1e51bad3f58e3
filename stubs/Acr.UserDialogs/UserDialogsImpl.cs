// Stands in for Acr.UserDialogs' platform implementation: alerts and confirms go through
// Xamarin.Forms' own Page.DisplayAlert on the main thread, so whatever shows Forms alerts shows
// and answers them; loading dialogs keep their state in Showing.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Acr.UserDialogs
{
    /// <summary>
    /// The dialog service behind <see cref="UserDialogs.Instance"/>.
    /// </summary>
    public class UserDialogsImpl : IUserDialogs
    {
        private ProgressDialog loading;

        /// <summary>
        /// Loading dialogs now on screen, oldest first.
        /// </summary>
        public List<ProgressDialog> Showing { get; } = new List<ProgressDialog>();

        public IProgressDialog Loading(string title = null, Action onCancel = null, string cancelText = null, bool show = true, MaskType? maskType = null)
        {
            var dialog = new ProgressDialog(this, title, maskType);
            if (show)
            {
                dialog.Show();
            }

            return dialog;
        }

        public void ShowLoading(string title = null, MaskType? maskType = null)
        {
            loading?.Hide();
            loading = new ProgressDialog(this, title, maskType);
            loading.Show();
        }

        public void HideLoading()
        {
            loading?.Hide();
            loading = null;
        }

        public IDisposable Alert(string message, string title = null, string okText = null)
        {
            return AlertAsync(message, title, okText);
        }

        public Task AlertAsync(string message, string title = null, string okText = null)
        {
            return OnMainPage(async page =>
            {
                await page.DisplayAlert(title, message, okText ?? "OK");
                return true;
            });
        }

        public Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null)
        {
            return OnMainPage(page => page.DisplayAlert(title, message, okText ?? "OK", cancelText ?? "Cancel"));
        }

        /// <summary>
        /// Runs a dialog on the main page from the main thread; without a main page the answer is false.
        /// </summary>
        private static Task<bool> OnMainPage(Func<Page, Task<bool>> show)
        {
            var answer = new TaskCompletionSource<bool>();
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    var page = Application.Current?.MainPage;
                    answer.SetResult(page != null && await show(page));
                }
                catch (Exception ex)
                {
                    answer.SetException(ex);
                }
            });
            return answer.Task;
        }
    }
}
