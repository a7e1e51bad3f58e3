/*
 * Shows a user profile page whose view model comes either from the resolver or from the caller, is
 * bound to the page, and receives the page's appearance, the user id to load and a birthday flag.
 */
using DALNONO.Mobile.ViewModels;
using DALNONO.Mobile.ViewModels.Social;
using Xamarin.Forms.Xaml;

namespace DALNONO.Mobile.Views.Social
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserProfileView
    {
        /// <summary>
        /// Used by SetUserId and SetBirthDay, so they keep using this instance even if
        /// BindingContext is replaced.
        /// </summary>
        private UserProfileViewModel viewModel;

        public UserProfileView() : this(Resolver.Resolve<UserProfileViewModel>())
        {

        }

        public UserProfileView(UserProfileViewModel vm)
        {
            InitializeComponent();
            this.viewModel = vm;
            this.BindingContext = vm;
        }

        /// <summary>
        /// The cast throws if BindingContext no longer holds a ViewModelBase.
        /// </summary>
        protected override void OnAppearing()
        {
            ((ViewModelBase)this.BindingContext).Appearing();

            base.OnAppearing();
        }

        public void SetUserId(string id)
        {
            this.viewModel.PopulateUserData(id);
        }

        public void SetBirthDay(bool isItaBirthDay = false) {

            this.viewModel.IsBirthday = isItaBirthDay;

        }

    }
}
