/*
 * Drives the profile screen. Name and email are read and written directly through Settings, and an
 * optional privacy policy page is built in code. SubstituteModel is one row per service user,
 * holding its contract and the assigned substitute, if any. The constructor queues LoadDataAsync
 * on the UI thread and subscribes to the store, which maps state.ServiceUsers into rows for
 * Substitutes. Tapping a row either removes the current substitute or opens SelectSubstituteView
 * to pick one; both paths call Actions, and only the store subscription ever assigns Substitutes.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using DALNONO.Mobile.Core.Helpers;
using DALNONO.Mobile.Core.MyDeliveries;
using DALNONO.Mobile.Core.Services;
using DALNONO.Mobile.StateStore;
using DALNONO.Mobile.Views.MyDeliveries;
using DALNONO.Mobile.Views.Onboarding;
using DALNONO.Mobile.Views.Settings;
using FFImageLoading.Forms;
using TinyPubSubLib;
using Xamarin.Forms;
using Command = Xamarin.Forms.Command;

namespace DALNONO.Mobile.ViewModels.Settings
{
    using Settings = DALNONO.Mobile.Core.Helpers.Settings;

    /// <summary>
    /// One row in the substitute list, built by the store subscription in ProfileViewModel.
    /// </summary>
    public class SubstituteModel : ViewModelBase
    {
        private string title;

        public string TopTitle
        {
            // Because null concatenates as an empty string, a row with no contract gets a title
            // ending in "at ". The ContractName setter re-announces this property.
            get { return "Substitute for delivery pick-up at " + ContractName; }
        }

        public string Title
        {
            get { return title; }
            set
            {
                if (string.Equals(title, value, StringComparison.Ordinal))
                {
                    return;
                }

                title = value;
                TriggerChanged(nameof(Title));
            }
        }

        /// <summary>
        /// This is the contract's own id and stays 0 when the service user has no contract.
        /// OpenSubstitureSelector passes it to the picker view.
        /// </summary>
        private long contractId;

        public long ContractId
        {
            get { return contractId; }
            set
            {
                if (contractId == value)
                {
                    return;
                }

                contractId = value;
                TriggerChanged(nameof(ContractId));
            }
        }

        /// <summary>
        /// The service user's Id. Setting and removing a substitute both use this value, not
        /// ContractId.
        /// </summary>
        private long contractUserId;

        public long ContractUserId
        {
            get { return contractUserId; }
            set
            {
                if (contractUserId == value)
                {
                    return;
                }

                contractUserId = value;
                TriggerChanged(nameof(ContractUserId));
            }
        }

        private string contractName;

        public string ContractName
        {
            get { return contractName; }
            set
            {
                if (string.Equals(contractName, value, StringComparison.Ordinal))
                {
                    return;
                }

                contractName = value;
                TriggerChanged(nameof(TopTitle));
                TriggerChanged(nameof(ContractName));
            }
        }

        private SubstituteUser user;

        /// <summary>
        /// A null User means no substitute is set, and OpenSubstitureSelector branches on exactly
        /// this.
        /// </summary>
        public SubstituteUser User
        {
            get { return user; }
            set
            {
                if (Equals(user, value))
                {
                    return;
                }

                user = value;
                TriggerChanged(nameof(User));
            }
        }
    }

    public class ProfileViewModel : ViewModelBase
    {
        /// <summary>
        /// Used by SetSubstitute and RemoveSubstitute, whereas LoadDataAsync resolves its own
        /// Actions instance through Resolver.
        /// </summary>
        private readonly Actions actions;
        private TextService _textService;
        private UserSettingsService _userSettingsService;

        private List<SubstituteModel> substitutes;

        public ProfileViewModel(Store store, Actions actions, TextService textService,
            UserSettingsService userSettingsService)
        {
            _textService = textService;
            _userSettingsService = userSettingsService;

            // Queued on the UI thread, so the load starts after the constructor returns and its
            // property changes are raised there.
            Device.BeginInvokeOnMainThread(async () => { await LoadDataAsync(); });

            // The first lambda maps state.ServiceUsers to rows, and the second assigns the
            // resulting list to Substitutes.
            store.Subscribe<List<SubstituteModel>>(state =>
            {
                var subs = new List<SubstituteModel>();
                // A null ServiceUsers produces an empty list rather than null.
                if (state.ServiceUsers != null)
                {
                    foreach (var su in state.ServiceUsers)
                    {
                        // The id stays 0 when the service user has no contract.
                        long id = 0;
                        if (su.Contract != null)
                        {
                            id = su.Contract.Id;
                        }

                        subs.Add(new SubstituteModel()
                        {
                            ContractName = su.Contract != null ? su.Contract.Name : null,
                            ContractUserId = su.Id,
                            ContractId = id,
                            Title = su.Assignee?.Name ?? "No substitute set",
                            User = su.Assignee
                        });
                    }
                }

                return subs;
            }, subs => { Substitutes = subs; });
            // Assigned after the subscription is set up, but it is only read from the command
            // handlers, which run later.
            this.actions = actions;
        }


        public async Task LoadDataAsync()
        {
            // If this call throws, the method stops before the privacy policy text is requested.
            await Resolver.Resolve<Actions>().GetOrSetUserSettingsAction();
            var msg = await _textService.GetStringAsync("Settings_Privacy_Policy", null, false, true);
            // A null or empty text leaves PrivacyPolicyIsVisible false, which keeps the entry
            // hidden.
            if (!string.IsNullOrEmpty(msg))
            {
                PrivacyPolicyIsVisible = true;
                PrivacyPolicyText = msg;
            }
        }

        public override void Disappearing()
        {
            base.Disappearing();
            Settings.TrimString();
        }

        public List<SubstituteModel> Substitutes
        {
            get { return substitutes; }
            set
            {
                // List uses reference equality here, so every new list from the store raises a
                // change, even when its contents are the same.
                if (Equals(Substitutes, value))
                {
                    return;
                }

                substitutes = value;
                TriggerChanged(nameof(Substitutes));
            }
        }

        /// <summary>
        /// There is no backing field: the value lives in Settings. Name is built from it, so both
        /// properties are announced.
        /// </summary>
        public string FirstName
        {
            get { return Settings.FirstName; }
            set
            {
                if (string.Equals(FirstName, value, StringComparison.Ordinal))
                {
                    return;
                }

                // this makes sure, we don't purge cache, causing issues
                if (Settings.FirstName != value)
                {
                    // "name-changed" is published only when the stored value really changes.
                    Settings.FirstName = value;
                    TinyPubSub.Publish("name-changed", null);
                }

                TriggerChanged(nameof(Name));
                TriggerChanged(nameof(FirstName));
            }
        }

        private bool fieldsEnabled;

        public bool FieldsEnabled
        {
            get { return fieldsEnabled; }
            set
            {
                if (fieldsEnabled == value)
                {
                    return;
                }

                fieldsEnabled = value;
                TriggerChanged(nameof(FieldsEnabled));
            }
        }

        /// <summary>
        /// Unlike FirstName, a change here publishes no "name-changed" message.
        /// </summary>
        public string LastName
        {
            get { return Settings.LastName; }
            set
            {
                if (string.Equals(LastName, value, StringComparison.Ordinal))
                {
                    return;
                }

                Settings.LastName = value;
                TriggerChanged(nameof(Name));
                TriggerChanged(nameof(LastName));
            }
        }

        public string Email
        {
            get { return Settings.Email; }
            set
            {
                if (string.Equals(Email, value, StringComparison.Ordinal))
                {
                    return;
                }

                Settings.Email = value;
                TriggerChanged(nameof(Email));
            }
        }

        public string Name
        {
            // A first name of X and a last name of Y give "X Y". An empty last name leaves a
            // trailing space, and empty first and last names give a single space.
            get { return FirstName + " " + LastName; }
        }

        public string ProfileImage
        {
            get { return Settings.ProfileImage; }
        }

        public bool OnboardingIsVisible
        {
            get { return Settings.IsObterexUser(); }
        }

        private bool privacyPolicyIsVisible;

        public bool PrivacyPolicyIsVisible
        {
            get => privacyPolicyIsVisible;
            set
            {
                if (privacyPolicyIsVisible == value)
                {
                    return;
                }

                privacyPolicyIsVisible = value;
                TriggerChanged(nameof(PrivacyPolicyIsVisible));
            }
        }

        private string privacyPolicyText;

        public string PrivacyPolicyText
        {
            get => privacyPolicyText;
            set
            {
                if (string.Equals(privacyPolicyText, value, StringComparison.Ordinal))
                {
                    return;
                }

                privacyPolicyText = value;
                // GotoPrivacyPolicy is announced too, because its command reads PrivacyPolicyText
                // when it runs.
                TriggerChanged(nameof(GotoPrivacyPolicy));
                TriggerChanged(nameof(PrivacyPolicyText));
            }
        }

        public ICommand GotoOnboarding
        {
            get { return new Command(async () => { await Navigation.PushAsync(Resolver.Resolve<OnboardingUserView>()); }); }
        }

        public ICommand GotoAccount
        {
            get { return new Command(async () => { await Navigation.PushAsync(Resolver.Resolve<SettingsView>()); }); }
        }

        public ICommand GotoPrivacyPolicy
        {
            get
            {
                // Builds the policy page in code, with the text rendered as HTML and a style taken
                // from application resources.
                return new Command(() =>
                {
                    var content = new ScrollView
                    {
                        Content = new StackLayout
                        {
                            Margin = new Thickness(20),
                            Children =
                            {
                                new Label
                                {
                                    Text = PrivacyPolicyText,
                                    TextType = TextType.Html,
                                    Style = (Style) Application.Current.Resources["Body2SansRegular"]
                                }
                            }
                        }
                    };

                    Navigation.PushAsync(new ContentPage {Content = content});
                });
            }
        }

        public ICommand OpenSubstitureSelector
        {
            get
            {
                // The command parameter is expected to be a SubstituteModel; any other parameter
                // does nothing.
                return new Command(async (data) =>
                {
                    SubstituteModel model = data as SubstituteModel;

                    if (model != null)
                    {
                        // Tapping acts as a toggle: a row that has a substitute goes to removal,
                        // and a row without one opens the picker.
                        if (model.User != null)
                        {
                            await RemoveSubstitute(model.ContractUserId);
                        }
                        else
                        {
                            var view = Resolver.Resolve<SelectSubstituteView>();

                            // The picker receives the contract's id, while the handler below
                            // passes ContractUserId to SetSubstitute.
                            view.OpenForContract(model.ContractId);
                            // The handler is attached before the view is pushed. Answering NO
                            // leaves the picker open, while YES starts SetSubstitute and pops the
                            // picker without waiting for the action to finish.
                            view.UserSelected += async (sender, e) =>
                            {
                                var confirm = await UserDialogs.Instance.ConfirmAsync("Set " + e.Name + " as your substitute?", "", "YES", "NO");
                                if (confirm == true)
                                {
                                    SetSubstitute(e, model.ContractUserId);
                                    await Navigation.PopAsync();
                                }
                            };
                            await Navigation.PushAsync(view);
                        }
                    }
                });
            }
        }

        /// <summary>
        /// The contractId parameter receives model.ContractUserId from the picker handler.
        /// </summary>
        private async void SetSubstitute(SubstituteUser substitute, long contractId)
        {
            await this.actions.SetSubstitute(contractId, substitute);
        }

        /// <summary>
        /// Called with model.ContractUserId. Answering NO leaves the substitute in place.
        /// </summary>
        private async System.Threading.Tasks.Task RemoveSubstitute(long contractId)
        {
            var confirm = await UserDialogs.Instance.ConfirmAsync("Remove selected user as your substitute", "", "REMOVE", "NO");
            if (confirm == true)
            {
                await this.actions.RemoveSubstitute(contractId);
            }
        }

        public ICommand GotoNotificationSettings
        {
            get
            {
                return new Command(async () => { await Navigation.PushAsync(Resolver.Resolve<NotificationSettingsView>()); });
            }
        }
    }
}
