/*
 * Backs a service request detail screen. The caller sets Item and then calls OnAppear, which
 * builds six summary rows from Item, copies its ticket id into ItemId and starts LoadDataAsync
 * without waiting for it. LoadDataAsync fetches the detail using the stored access token and gives
 * each distinct commenter a color from ImageColors. It then posts the comments, the work order
 * number and the final CurrentState back to the UI thread. CurrentState drives the loading display
 * for the whole screen, and each ItemModel row has its own LayoutState so that a single row can
 * show as loading.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using DALNONO.Mobile.Core.Helpers;
using DALNONO.Mobile.Core.Rest.Models;
using DALNONO.Mobile.Core.Services;
using Object = System.Object;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;

namespace DALNONO.Mobile.ViewModels.ServiceRequest
{
    using Settings = DALNONO.Mobile.Core.Helpers.Settings;

    /// <summary>
    /// TriggerChanged and Navigation, both used below, come from ViewModelBase.
    /// </summary>
    public class ServiceRequestDetailViewModel : ViewModelBase
    {
        private readonly ServiceRequestsService serviceRequestsService;
        private ServiceRequestEntity item;
        private string itemId;
        private LayoutState currentState;

        public ServiceRequestDetailViewModel(ServiceRequestsService serviceRequestsService)
        {
            this.serviceRequestsService = serviceRequestsService;
            // Starts as Loading and turns to None once the detail call has succeeded or failed.
            CurrentState = LayoutState.Loading;
        }

        /// <summary>
        /// Must be set before OnAppear runs, because OnAppear reads its fields with no null check.
        /// </summary>
        public ServiceRequestEntity Item
        {
            get => item;
            set
            {
                if (Equals(item, value))
                {
                    return;
                }

                item = value;
                TriggerChanged(nameof(Item));
            }
        }

        public string ItemId
        {
            get => itemId;
            set
            {
                if (string.Equals(itemId, value, StringComparison.Ordinal))
                {
                    return;
                }

                itemId = value;
                TriggerChanged(nameof(ItemId));
            }
        }

        public LayoutState CurrentState
        {
            get => currentState;
            set
            {
                if (currentState == value)
                {
                    return;
                }

                currentState = value;
                TriggerChanged(nameof(CurrentState));
            }
        }

        /// <summary>
        /// This is derived from Comments and is only re-announced by the Comments setter, so adding
        /// to the existing list in place leaves the binding stale.
        /// </summary>
        public bool CommnetIsVisseble
        {
            get => Comments.Count > 0;
        }
        
        private List<ItemModel> items;

        public List<ItemModel> Items
        {
            get => items;
            set
            {
                if (Equals(items, value))
                {
                    return;
                }

                items = value;
                TriggerChanged(nameof(Items));
            }
        }

        /// <summary>
        /// Colors are handed out by the order in which commenters appear, modulo the length, so the
        /// seventh distinct commenter reuses the first entry.
        /// </summary>
        public string[] ImageColors =  {"#36485C", "#317DB8", "#98A4A7", "#36485C", "#317DB8", "#98A4A7"};

        /// <summary>
        /// Starts as an empty list rather than null, so CommnetIsVisseble can read Count before any
        /// load has finished.
        /// </summary>
        private List<ServiceRequestReportedComment> comments = new List<ServiceRequestReportedComment>();

        public List<ServiceRequestReportedComment> Comments
        {
            get => comments;
            set
            {
                if (Equals(comments, value))
                {
                    return;
                }

                comments = value;
                TriggerChanged(nameof(CommnetIsVisseble));
                TriggerChanged(nameof(Comments));
            }
        }

        public void OnAppear()
        {
            // Rows are listed in display order. The "Work order" row starts as Loading and is
            // found again later by its SecodText label, so that text must match the lookup in
            // LoadDataAsync.
            Items = new List<ItemModel>
            {
                new ItemModel() {FirstText = Item.Status, SecodText = "Status", IconCode = "\ue86c", CurrentStateTest = LayoutState.None},
                new ItemModel() {FirstText = Item.ChangeDateTimeString, SecodText = "Last update", IconCode = "\ue8b5", CurrentStateTest = LayoutState.None},
                new ItemModel() {FirstText = Item.TickedId, SecodText = "Service Request", IconCode = "\ue638", CurrentStateTest = LayoutState.None},
                new ItemModel() {FirstText = "Loading ...", SecodText = "Work order", IconCode = "\ue8b0", CurrentStateTest = LayoutState.Loading},
                new ItemModel() {FirstText = Item.ReportedByUsername, SecodText = "Reported by", IconCode = "\ue7fd", CurrentStateTest = LayoutState.None},
                new ItemModel() {FirstText = Item.ReportDateTimeString, SecodText = "Created", IconCode = "\ue150", CurrentStateTest = LayoutState.None}
            };

            // LoadDataAsync sends ItemId, not Item, to the service.
            ItemId = this.Item.TickedId;
            // The load runs on a worker thread while OnAppear returns at once, which is why every
            // view-facing change in LoadDataAsync goes through Device.BeginInvokeOnMainThread.
            Task.Run(async () => { await LoadDataAsync(); });
        }

        private async Task LoadDataAsync()
        {
            try
            {
                var respons = await serviceRequestsService.GetServiceRequestsDetail(Settings.MWAccessToken, ItemId);

                // When the response has no comments, Comments keeps its previous list, but the
                // work order row is still filled in below.
                if (respons.Comments.Any())
                {
                    // GroupBy yields groups in the order each name first appears. For names A, B,
                    // A, C, it gives A index 0, B index 1 and C index 2, and both comments by A
                    // share ImageColors[0].
                    var grupedCustomerList = respons.Comments.GroupBy(u => u.CommentedByName).ToList();
                    var indexColor = 0;
                    foreach (var grupe in grupedCustomerList)
                    {
                        // The Select exists only for its side effect on each matching comment, and
                        // ToList forces it to run; without ToList no ColorIndex would be set.
                        respons.Comments.Where(x => x.CommentedByName.Equals(grupe.Key)).Select(c =>
                        {
                            // The modulo wraps the index, so the seventh group (indexColor 6) gets
                            // 6 % 6 = 0.
                            c.ColorIndex = this.ImageColors[indexColor % this.ImageColors.Length];
                            return c;
                        }).ToList();
                        indexColor++;
                    }

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        Comments = respons.Comments;
                    });
                }

                Device.BeginInvokeOnMainThread(() =>
                {
                    // The existing row is changed in place. It raises its own PropertyChanged
                    // events, and Items is then re-announced as a whole as well.
                    Items.Where(x => x.SecodText.Equals("Work order")).Select((c) =>
                    {
                        c.CurrentStateTest = LayoutState.None;
                        c.FirstText = respons.WoNum;
                        return c;
                    }).ToList();
                    TriggerChanged("Items");
                });

                // This returns the whole screen from Loading once the fetch has succeeded.
                Device.BeginInvokeOnMainThread(() => this.CurrentState = LayoutState.None);
            }
            catch (Exception e)
            {
                // The screen leaves Loading and the error is shown; the work order row keeps
                // "Loading ...".
                Device.BeginInvokeOnMainThread(() => this.CurrentState = LayoutState.None);
                // The exception is handled here rather than rethrown, because the task started in
                // OnAppear is never awaited and an escaping exception would go unobserved.
                await ExceptionHelper.HandleAsync(e, "Sorry, something went wrong");
            }
        }

        public ICommand CloseViewCommand
        {
            // Each read builds a new Command that pops the top modal page.
            get { return new Command(() => Navigation.PopModalAsync());}
        }

        /// <summary>
        /// A single summary row. It raises its own change notifications, so rows can be updated
        /// without replacing the Items list.
        /// </summary>
        public class ItemModel : INotifyPropertyChanged
        {
            private string firstText;
            private string secodText;
            private string iconCode;

            private LayoutState currentState;

            public string FirstText
            {
                get => firstText;
                set
                {
                    if (string.Equals(firstText, value, StringComparison.Ordinal))
                    {
                        return;
                    }

                    firstText = value;
                    TriggerChanged(nameof(FirstText));
                }
            }

            public string SecodText
            {
                get => secodText;
                set
                {
                    if (string.Equals(secodText, value, StringComparison.Ordinal))
                    {
                        return;
                    }

                    secodText = value;
                    TriggerChanged(nameof(SecodText));
                }
            }

            public string IconCode
            {
                get => iconCode;
                set
                {
                    if (string.Equals(iconCode, value, StringComparison.Ordinal))
                    {
                        return;
                    }

                    iconCode = value;
                    TriggerChanged(nameof(IconCode));
                }
            }

            /// <summary>
            /// A per-row loading state, separate from the screen's CurrentState; OnAppear starts
            /// only the "Work order" row as Loading.
            /// </summary>
            public LayoutState CurrentStateTest
            {
                get => currentState;
                set
                {
                    if (currentState == value)
                    {
                        return;
                    }

                    currentState = value;
                    TriggerChanged(nameof(CurrentStateTest));
                }
            }

            public event PropertyChangedEventHandler PropertyChanged;

            protected void TriggerChanged(string propertyName)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
