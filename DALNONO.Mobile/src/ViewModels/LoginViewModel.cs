/*
 * Collects a user name and password through bindings and runs authentication when Login executes,
 * showing a blocking loading dialog meanwhile. A blank user name is rejected with an alert before
 * any call is made. Any exception from the authenticator is reported with a generic alert on the
 * main thread.
 */
namespace DALNONO.Mobile.ViewModels
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Input;
    using Acr.UserDialogs;
    using DALNONO.Mobile.Core.Security;
    using DALNONO.Mobile.UI.Dialogs;
    using Xamarin.Forms;

    [SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Binding")]
    public class LoginViewModel : ViewModelBase
    {
        private Authenticator _authenticator;
        private string userName;
        private string password;

        public LoginViewModel(Authenticator authenticator)
        {
            _authenticator = authenticator;
        }

        public string UserName
        {
            get => userName;
            set
            {
                // The comparison is ordinal, so a change in letter case alone counts as a new
                // value and raises a notification.
                if (string.Equals(userName, value, StringComparison.Ordinal))
                {
                    return;
                }

                userName = value;
                OnPropertyChanged(nameof(UserName));
            }
        }

        public string Password
        {
            get => password;
            set
            {
                if (string.Equals(password, value, StringComparison.Ordinal))
                {
                    return;
                }

                password = value;
                OnPropertyChanged(nameof(Password));
            }
        }

        public ICommand Login
        {
            get => new Command(async (e) =>
            {
                try
                {
                    // Only the user name is checked; the password is passed to Authenticate as it
                    // is, even when empty.
                    if (string.IsNullOrWhiteSpace(UserName))
                    {
                        UserDialogs.Instance.Alert("You must enter a user name", "Invalid username", "Ok");
                        return;
                    }

                    // The loader is disposed when the using block ends, including when
                    // Authenticate throws, so the dialog closes before the catch shows its alert.
                    using (var loader = UserDialogs.Instance.Loading("Authenticating", null, null, true, MaskType.Black))
                    {
                        await _authenticator.Authenticate(UserName, Password);
                    }
                }
                catch (Exception)
                {

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        UserDialogs.Instance.Alert("Some thing went wrong, please try again");
                    });

                }
            });
        }
    }
}
