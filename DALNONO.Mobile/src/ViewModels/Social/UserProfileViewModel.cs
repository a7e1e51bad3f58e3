/*
 * Shows one user's profile: PopulateUserData looks the user up through UserService on a
 * thread-pool task and copies name, title, e-mail and phone into bindable properties on the UI
 * thread. The profile image is derived from UserId, and the commands open a phone call, a mail
 * link or a birthday mail composer for the shown user.
 */
using DALNONO.Mobile.Core.Services;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using UserDialogs = Acr.UserDialogs.UserDialogs;

namespace DALNONO.Mobile.ViewModels.Social
{
    public class UserProfileViewModel : ViewModelBase
    {
        private Acr.UserDialogs.IProgressDialog progressDialog;
        /// <summary>
        /// Base of the profile image address; UserImage appends "/" and the user id.
        /// </summary>
        private const string PROFILE_IMAGE_URL = "https://profiles.example";
        private UserService userService;
        public UserProfileViewModel(StateStore.Store store) : base(null)
        {
       
            // The loading dialog is created hidden, once here, and disposed after the first load,
            // so a second PopulateUserData call shows an already disposed dialog.
            progressDialog = UserDialogs.Instance.Loading(show: false);
        }

        string userName;
        public string UserName
        {
            get => userName;
            set
            {
                if (Equals(userName, value))
                    return;
                userName = value;
                OnPropertyChanged();
            }
        }

        string userTitle;
        public string UserTitle
        {
            get => userTitle;
            set
            {
                if (Equals(userTitle, value))
                    return;
                userTitle = value;
                OnPropertyChanged();
            }
        }

        string phone;
        public string UserPhone
        {
            get => phone;
            set
            {
                if (Equals(phone, value))
                    return;
                phone = value;
                OnPropertyChanged();
            }
        }

        string email;
        public string UserEmail
        {
            get => email;
            set
            {
                if (Equals(email, value))
                    return;
                email = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Computed on each read: UserId "42" gives $"{PROFILE_IMAGE_URL}/42", while a null or
        /// empty id gives the bundled default image name.
        /// </summary>
        public string UserImage
        {
            get
            {
                if (!string.IsNullOrEmpty(UserId))
                    return $"{PROFILE_IMAGE_URL}/{UserId}";

                return "defaultuserimage.png";
            }
        }

        string userId;
        public string UserId
        {
            get => userId;
            set
            {
                if (Equals(userId, value))
                    return;
                userId = value;
                // UserImage has no field of its own, so its change is raised here whenever UserId
                // changes.
                OnPropertyChanged(nameof(UserImage));
                OnPropertyChanged();
            }
        }

        bool isBirthday;
        public bool IsBirthday
        {
            get { return isBirthday; }
            set
            {
                if (isBirthday == value)
                    return;

                isBirthday = value;
                OnPropertyChanged();
            }
        }

        bool phoneNumberIsVisible;
        public bool PhoneNumberIsVisible
        {
            get { return phoneNumberIsVisible; }
            set
            {
                if (phoneNumberIsVisible == value)
                    return;

                phoneNumberIsVisible = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Builds a tel: URI from UserPhone and hands it to the platform launcher; the view can
        /// hide this action through PhoneNumberIsVisible.
        /// </summary>
        public ICommand OnCallSelected =>
           new Xamarin.Forms.Command(async (arg) =>
           {
               TrackingHelper.TrackActionEvent("Call user");
               await Launcher.OpenAsync(new Uri(string.Format("tel:{0}", UserPhone)));
           });

        public ICommand OnEmailSelected =>
            new Xamarin.Forms.Command(async (arg) =>
            {
                TrackingHelper.TrackActionEvent("Email user");
                await Launcher.OpenAsync(new Uri(string.Format("mailto:{0}", UserEmail)));
            });

        /// <summary>
        /// Opens the device mail composer with an HTML body addressed only to UserEmail; the mail
        /// is not sent from here.
        /// </summary>
        public ICommand SendBirthDayMail =>
            new Xamarin.Forms.Command(async (arg) => await Email.ComposeAsync(new EmailMessage
            {
                To = new List<string> { UserEmail },
                Subject = "You leveled up!",
                Body = "<img src=\"https://media.giphy.com/media/l0MYv4hOIO0avWWSA/giphy.gif\" alt=\"HappyBirthday\">",
                BodyFormat = EmailBodyFormat.Html
            }));

        /// <summary>
        /// A null or empty id returns at once without showing the dialog or changing any property.
        /// </summary>
        public void PopulateUserData(string userId)
        {
            if (!string.IsNullOrEmpty(userId))
            {
                progressDialog.Show();

                System.Threading.Tasks.Task.Run(async () =>
                {

                    // Set on the main thread like the fields below, so bound views are notified there.
                    Device.BeginInvokeOnMainThread(() => UserId = userId);

                    userService = Resolver.Resolve<UserService>();
                    // UserId is queued for the UI thread before this lookup, so the image can
                    // update while the rest of the profile is still loading.
                    var user = await userService.GetUser(userId);
                    if (user != null)
                    {
                        await userService.GetUser(user.ManagerId);

                        Device.BeginInvokeOnMainThread(() =>
                        {
                            // Interpolation turns a null first or last name into empty text,
                            // leaving just the separating space.
                            UserName = $"{user.FirstName} {user.LastName}";
                            UserTitle = user.Title;
                            UserEmail = user.Email;
                            UserPhone = user.Phone;
                            // The phone row is shown only when the number has a non-whitespace
                            // character.
                            PhoneNumberIsVisible = !string.IsNullOrWhiteSpace(user.Phone);

                            progressDialog.Dispose();
                        });
                    }
                    else
                    {
                        // When no user is found the dialog is still disposed, and the properties
                        // keep their earlier values.
                        Device.BeginInvokeOnMainThread(() => progressDialog.Dispose());
                    }
                });
            }
        }
    }
}
