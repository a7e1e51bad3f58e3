/*
 * Displays a user's profile picture: a UserId change, from code or a binding, reaches the change
 * callback, which appends the id to a base URL and assigns it to UserImageFF unless that id was
 * already loaded.
 */
using System;
using Xamarin.Forms;

namespace DALNONO.Mobile.Views.Controls
{
    public partial class UserImage : ContentView
    {
        const string PROFILE_IMAGE_URL = "https://profiles.example/";

        public static BindableProperty UserIdProperty = BindableProperty.Create(nameof(UserId), typeof(string), typeof(UserImage), string.Empty, BindingMode.TwoWay, propertyChanged: OnUserIdPropertyChanged);

        /// <summary>
        /// Holds the last id whose URL was assigned, so repeating an id doesn't reset the image
        /// source.
        /// </summary>
        string loadedId = string.Empty;

        public UserImage()
        {
            InitializeComponent();
        }

        static void OnUserIdPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // A null new value fails the string pattern, so the previous image stays in place.
            if (bindable is UserImage userImage && newValue is string id)
            {
                userImage.UpdateUserImage(id);
            }
        }

        void UpdateUserImage(string id)
        {
            if (loadedId != id)
            {
                loadedId = id;
                UserImageFF.Source = $"{PROFILE_IMAGE_URL}{id}";
            }
        }

        public string UserId
        {
            get => (string)GetValue(UserIdProperty);
            set
            {
                if (string.Equals(UserId, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(UserIdProperty, value);
                OnPropertyChanged();
            }
        }
    }
}
