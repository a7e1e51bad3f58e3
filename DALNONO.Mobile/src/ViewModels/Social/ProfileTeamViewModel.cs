/*
 * Drives a team profile screen. It watches the store's signed-in user, loads that user's manager,
 * peers and team through the user service on a worker thread, and publishes them as named groups
 * for binding. Store subscriptions made on first appearance are switched off on disappearing and
 * back on when appearing. The isLoadedOns flag limits PopulateUserData to one load until a
 * disappear, a team-list change or a member removal clears it. Commands open the dialer, messaging
 * or mail, push the add-to-team or member profile page, or remove a team member. The birthday
 * helpers split the loaded team into Today, Recent birthdays and up to twelve month groups
 * starting with the current month.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using DALNONO.Mobile.Core.Services;
using DALNONO.Mobile.Core.Social.Models;
using DALNONO.Mobile.StateStore;
using DALNONO.Mobile.Views.Social;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DALNONO.Mobile.ViewModels.Social
{
    public class ProfileTeamViewModel : ViewModelBase
    {
        /// <summary>
        /// Base address that UserImage joins with the user id.
        /// </summary>
        const string PROFILE_IMAGE_URL = "https://profile-images.example";

        #region Fields...
        UserService userService;
        /// <summary>
        /// Set when a load starts, and cleared by Disappearing, by a team-list change for managers
        /// and by removing a member. While it is set, PopulateUserData returns at once, so repeated
        /// Appearing calls or store callbacks don't start a second load.
        /// </summary>
        bool isLoadedOns;
        Store _store;
        StoreStateSelector userSub;
        /// <summary>
        /// Second subscription, made only for managers and grandparents; the ?? reuses it, so later
        /// user updates don't stack subscriptions.
        /// </summary>
        StoreStateSelector userFirebaseSub;
        bool canAddUser;
        string userName;
        string userTitle;
        string userPhone;
        string userId;
        Action showUserBirthdayFromNotification;
        Action moveToTeamTab;
        List<IdStoreUser> peers;
        List<IdStoreUser> children;
        /// <summary>
        /// Holds the loaded manager as a one-entry list; it is left unchanged when the user has no
        /// manager.
        /// </summary>
        List<IdStoreUser> manager;
        List<IdStoreUserGroup> idStoreUserGroups = new List<IdStoreUserGroup>();
        /// <summary>
        /// Working list that PopulateUserData fills and then hands to IdStoreUserGroups as the same
        /// instance.
        /// </summary>
        List<IdStoreUserGroup> IdStoreUserAdd = new List<IdStoreUserGroup>();
        /// <summary>
        /// Collects birthday groups while GetUserBirthdayListByGroup runs; each call replaces it
        /// with a fresh list.
        /// </summary>
        List<UserBirthdayGroup> userBirthdayGroupsAdd = new List<UserBirthdayGroup>();
        List<UserBirthdayGroup> userBirthdayGroups = new List<UserBirthdayGroup>();
        bool userBirthdayListViewIsIsVisible;
        #endregion

        #region Methods..

        /// <summary>
        /// Loads the profile for the current UserId; nothing happens while the id is empty or a
        /// load has already run.
        /// </summary>
        void StartLoading() { PopulateUserData(UserId); }
        /// <summary>
        /// Starts in the loading layout with content hidden until the first load finishes.
        /// </summary>
        public ProfileTeamViewModel(Store store) : base()
        {
            this._store = store;
            this.CurrentState = LayoutState.Loading;
            this.IsVisibleStateViewsContent = false;
        }

        public override void FirstAppear()
        {
            base.FirstAppear();
            // The callback gets the store's signed-in user. An empty UserId takes that user's id,
            // and a UserId set earlier is kept.
            this.userSub = this._store.Subscribe(
                state => state.FirebaseUser,
                (user) =>
                {
                    if (user != null)
                    {
                        if (string.IsNullOrEmpty(this.UserId))
                        {
                            this.UserId = user?.IdStoreObjectId;
                        }

                        if (user != null && (user.IsManager || user.IsGrandParent))
                        {
                            // Only set to true here; nothing in this class sets it back to false.
                            this.CanAddUser = true;
                            this.userFirebaseSub = this.userFirebaseSub ?? this._store.Subscribe(
                                state => state.FirebaseUser?.DashedTeamMembers,
                                (dashed) =>
                                {
                                    // A reload needs a known UserId and a team list with entries;
                                    // a null or empty list is ignored.
                                    if (!string.IsNullOrEmpty(this.UserId) && dashed?.Any() == true)
                                    {
                                        // A changed team list reloads the page even when it was loaded already.
                                        this.isLoadedOns = false;
                                        StartLoading();
                                    }
                                });
                        }

                        // Users without team members in the store still need one initial load,
                        // because the team-list subscription would never load for them.
                        if (user.DashedTeamMembers?.Any() != true)
                        {
                            StartLoading();
                        }
                    }
                });
        }

        /// <summary>
        /// Pauses both subscriptions and clears the loaded flag, so the next Appearing loads fresh
        /// data.
        /// </summary>
        public override void Disappearing()
        {
            base.Disappearing();

            if (this.userSub != null)
            {
                this.userSub.Active = false;
            }

            if (this.userFirebaseSub != null)
            {
                this.userFirebaseSub.Active = false;
            }

            this.isLoadedOns = false;
        }

        /// <summary>
        /// Turns the subscriptions back on, then calls StartLoading. After a Disappearing the flag
        /// is clear, so this really reloads; otherwise the call does nothing.
        /// </summary>
        public override void Appearing()
        {
            if (this.userSub != null)
            {
                this.userSub.Active = true;
            }

            if (this.userFirebaseSub != null)
            {
                this.userFirebaseSub.Active = true;
            }

            StartLoading();
            base.Appearing();
        }

        /// <summary>
        /// Raises a change only when the value differs, like the other setters in this class.
        /// </summary>
        public bool CanAddUser
        {
            get { return this.canAddUser; }
            set
            {
                if (this.canAddUser == value)
                    return;

                this.canAddUser = value;
                this.TriggerChanged();
            }
        }

        public string UserName
        {
            get { return this.userName; }
            set
            {
                if (string.Equals(this.userName, value, StringComparison.Ordinal))
                    return;

                this.userName = value;
                this.TriggerChanged();
            }
        }

        public string UserTitle
        {
            get { return this.userTitle; }
            set
            {
                if (string.Equals(this.userTitle, value, StringComparison.Ordinal))
                    return;

                this.userTitle = value;
                this.TriggerChanged();
            }
        }

        public string UserPhone
        {
            get { return this.userPhone; }
            set
            {
                if (string.Equals(this.userPhone, value, StringComparison.Ordinal))
                    return;

                this.userPhone = value;
                this.TriggerChanged();
            }
        }

        /// <summary>
        /// Computed from UserId, so it has no field of its own, and UserId's setter raises its
        /// change. An id of "42" gives the base address, a slash and "42"; an empty id gives the
        /// bundled default image name.
        /// </summary>
        public string UserImage
        {
            get
            {
                if (!string.IsNullOrEmpty(this.UserId))
                {
                    return $"{PROFILE_IMAGE_URL}/{this.UserId}";
                }

                return "defaultuserimage.png";
            }
        }

        /// <summary>
        /// Besides its own change, this raises UserImage and AddToTeamCommand, so bindings reread
        /// the image and the command.
        /// </summary>
        public string UserId
        {
            get { return this.userId; }
            set
            {
                if (string.Equals(this.userId, value, StringComparison.Ordinal))
                    return;

                this.userId = value;
                this.TriggerChanged(nameof(this.UserImage));
                this.TriggerChanged(nameof(this.AddToTeamCommand));
                this.TriggerChanged();
            }
        }

        public Action ShowUserBirthdayFromNotification
        {
            get { return this.showUserBirthdayFromNotification; }
            set
            {
                if (Equals(this.showUserBirthdayFromNotification, value))
                    return;

                this.showUserBirthdayFromNotification = value;
                this.TriggerChanged();
            }
        }
        public Action MoveToTeamTab
        {
            get { return this.moveToTeamTab; }
            set
            {
                if (Equals(this.moveToTeamTab, value))
                    return;

                this.moveToTeamTab = value;
                this.TriggerChanged();
            }
        }

        /// <summary>
        /// Set by ShowUserBirthdayList. If it is still set when a load finishes, PopulateUserData
        /// calls MoveToTeamTab and clears it.
        /// </summary>
        public bool UserBirthdayListViewIsIsVisible
        {
            get { return this.userBirthdayListViewIsIsVisible; }
            set
            {
                if (this.userBirthdayListViewIsIsVisible == value)
                    return;

                this.userBirthdayListViewIsIsVisible = value;
                this.TriggerChanged();
            }
        }

        /// <summary>
        /// Equals compares list references here, so only assigning a different list instance raises
        /// a change; adding to the current list does not.
        /// </summary>
        public List<IdStoreUser> Peers
        {
            get { return this.peers; }
            set
            {
                if (Equals(Peers, value))
                    return;

                this.peers = value;
                this.TriggerChanged();
            }
        }

        /// <summary>
        /// Also raises AddToTeamCommand, because that command passes Children to the add view.
        /// </summary>
        public List<IdStoreUser> Children
        {
            get { return this.children; }
            set
            {
                if (Equals(Children, value))
                    return;

                this.children = value;
                this.TriggerChanged(nameof(this.AddToTeamCommand));
                this.TriggerChanged();
            }
        }

        public List<IdStoreUser> Manager
        {
            get { return this.manager; }
            set
            {
                if (Equals(Manager, value))
                    return;

                this.manager = value;
                this.TriggerChanged();
            }
        }

        public List<IdStoreUserGroup> IdStoreUserGroups
        {
            get { return this.idStoreUserGroups; }
            set
            {
                if (Equals(IdStoreUserGroups, value))
                    return;

                this.idStoreUserGroups = value;
                this.TriggerChanged();
            }
        }

        /// <summary>
        /// After a load, this returns the same list instance that IdStoreUserGroups holds.
        /// </summary>
        public List<IdStoreUserGroup> IdStoreUserGroupAdd
        {
            get { return this.IdStoreUserAdd; }
            set
            {
                if (Equals(IdStoreUserGroupAdd, value))
                    return;

                this.IdStoreUserAdd = value;
                this.TriggerChanged();
            }
        }

        public List<UserBirthdayGroup> UserBirthdayGroupAdd
        {
            get { return this.userBirthdayGroupsAdd; }
            set
            {
                if (Equals(this.UserBirthdayGroupAdd, value))
                    return;

                this.userBirthdayGroupsAdd = value;
                this.TriggerChanged();
            }
        }

        public List<UserBirthdayGroup> UserBirthdayGroups
        {
            get { return this.userBirthdayGroups; }
            set
            {
                if (Equals(this.UserBirthdayGroups, value))
                    return;

                this.userBirthdayGroups = value;
                this.TriggerChanged();
            }
        }

        LayoutState currentState;

        /// <summary>
        /// Drives the state layout: Loading while PopulateUserData runs, and None once data or an
        /// error has been shown.
        /// </summary>
        public LayoutState CurrentState
        {
            get { return this.currentState; }
            set
            {
                if (this.currentState == value)
                    return;

                this.currentState = value;
                this.TriggerChanged();
            }
        }

        bool isVisibleStateViewsContent;

        /// <summary>
        /// Paired with CurrentState: false while loading and true once the load ends, whether it
        /// succeeded or failed.
        /// </summary>
        public bool IsVisibleStateViewsContent
        {
            get { return this.isVisibleStateViewsContent; }
            set
            {
                if (this.isVisibleStateViewsContent == value)
                    return;

                this.isVisibleStateViewsContent = value;
                this.TriggerChanged();
            }
        }

        /// <summary>
        /// Each read builds a new Command. Spaces are stripped before dialing, so "+1 555 0100"
        /// becomes "tel:+15550100". Null users and users without a phone are ignored.
        /// </summary>
        public System.Windows.Input.ICommand OnCallSelected
        {
            get
            {
                return new Command<object>(arg =>
                {
                    {
                        var user = arg as IdStoreUser;
                        if (user != null && !string.IsNullOrEmpty(user.Phone))
                        {
                            try
                            {
                                TrackingHelper.TrackActionEvent("Call user");
                                Launcher.OpenAsync(new Uri($"tel:{user.Phone.Replace(" ", "")}"));
                            }
                            catch (Exception e)
                            {
                                ExceptionHelper.HandleAsync(e, "Could not call, could be a incorrect number").ConfigureAwait(false);
                            }
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Works like OnCallSelected, but with the sms scheme and its own tracking event.
        /// </summary>
        public System.Windows.Input.ICommand OnSMSSelected
        {
            get
            {
                return new Command<object>(arg =>
                {
                    {
                        var user = arg as IdStoreUser;
                        if (user != null && !string.IsNullOrEmpty(user.Phone))
                        {
                            try
                            {
                                TrackingHelper.TrackActionEvent("Message user");
                                Launcher.OpenAsync(new Uri($"sms:{user.Phone.Replace(" ", "")}"));
                            }
                            catch (Exception e)
                            {
                                ExceptionHelper.HandleAsync(e, "Could not send sms, could be a incorrect number").ConfigureAwait(false);
                            }
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Opens a mailto address for any non-null user, with Email used as stored.
        /// </summary>
        public System.Windows.Input.ICommand OnEmailSelected
        {
            get
            {
                return new Command<object>(arg =>
                {
                    {
                        var user = arg as IdStoreUser;
                        if (user != null)
                        {
                            TrackingHelper.TrackActionEvent("Email user");
                            Launcher.OpenAsync(new Uri($"mailto:{user.Email}"));
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Shows an action sheet titled with the member's name, with Remove as the destructive
        /// button. Cancel or a dismissed sheet matches neither branch, so nothing happens.
        /// </summary>
        public System.Windows.Input.ICommand OnMoreSelected
        {
            get
            {
                return new Command<object>(async arg =>
                {
                    {
                        var item = arg as IdStoreUser;
                        if (item != null)
                        {
                            var action = await Application.Current.MainPage.DisplayActionSheet(item.Name, "Cancel", "Remove", "E-mail");

                            if (!string.IsNullOrEmpty(action) && action.Equals("E-mail"))
                            {
                                await Launcher.OpenAsync(new Uri($"mailto:{item.Email}"));

                            }
                            else if (!string.IsNullOrEmpty(action) && action.Equals("Remove"))
                            {
                                this.isLoadedOns = false;
                                Resolver.Resolve<Actions>().RemoveDashedUser(item.IdStoreId);
                                // The local copy drops the member at once, so the reload below
                                // does not add it back before the store reports the removal.
                                var dashed = Resolver.Resolve<AppState>().FirebaseUser?.DashedTeamMembers;
                                // ToList copies the matching entries before removal, so the
                                // collection is not changed while Where is still enumerating it.
                                dashed?.Where(d => d.Value.IdStoreId == item.IdStoreId).ToList().ForEach(d => dashed.Remove(d.Key));
                                this.CurrentState = LayoutState.Loading;
                                this.IsVisibleStateViewsContent = false;
                                // isLoadedOns was cleared above, so this call really reloads
                                // instead of returning early.
                                PopulateUserData(this.UserId);
                            }
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Passes the current UserId and Children to the resolved add view and then pushes it;
        /// nothing happens if the resolver returns null.
        /// </summary>
        public System.Windows.Input.ICommand AddToTeamCommand
        {
            get
            {
                return new Command<object>(arg =>
                {
                    var view = Resolver.Resolve<AddToTeamView>();
                    if (view != null)
                    {
                        view.SetUserIdAndShereTo(this.UserId, this.Children);
                        Navigation.PushAsync(view);
                    }
                });
            }
        }

        /// <summary>
        /// Opens the tapped member's profile by its Id, not by its IdStoreId.
        /// </summary>
        public System.Windows.Input.ICommand HandleUserTapped
        {
            get
            {
                return new Command<object>(async arg =>
                {
                    {
                        var item = arg as IdStoreUser;
                        if (item != null)
                        {
                            var view = Resolver.Resolve<UserProfileView>();
                            view.SetUserId(item.Id.ToString());
                            await Navigation.PushAsync(view);
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Returns at once on an empty id or when a load already ran. Otherwise it shows the
        /// loading layout and sets the flag before the task starts, so a second call can't start
        /// another load. The service calls then run on a worker thread.
        /// </summary>
        public void PopulateUserData(string userId)
        {
            if (!string.IsNullOrEmpty(userId) && !this.isLoadedOns)
            {
                this.CurrentState = LayoutState.Loading;
                this.IsVisibleStateViewsContent = false;
                this.isLoadedOns = true;

                Task.Run(async () =>
                {
                    try
                    {
                        // Fresh working list for this load, so groups from an earlier load are not
                        // repeated.
                        this.IdStoreUserGroupAdd = new List<IdStoreUserGroup>();
                        userService = Resolver.Resolve<UserService>();
                        var actions = Resolver.Resolve<Actions>();

                        var user = await userService.GetUser(userId);
                        // The manager lookup needs the ManagerId of the user just fetched, so
                        // these awaits run one after another.
                        var manager = await userService.GetUser(user.ManagerId);
                        // The result of MergeDashed on the user's Users becomes both Children and
                        // the Direct reports group.
                        var team = await actions.MergeDashed(user.Users);
                        var peers = await userService.GetMyPeers(userId);

                        // Every peer is marked as not dashed before it is shown.
                        peers.ForEach(peer => peer.IsDashed = false);

                        // The bound properties are set on the main thread.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            this.UserName = user.FirstName + " " + user.LastName;
                            this.UserTitle = user.Title;

                            // The manager is dropped from the peers, so they are not listed both
                            // under Manager and under Colleagues.
                            this.Peers = peers.Where(d => manager == null || d.IdStoreId != manager.IdStoreId).ToList();
                            this.Children = team;

                            if (manager != null)
                            {
                                this.Manager = new List<IdStoreUser> {
                            manager
                        };
                                this.IdStoreUserGroupAdd.Add(new IdStoreUserGroup("Manager", Manager));

                            }

                            // A Colleagues group is added when any peers came back, filtered the
                            // same way as Peers. Direct reports is added only when the team is
                            // non-empty. Manager, when present, comes first.
                            if (peers.Any())
                                this.IdStoreUserGroupAdd.Add((new IdStoreUserGroup("Colleagues", peers.Where(x => manager == null || x.IdStoreId != manager.IdStoreId).ToList())));

                            if (team.Any())
                                this.IdStoreUserGroupAdd.Add((new IdStoreUserGroup(" Direct reports", team)));


                            // A new list reference, so the setter raises a change for the grouped
                            // view.
                            this.IdStoreUserGroups = this.IdStoreUserGroupAdd;
                            // Raised even when the Manager setter skipped its own notification,
                            // for example when the user has no manager.
                            this.TriggerChanged(nameof(this.Manager));

                            this.CurrentState = LayoutState.None;
                            this.IsVisibleStateViewsContent = true;

                            // The notification callback runs only after the content is visible,
                            // and the error path does the same.
                            ShowUserBirthdayFromNotification?.Invoke();

                            if (this.UserBirthdayListViewIsIsVisible)
                            {
                                MoveToTeamTab?.Invoke();
                                this.UserBirthdayListViewIsIsVisible = false;
                            }
                        });
                    }
                    catch (Exception e)
                    {
                        // This catch block runs on the worker thread, so the screen is updated on
                        // the main thread like the results above.
                        await ExceptionHelper.HandleAsync(e, "Could not load userdata");
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            this.CurrentState = LayoutState.None;
                            this.IsVisibleStateViewsContent = true;
                            ShowUserBirthdayFromNotification?.Invoke();
                            Acr.UserDialogs.UserDialogs.Instance.Alert("At this moment our servers don't respond please try after a while.", "Please try later.", "Ok");
                        });
                    }
                });
            }
        }

        /// <summary>
        /// Builds the groups only when there are team members and the list is not already showing,
        /// then sorts each group by day of month. For example, members born on 15 June and 3 June
        /// list the 3rd first. The flag is set to true in every case, and the next finished load
        /// consumes it.
        /// </summary>
        public void ShowUserBirthdayList()
        {
            if (this.Children?.Any() == true && !this.UserBirthdayListViewIsIsVisible)
            {
                this.UserBirthdayGroups = new List<UserBirthdayGroup>();
                var sortedGroups = new List<UserBirthdayGroup>();
                var usersBirthdayListByGroup = this.GetUserBirthdayListByGroup(this.Children);

                foreach (var birthdayGroup in usersBirthdayListByGroup)
                {
                    sortedGroups.Add(new UserBirthdayGroup(birthdayGroup.Name, birthdayGroup.OrderBy(
                        p => p.DateOfBirthDateTimeFormat?.Day).ToList()));
                }

                this.UserBirthdayGroups = sortedGroups; 
                TrackingHelper.TrackViewEvent(nameof(this.ShowUserBirthdayList));
            }

            this.UserBirthdayListViewIsIsVisible = true;
        }
        #region private methods
        /// <summary>
        /// Rebuilds UserBirthdayGroupAdd from scratch and fills it in this order: Today, Recent
        /// birthdays, then months. DateTime.Now is read once, so all groups agree on the day, and
        /// Today's list is passed on so those users are not repeated in their month.
        /// </summary>
        public List<UserBirthdayGroup> GetUserBirthdayListByGroup(List<IdStoreUser> users)
        {
            UserBirthdayGroupAdd = new List<UserBirthdayGroup>();
            var dateTimeToday = DateTime.Now;
            var userListBirthdayToday = this.UsersBirthdayToday(users, dateTimeToday);
            this.UserRecentBirthday(users, dateTimeToday);
            this.UsersBirthdayNextYear(users, dateTimeToday, userListBirthdayToday);
            return UserBirthdayGroupAdd;
        }

        /// <summary>
        /// Collects users whose birthday, by day and month only, fell in the four days before
        /// today. With today on 10 March, 6 to 9 March qualify, 10 March goes to Today and 5 March
        /// does not qualify.
        /// </summary>
        void UserRecentBirthday(List<IdStoreUser> users, DateTime dataTimeToday)
        {
            var userListBirthdayRecent = new List<IdStoreUser>();
            // Both dates are moved into 2016, a leap year, so a 29 February birthday still parses
            // and the year of birth plays no part.
            DateTime datatimeToDayWithoutYear = DateTime.ParseExact($"{dataTimeToday.ToString("dd")}/{dataTimeToday.ToString("MM")}/2016", "dd/MM/yyyy", CultureInfo.InvariantCulture);

            foreach (var user in users)
            {
                if (user.DateOfBirthDateTimeFormat != null)
                {
                    DateTime? userDates = DateTime.ParseExact($"{user.DateOfBirthDateTimeFormat?.ToString("dd")}/{user.DateOfBirthDateTimeFormat?.ToString("MM")}/2016", "dd/MM/yyyy", CultureInfo.InvariantCulture);

                    // Only dates before today count. On 2 January the window starts at 29 December
                    // 2015, and only 1 January falls inside it among 2016 dates.
                    if (userDates.Value.Date < datatimeToDayWithoutYear.Date)
                    {
                        if (userDates.Value.Date >= datatimeToDayWithoutYear.AddDays(-4).Date)
                        {
                            userListBirthdayRecent.Add(user);


                        }
                    }
                }
            }

            if (userListBirthdayRecent.Count > 0)
            {
                UserBirthdayGroupAdd.Add(new UserBirthdayGroup("Recent birthdays", userListBirthdayRecent));
            }
        }

        /// <summary>
        /// Walks twelve months starting with the current one, adding a group for each month that
        /// has members who are not in Today or Recent birthdays.
        /// </summary>
        void UsersBirthdayNextYear(List<IdStoreUser> users, DateTime dateTimeToday, List<IdStoreUser> userListBirthdayToday)
        {
            var monthNames = new CultureInfo("en-US").DateTimeFormat.MonthNames;
            for (int i = dateTimeToday.Month; i < (12 + dateTimeToday.Month); i++)
            {
                var userListBirthdayNextYear = new List<IdStoreUser>();
                var nextYearLabel = "of " + dateTimeToday.AddYears(1).ToString("yyyy");
                // The month value is a zero-based index into MonthNames. With today in October, i
                // = 10 gives 9 (October), i = 12 gives 11 (December), and i = 13 gives 0
                // (January), which is labelled with next year.
                var month = i > 12 ? i - 13 : i - 1;
                DateTime datatimeToDayWithoutYear = DateTime.ParseExact($"{dateTimeToday.ToString("dd")}/{dateTimeToday.ToString("MM")}/2016", "dd/MM/yyyy", CultureInfo.InvariantCulture);

                foreach (var user in users)
                {
                    if (user.DateOfBirthDateTimeFormat != null)
                    {
                        DateTime? userDates = DateTime.ParseExact($"{user.DateOfBirthDateTimeFormat?.ToString("dd")}/{user.DateOfBirthDateTimeFormat?.ToString("MM")}/2016", "dd/MM/yyyy", CultureInfo.InvariantCulture);

                        if (user.DateOfBirthDateTimeFormat?.Month == month + 1)
                        {
                            // Skips users already in Today and users in the four-day recent
                            // window, so each user lands in one group. Earlier days of the current
                            // month that fall outside the window stay in the current month's
                            // group.
                            if (!userListBirthdayToday.Any(b => b.IdStoreId == user.IdStoreId))
                            {
                                if (userDates.Value.Date < datatimeToDayWithoutYear.Date)
                                {
                                    if (userDates.Value.Date >= datatimeToDayWithoutYear.AddDays(-4).Date)
                                    {
                                        continue;
                                    }
                                }

                                userListBirthdayNextYear.Add(user);
                            }
                        }
                    }
                }

                if (userListBirthdayNextYear.Count > 0)
                {
                    // Months from i above 12 get "of" and next year's number appended; the others
                    // keep the bare month name followed by a space.
                    UserBirthdayGroupAdd.Add(new UserBirthdayGroup(monthNames[month] + " " + ((i > 12) ? nextYearLabel : string.Empty), userListBirthdayNextYear));
                }
            }
        }

        /// <summary>
        /// Matches month and day of birth against today, so a 29 February birthday only matches on
        /// 29 February. The returned list lets UsersBirthdayNextYear skip these users.
        /// </summary>
        List<IdStoreUser> UsersBirthdayToday(List<IdStoreUser> users, DateTime dateTimeToday)
        {
            var userListBirthdayToDay = new List<IdStoreUser>();
            foreach (var user in users)
            {
                if (user.DateOfBirthDateTimeFormat != null)
                {
                    if (user.DateOfBirthDateTimeFormat?.Month == dateTimeToday.Month)
                    {
                        if (user.DateOfBirthDateTimeFormat?.Day == dateTimeToday.Day)
                        {
                            userListBirthdayToDay.Add(user);
                        }
                    }
                }
            }
            if (userListBirthdayToDay.Count > 0)
            {
                UserBirthdayGroupAdd.Add(new UserBirthdayGroup("Today", userListBirthdayToDay));
            }

            return userListBirthdayToDay;
        }
        #endregion
    }

    /// <summary>
    /// Copies the given users into itself through the List constructor and adds a Name label, so
    /// later changes to the source list don't reach the group.
    /// </summary>
    public class UserBirthdayGroup : List<IdStoreUser>
    {
        public string Name { get; private set; }

        public UserBirthdayGroup(string name, List<IdStoreUser> users) : base(users)
        {
            Name = name;
        }
    }

    /// <summary>
    /// Same shape as UserBirthdayGroup; PopulateUserData uses it for the Manager, Colleagues and
    /// Direct reports groups.
    /// </summary>
    public class IdStoreUserGroup : List<IdStoreUser>
    {
        public string Name { get; private set; }

        public IdStoreUserGroup(string name, List<IdStoreUser> users) : base(users)
        {
            Name = name;
        }
    }

    #endregion
}
