/*
 * Backs a recipients list screen by loading the recipient ids of one update, pairing them with
 * names and titles from the store, and showing them in name order in pages of batchSize. The full
 * list lives in recipientObjects, while recipientObjectsOrderBy holds the current sorted or
 * filtered view that paging and searching read from. RecipientObjects is the bound collection,
 * which is replaced on reload and empty search and refilled in place on filtered search. Searches
 * are debounced, and isSearching blocks paging until Search finishes.
 */
using DALNONO.Mobile.StateStore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;

namespace DALNONO.Mobile.Views.Social{
    public class RecipientsViewModel : DALNONO.Mobile.ViewModels.ViewModelBase
    {
        public RecipientsViewModel() : base(null)
        {
            store = Resolver.Resolve<Store>();
            CurrentState = LayoutState.Loading;
            // Fills the bound list with batchSize blank entries while the state is Loading; the
            // subscription callback in OnAppearing later replaces them with real recipients.
            for (int i = 0; i < batchSize; i++)
            {
                recipientObjects.Add(new RecipientObject
                {
                    Id = "",RecipientTitle = "\n",RecipientName = "",RecipientImage = ""
                });
            }
            RecipientObjects = new ObservableRangeCollection<RecipientObject>(recipientObjects);
        }

        private readonly Store store;
        public void OnAppearing()
        {
            _filter = ItemMatches;
            // Runs on UserNames changes: fetches the ids for SelectedUpdateId, keeps only ids
            // present in userNames, sorts by name and shows the first batchSize entries.
            store.Subscribe(state => state.UserNames, async userNames =>
            {
                 recipients = await Resolver.Resolve<Actions>().FetchRecipientsForUpdates(SelectedUpdateId);
                 recipientObjects = new List<RecipientObject>();
                 foreach (var item in recipients)
                 {
                     // Ids with no entry in userNames are dropped, so the list can be shorter than
                     // recipients.
                     if(userNames != null && userNames.ContainsKey(item))
                     recipientObjects.Add(new RecipientObject
                     {
                         Id = item,RecipientTitle ="\n"+userNames[item].Title, RecipientName = userNames[item].Name,
                         RecipientImage = "https://images.example//" + item
                     });
                 }
                 recipientObjectsOrderBy =
                     recipientObjects.OrderBy(x => x.RecipientName).ToList();
                 RecipientObjects =
                     new ObservableRangeCollection<RecipientObject>(recipientObjectsOrderBy.Take(batchSize));

            });

            // Clears the Loading state about one second after OnAppearing, whether or not the
            // fetch has finished.
            Task.Delay(500).ContinueWith(task =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                });
                Task.Delay(500).ContinueWith( args =>
                {
                    CurrentState = LayoutState.None;

                });
            });
        }

        /// <summary>
        /// Case-insensitive substring test; an empty filter matches every name, because
        /// Contains("") is true.
        /// </summary>
        bool ItemMatches(string filter, RecipientObject item)
        {
            filter = filter ?? "";

            return item.RecipientName.ToLower().Contains(filter?.ToLower());
        }
        
        public string SelectedUpdateId = string.Empty;
        /// <summary>
        /// The sorted or filtered list that paging skips and takes from; Search and FilterItems
        /// rebuild it.
        /// </summary>
        List<RecipientObject> recipientObjectsOrderBy = new List<RecipientObject>();
        /// <summary>
        /// Every loaded recipient; filtering always starts from this list.
        /// </summary>
        List<RecipientObject> recipientObjects = new List<RecipientObject>();

        string _searchText;
        bool isSearching = false;
        Func<string, RecipientObject, bool> _filter;
        int batchSize = 20;
        /// <summary>
        /// Counts the items added beyond the first page; SearchCommand resets it to 0.
        /// </summary>
        int currentFlightIndex = 0;

        public string SearchText
        {
            get { return _searchText; }
            set
            {
                if (string.Equals(_searchText, value, StringComparison.Ordinal))
                    return;

                _searchText = value;
                OnPropertyChanged(nameof(SearchText));
            }
        }

        LayoutState _currentState;
        public LayoutState CurrentState
        {
            get { return _currentState; }
            set
            {
                if (_currentState == value)
                    return;

                _currentState = value;
                OnPropertyChanged(nameof(CurrentState));
            }
        }

        ObservableRangeCollection<RecipientObject> _recipientObjects;
        public ObservableRangeCollection<RecipientObject> RecipientObjects
        {
            get { return _recipientObjects; }
            set
            {
                if (Equals(RecipientObjects, value))
                    return;

                _recipientObjects = value;
                // The command getter builds a new Command each time, so this notification makes
                // the binding fetch a fresh one.
                OnPropertyChanged(nameof(RemainingItemsCommnad));
                OnPropertyChanged(nameof(RecipientObjects));
            }
        }

        Action _scrollToFirstIndex;
        public List<string> recipients = new List<string>();
        public Action ScrollToFirstIndex
        {
            get
            {
                return _scrollToFirstIndex;
            }
            set
            {
                if (Equals(_scrollToFirstIndex, value))
                    return;

                _scrollToFirstIndex = value;
                OnPropertyChanged(nameof(ScrollToFirstIndex));
            }
        }
        public ICommand SearchCommand
        {
            get
            {
                return new Command(async () =>
                {
                    TrackingHelper.TrackActionEvent("SearchRecipients", null);
                    // Resets paging, and isSearching stops RemainingItemsCommnad from adding pages
                    // until Search clears the flag.
                    batchSize = 20;
                    currentFlightIndex = 0;
                    isSearching = true;
                    await DelayedQueryForKeyboardTypingSearches().ConfigureAwait(false);
                });
            }
        }

        public ICommand RemainingItemsCommnad
        {
            get
            {
                return new Command(prm =>
                {
                    if (IsBusy || isSearching)
                        return;

                    IsBusy = true;
                    // Adds the next page. With batchSize 20, the first call skips 20 and takes
                    // items 20–39, then currentFlightIndex becomes 20, so the next call skips 40.
                    RecipientObjects.AddRange(recipientObjectsOrderBy.Skip(batchSize + currentFlightIndex).Take(batchSize),
                        System.Collections.Specialized.NotifyCollectionChangedAction.Add);
                    currentFlightIndex += batchSize;
                    IsBusy = false;

                }, arg =>
                {
                    return !IsBusy && !isSearching;
                });
            }
        }

        CancellationTokenSource throttleCts = new CancellationTokenSource();
        async Task DelayedQueryForKeyboardTypingSearches()
        {
            try
            {
                // Swaps in a new token and cancels the previous one, so only the last of several
                // quick calls gets past the delay.
                Interlocked.Exchange(ref throttleCts, new CancellationTokenSource()).Cancel();

                // A cancelled delay leaves the continuation cancelled, so awaiting it throws and
                // the catch below absorbs it. A completed delay runs Search on the captured
                // synchronization context.
                await Task.Delay(TimeSpan.FromMilliseconds(500), throttleCts.Token).ContinueWith(
                    task => Search(), CancellationToken.None, TaskContinuationOptions.OnlyOnRanToCompletion,
                    TaskScheduler.FromCurrentSynchronizationContext());
            }
            catch (Exception)
            {
                // ignored
            }
        }

        void Search()
        {
            // Only searches of three or more characters filter. An empty search restores the full
            // sorted list. One or two characters leave the list unchanged but still scroll to the
            // top and clear isSearching.
            if (!string.IsNullOrEmpty(SearchText) && SearchText.Length > 2)
            {
                FilterItems(SearchText.Trim());
            }
            else if (string.IsNullOrEmpty(SearchText))
            {
                recipientObjectsOrderBy =
                    recipientObjects.OrderBy(x => x.RecipientName).ToList();
                RecipientObjects =
                    new ObservableRangeCollection<RecipientObject>(recipientObjectsOrderBy.Take(batchSize));
            }
            ScrollToFirstIndex?.Invoke();
            isSearching = false;
        }
        
        void FilterItems(string filter)
        {
            // This filters the full set, not the earlier matches, so a changed or wider search
            // finds everyone whose name matches.
            var filterApplied = recipientObjects.Where(item => _filter(filter, item)).ToList();
            // Names whose first letter matches the filter's first letter come first, then the
            // rest, each group by name. For filter "ann", "Anna" and "Annette" come before
            // "Joanne".
            recipientObjectsOrderBy = filterApplied.OrderByDescending(z => z.RecipientName.ToLower()[0] == filter.ToLower()[0]).ThenBy(i => i.RecipientName).ToList();
            // Refills the existing bound collection in place instead of assigning a new one.
            RecipientObjects.ReplaceRange(new ObservableRangeCollection<RecipientObject>(recipientObjectsOrderBy.Take(batchSize)));
        }

        public override void Appearing()
        {
            base.Appearing();
        }
    }

    /// <summary>
    /// Row data for one recipient; RecipientTitle starts with a newline and RecipientImage is a URL
    /// ending in the recipient id.
    /// </summary>
    public class RecipientObject
    {
        public string Id { get; set; }
        
        public string RecipientName { get; set; }
        
        public string RecipientImage { get; set; }
        
        public string RecipientTitle { get; set; }
    }
}
