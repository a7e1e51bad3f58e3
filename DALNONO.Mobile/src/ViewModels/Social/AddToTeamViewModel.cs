/*
 * Backs a screen for picking a user to add to a team. User names pushed from the store replace
 * Users, and UserFilter narrows them by dropping the current UserId and any key that matches a
 * child's IdStoreId; OnAppear runs the same narrowing again. Typing goes through SearchCommand,
 * which waits 500 ms before Search matches names and publishes up to 15 keys through UsersFilter,
 * while ShowUsersFilter shows or hides the suggestions. SelectUserCommand stores the chosen key,
 * and NextBtnCommand sends it to the Actions service and leaves the page.
 */
using DALNONO.Mobile.Core.Services;
using DALNONO.Mobile.StateStore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace DALNONO.Mobile.ViewModels.Social
{
    public class AddToTeamViewModel : ViewModelBase
    {
        /// <summary>
        /// Holds the token source for the pending debounce delay. Each search swaps in a fresh
        /// source and cancels the old one, so only the delay from the latest call can finish.
        /// </summary>
        CancellationTokenSource throttleCts = new CancellationTokenSource();
        public AddToTeamViewModel(Store store) : base()
        {
            // An empty name map is ignored, so a store update with no names keeps the current list
            // instead of clearing it.
            store.Subscribe(state => state.UserNames, (userNames) => {
                if (userNames.Any())
                {
                    Users = userNames;
                    UserFilter();
                }
            });
        }
        public string searchText;

        private string userId;

        public string UserId
        {
            get { return userId; }
            set
            {
                if (string.Equals(userId, value, StringComparison.Ordinal))
                {
                    return;
                }

                userId = value;
                RaisePropertyChanged(PropertyName.UserId);
            }
        }

        private List<IdStoreUser> children;

        public List<IdStoreUser> Children
        {
            get { return children; }
            set
            {
                if (Equals(Children, value))
                {
                    return;
                }

                children = value;
                RaisePropertyChanged(PropertyName.Children);
            }
        }

        private string selectedUserId;

        public string SelectedUserId
        {
            get { return selectedUserId; }
            set
            {
                if (string.Equals(selectedUserId, value, StringComparison.Ordinal))
                {
                    return;
                }

                selectedUserId = value;
                // IsSelectedUserId is derived from this value, so its change is raised too and
                // bindings that depend on having a selection refresh.
                RaisePropertyChanged(PropertyName.IsSelectedUserId);
                RaisePropertyChanged(PropertyName.SelectedUserId);
            }
        }

        public bool IsSelectedUserId
        {
            get
            {
                return !string.IsNullOrEmpty(SelectedUserId);
            }
        }

        private bool showUsersFilter;

        public bool ShowUsersFilter
        {
            get { return showUsersFilter; }
            set
            {
                if (showUsersFilter == value)
                {
                    return;
                }

                showUsersFilter = value;
                RaisePropertyChanged(PropertyName.ShowUsersFilter);
            }
        }

        private Dictionary<string, UserName> users;

        public Dictionary<string, UserName> Users
        {
            get { return users; }
            set
            {
                if (Equals(Users, value))
                {
                    return;
                }

                users = value;
                RaisePropertyChanged(PropertyName.Users);
            }
        }

        private List<string> usersFilter;

        public List<string> UsersFilter
        {
            get { return usersFilter; }
            set
            {
                if (Equals(UsersFilter, value))
                {
                    return;
                }

                usersFilter = value;
                RaisePropertyChanged(PropertyName.UsersFilter);
            }
        }


        private List<string> foundUsers;

        public List<string> found
        {
            get { return foundUsers; }
            set
            {
                if (Equals(found, value))
                {
                    return;
                }

                foundUsers = value;
                RaisePropertyChanged(PropertyName.found);
            }
        }



        public ICommand SearchCommand
        {
            get
            {
                return new Command(async () =>
                {
                    await DelayedQueryForKeyboardTypingSearches().ConfigureAwait(false);
                });
            }
        }
        async Task DelayedQueryForKeyboardTypingSearches()
        {
            // When the delay is cancelled, the OnlyOnRanToCompletion continuation is cancelled
            // too, and awaiting it throws. The empty catch below absorbs that, so a superseded
            // search ends quietly.
            try
            {
                // Exchange stores the new source and returns the previous one in a single step,
                // and that previous one is then cancelled. A delay started by an earlier call
                // therefore ends as cancelled, so rapid typing runs Search once, 500 ms after the
                // last call.
                Interlocked.Exchange(ref throttleCts, new CancellationTokenSource()).Cancel();
                await Task.Delay(TimeSpan.FromMilliseconds(500), throttleCts.Token

                // if the delay wan't canceled this continuation will run
                // on the main thread. NOTE that throttleCts.Token must be 
                // passed to Delay, as is done above, NOT to ContinueWith 
                ).ContinueWith((task) =>
                {

                    Search();

                }, CancellationToken.None,
                    TaskContinuationOptions.OnlyOnRanToCompletion,
                       TaskScheduler.FromCurrentSynchronizationContext());
            }          
            catch (Exception) { }

        }



        private void Search()
        {

            // Text of three characters or fewer hides the suggestion list instead of searching.
            // For example, "jo" hides it and "joh" searches.
            if (SearchText.Length > 2)
            {

                ShowUsersFilter = true;

                // Both sides are lowercased for a case-insensitive substring test. At most the
                // first 15 matches in dictionary order are kept, and the list stores their keys,
                // not their names.
                found = Users.Where(p => p.Value.Name.ToLower().Contains(SearchText.ToLower())).Take(15).Select(d => d.Key).ToList();

                // UsersFilter is first replaced by a new empty list and then set to the results on
                // the main thread. Listeners therefore get two change notifications, with the
                // empty list first.
                UsersFilter = new List<string>();

                Device.BeginInvokeOnMainThread(() =>
                {
                    UsersFilter = found;
                });
            }
            else
            {
                ShowUsersFilter = false;
            }


        }

        private string searchTextValue;

        public string SearchText
        {
            get { return searchTextValue; }
            set
            {
                if (string.Equals(searchTextValue, value, StringComparison.Ordinal))
                {
                    return;
                }

                searchTextValue = value;
                RaisePropertyChanged(PropertyName.SearchText);
            }
        }




        public ICommand NextBtnCommand
        {
            get
            {

                return new Command(async (obj) =>
                {
                    if (!string.IsNullOrEmpty(SelectedUserId))
                    {
                        // The add call runs on a thread-pool task and is awaited, so tracking and
                        // the page pop happen only after it completes. With no selection, the
                        // command does nothing.
                        await Task.Run(async () => await Resolver.Resolve<Actions>().AddDashedUser(SelectedUserId));
                        TrackingHelper.TrackActionEvent("Added user to team", null);
                        await Navigation.PopAsync();
                    }

                });
            }
        }


        public ICommand SelectUserCommand
        {
            get
            {

                return new Command((obj) =>
                {
                    // A parameter that is not a string is ignored. A string becomes the selection
                    // and closes the suggestion list.
                    if (obj is string id)
                    {
                        SelectedUserId = id;
                        ShowUsersFilter = false;
                    }
                });
            }

        }



        public void OnAppear()
        {
            // Children arrive after the names, so the list is narrowed again here.
            if (Users != null)
            {
                UserFilter();
            }
        }



        /// <summary>
        /// Rebuilds Users as a new dictionary, so the setter always sees a different reference and
        /// raises a change. A null Children skips the child test. For example, keys a, b and c,
        /// with one child whose IdStoreId is b and a UserId of c, leave only a.
        /// </summary>
        public void UserFilter()
        {

            Users = Users
                    .Where(k => Children == null || !Children.Any(c => c.IdStoreId == k.Key))
                    .Where(p => p.Key != UserId)
                    .ToDictionary(i => i.Key, i => i.Value);



        }
    }
}
