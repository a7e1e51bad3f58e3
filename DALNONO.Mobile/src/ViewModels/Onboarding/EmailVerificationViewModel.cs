/*
 * Backs the email verification screen, showing the stored email and reacting to three user
 * actions. Done asks the Auth0 userinfo endpoint about the current access token and routes the
 * user by the returned email_verified flag and whether a customer id is stored. Resend disables
 * itself, starts a one-second countdown that rewrites the button label, and asks
 * UserSettingsService to send the email again. When the countdown reaches zero the label, colour
 * and enable flag are restored for the next use. Back publishes a logout message for other parts
 * of the app to handle.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using DALNONO.Mobile.Core;
using DALNONO.Mobile.Core.ConstDefinitions;
using DALNONO.Mobile.Core.Helpers;
using DALNONO.Mobile.Core.Services;
using DALNONO.Mobile.Helpers;
using DALNONO.Mobile.UI.Dialogs;
using Newtonsoft.Json;
using TinyPubSubLib;
using Xamarin.Forms;

namespace DALNONO.Mobile.ViewModels.Onboarding
{
    using Settings = DALNONO.Mobile.Core.Helpers.Settings;

    public class EmailVerificationViewModel : ViewModelBase
    {
        private HttpClient _httpClient;
        private UserSettingsService _userSettingsService;
        /// <summary>
        /// Countdown start in seconds; it is the initial value of SecondsElapsed and the value it
        /// is reset to when a countdown ends.
        /// </summary>
        int timerSet = 59;
        public EmailVerificationViewModel(UserSettingsService userSettingsService) : base()
        {
            _httpClient = new HttpClient();
            _userSettingsService = userSettingsService;
            UserEmail = Settings.Email;
            ResendEmail = "Resend verification email";
            ResendEmailColor = (Color)Application.Current.Resources["Orange"];
            // Starting at timerSet makes the first label after a tap read "Email sent! Resend in
            // 00:59".
            SecondsElapsed = timerSet;
            
        }

        string userEmail;
        public string UserEmail
        {
            get => userEmail;
            set
            {
                if (string.Equals(userEmail, value, StringComparison.Ordinal))
                    return;

                userEmail = value;
                NotifyPropertyChanged();
            }
        }
        string resendEmail;
        public string ResendEmail
        {
            get => resendEmail;
            set
            {
                if (string.Equals(resendEmail, value, StringComparison.Ordinal))
                    return;

                resendEmail = value;
                NotifyPropertyChanged();
            }
        }
        Color resendEmailColor;
        public Color ResendEmailColor
        {
            get => resendEmailColor;
            set
            {
                if (resendEmailColor == value)
                    return;

                resendEmailColor = value;
                NotifyPropertyChanged();
            }
        }
        int secondsElapsed;
        public int SecondsElapsed
        {
            get => secondsElapsed;
            set
            {
                if (secondsElapsed == value)
                    return;

                secondsElapsed = value;
                NotifyPropertyChanged();
            }
        }


        /// <summary>
        /// Each read of the property builds a new Command, so no state is kept between taps.
        /// </summary>
        public ICommand DoneNextCommand =>
                     new Command(async () =>
                     {
                         var response = await RegisterForEmailVerificationAsync();
                         // A verified user with no stored customer id goes to the no-access
                         // screen. A verified user with an id has the flag saved and goes to
                         // portal selection. A null result from a failed request, a non-200 status
                         // or an exception falls through to the alert, as does an unverified user.
                         if (response != null && response.email_verified && string.IsNullOrEmpty(Settings.CustomerIdAuth0))
                         {
                             App.MainNavigator.ShowNoAccess();
                         }
                         else if (response != null && response.email_verified)
                         {
                             Settings.IsEmailVerified = response.email_verified;
                             App.MainNavigator.ShowSelectPortal();
                         }
                         else
                         {
                             await UserDialogs.Instance.AlertAsync("It seems like you have not verified your email. Check your inbox, we sent you a link");
                         }


                     });

        public ICommand BackCommand =>
                     new Command(() =>
                     {
                         // Only publishes the topic; navigation after logout is done by whatever
                         // subscribes to Topics.LOGOUT.
                         TinyPubSub.Publish(Topics.LOGOUT);

                     });

        /// <summary>
        /// Guards the resend action. It becomes false on a tap and true again only when the
        /// countdown finishes, so taps during the countdown do nothing.
        /// </summary>
        bool ResendVerificationEamilEnable = true;
        public ICommand ResendVerificationEamilCommand =>
                     new Command(async () =>
                     {
                         if (ResendVerificationEamilEnable)
                         {
                             try
                             {
                                 ResendVerificationEamilEnable = false;
                                 ResendEmailColor = Color.FromHex("#78736E");
                                 // The label is "00:" plus the raw number, so 59 gives "00:59" and
                                 // 5 gives "00:5".
                                 ResendEmail = "Email sent! Resend in 00:" + SecondsElapsed.ToString();
                                 await Task.Run(() =>
                                 {
                                     // The callback runs once a second. Returning true keeps the
                                     // timer going, and returning false stops it.
                                     Device.StartTimer(new TimeSpan(0, 0, 1), () =>
                                     {
                                         if (SecondsElapsed > 0)
                                         {
                                             // From 59 the value reaches 0 after 59 ticks, and the
                                             // following tick takes the reset branch below.
                                             SecondsElapsed = SecondsElapsed - 1;
                                             Device.BeginInvokeOnMainThread(() => {
                                                 ResendEmail = "Email sent! Resend in 00:" + SecondsElapsed.ToString();
                                             });

                                             return true;
                                         }
                                         // Label and colour updates are posted to the main thread
                                         // because the bound properties drive the UI.
                                         Device.BeginInvokeOnMainThread(() => {
                                             ResendEmailColor = (Color)Application.Current.Resources["Orange"];
                                             ResendEmail = "Resend verification email";

                                         });
                                         // Resetting here lets the next resend count down from 59
                                         // again.
                                         SecondsElapsed = timerSet;
                                         ResendVerificationEamilEnable = true;
                                         return false;
                                     });
                                 });
                                 // The countdown has already been started before this call, so the
                                 // button stays disabled for the full countdown even if the call
                                 // throws and the error message is shown.
                                 await _userSettingsService.ResendUserVerificationEmail(Settings.MWAccessToken);
                               
                             }
                             catch (Exception ex)
                             {
                                 await ExceptionHelper.HandleAsync(ex,
                                     "We couldn’t resend the verification email for some reason, please try again later.");
                             }
                         }
                     });

        /// <summary>
        /// Sends a JSON GET to the Auth0 userinfo address, passed through BackendAddress.Resolve. A
        /// Bearer header is added only when a non-blank access token is stored. Returns the
        /// deserialized user only on HTTP 200, and null for any other status or after an exception,
        /// which is reported silently with no dialog.
        /// </summary>
        public async Task<UserObject> RegisterForEmailVerificationAsync()
        {
            var request = new HttpRequestMessage();
            request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            if (!string.IsNullOrWhiteSpace(Settings.MWAccessToken))
                request.Headers.Add("Authorization", $"Bearer {Settings.MWAccessToken}");
            request.RequestUri =
                new Uri(BackendAddress.Resolve($"https://{ConstDefinition.Auth0domain}/userinfo"));
            request.Method = new HttpMethod("GET");

            try
            {
                var response = await _httpClient.SendAsync(request);

                if (response.StatusCode == HttpStatusCode.OK)
                {

                    return JsonConvert.DeserializeObject<UserObject>(await response.Content.ReadAsStringAsync());
                }

                return null;
            }
            catch (Exception ex)
            {
                ExceptionHelper.HandleSilent(ex, "We couldn’t Register For Email Verification Async");
                return null;
            }
        }
    }
    /// <summary>
    /// Property names match the userinfo JSON field names exactly, so JsonConvert fills them
    /// without mapping attributes.
    /// </summary>
    public class UserObject
    {
        public string sub { get; set; }
        public string given_name { get; set; }
        public string family_name { get; set; }
        public string nickname { get; set; }
        public string name { get; set; }
        public string picture { get; set; }
        public DateTime updated_at { get; set; }
        public string email { get; set; }
        public bool email_verified { get; set; }
    }
}
