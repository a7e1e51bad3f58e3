/*
 * Keeps the delivery list screen in step with the store's deliveries. A store subscription set up
 * in the constructor copies each published list into AllConsignments, cuts it down to the active
 * segment, clears the refresh flag and rechecks e-mail sign-in. Appearing and the DoRefresh
 * command both only ask Actions to update deliveries and get nothing back, so the shown list
 * changes only when that subscription callback runs. Changing SegmentSelection raises change
 * notices but does not refilter by itself; the list is refiltered when the SegmentChanged command
 * executes.
 */
using Acr.UserDialogs;
using DALNONO.Mobile.Core.Helpers;
using DALNONO.Mobile.Core.MyDeliveries;
using DALNONO.Mobile.Helpers;
using DALNONO.Mobile.StateStore;
using DALNONO.Mobile.Views.MyDeliveries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using TinyPubSubLib;
using Xamarin.Forms;

namespace DALNONO.Mobile.ViewModels.MyDeliveries
{
    using Settings = DALNONO.Mobile.Core.Helpers.Settings;

    public class DeliveriesViewModel : ViewModelBase
    {
        private int _segmentSelection;
        private readonly Actions actions;

        public DeliveriesViewModel(Store store, Actions actions): base()
        {
            // The callback runs for each Deliveries value the store hands over; IsRefreshing is
            // set false only here in this class.
            store.Subscribe(state => state.Deliveries, (deliveries) =>
            {
                AllConsignments = deliveries;
                FilterShowingData();
                IsRefreshing = false;
                NeedsSignin = !Settings.IsEmailAuthenticated;
            });
            this.actions = actions;
        }

        public void FilterShowingData()
        {
            if(AllConsignments != null)
            {
                // The segment index is compared with 1: segment 1 keeps only archived items, while
                // 0 or any other value keeps only unarchived ones. A null AllConsignments leaves
                // Consignments as it was.
                Consignments = AllConsignments.Where(d => d.Archived == (_segmentSelection == 1)).ToList();
            }
        }

        public bool ArchiveSelected
        {
            get { return _segmentSelection == 1; }
        }

        public bool InboxSelected
        {
            get { return _segmentSelection == 0; }
        }

        /// <summary>
        /// A new Command is built on every read; SegmentSelection's setter raises a change under
        /// this property's name, which makes bindings read it again.
        /// </summary>
        public ICommand SegmentChanged => new Command((obj) =>
        {
            FilterShowingData();
        });

        /// <summary>
        /// Returns nothing; the list is replaced only when the store callback in the constructor
        /// runs.
        /// </summary>
        void UpdateConsignments()
        {
            actions.UpdateDeliveries();
        }

        private bool _needsSignin ;
        public bool NeedsSignin
        {
            get
            {
                return _needsSignin;
            }
            set
            {
                if (_needsSignin == value)
                    return;
                _needsSignin = value;
                TriggerChanged(nameof(NeedsSignin));
            }
        }

        public int SegmentSelection
        {
            get
            {
                return _segmentSelection;
            }
            set
            {
                // Setting the same index raises nothing; a new index raises change notices for
                // both selection flags, the command and itself.
                if (_segmentSelection == value)
                    return;
                _segmentSelection = value;
                TriggerChanged(nameof(ArchiveSelected));
                TriggerChanged(nameof(InboxSelected));
                TriggerChanged(nameof(SegmentChanged));
                TriggerChanged(nameof(SegmentSelection));
            }
        }

        private bool _isRefreshing ;
        public bool IsRefreshing
        {
            get
            {
                return _isRefreshing;
            }
            set
            {
                if (_isRefreshing == value)
                    return;
                _isRefreshing = value;
                TriggerChanged(nameof(IsRefreshing));
            }
        }


        public ICommand DoRefresh => new Command(() =>
        {
            UpdateConsignments();
        });

        public override void Appearing()
        {
            DoRefresh?.Execute(null);
            // The store reports no deliveries to a user who isn't signed in by e-mail.
            NeedsSignin = !Settings.IsEmailAuthenticated;
            base.Appearing();
        }

        public ICommand Logout => new Command(() =>
        {
            // The topic is chosen from the sign-in state as it is before ResetUserSettings runs:
            // an e-mail user gets Topics.LOGOUT and anyone else gets show-onboarding.
            var logoutEvent = Settings.IsEmailAuthenticated ? Topics.LOGOUT : "show-onboarding";
            Settings.ResetUserSettings();
            TinyPubSubLib.TinyPubSub.Publish(logoutEvent);
        });

        #region Operations

        public ICommand DoArchive => new Command(async (selectedItem) =>
        {
            if (selectedItem is ConsignmentsItem item)
            {
                using (var dlg = UserDialogs.Instance.Loading("Archiving notifications"))
                {

                    // Actions is resolved here at run time rather than taken from the injected
                    // field; every notification of the tapped item is passed in one call.
                    var success = await Resolver.Resolve<Actions>().ArchiveAllNotification(item.Notifications.Items);

                    if (!success)
                    {
                        await UserDialogs.Instance.ConfirmAsync("Archive all notifactions failed, please try again later", "Sorry", "OK");
                    }

                    // The loading dialog stays up until the archive call and any failure dialog
                    // have finished, then the using block disposes it.
                    dlg.Hide();
                }
            }
        });

        #endregion

        #region Actions
        public ICommand OnItemSelected => new Command(selectedItem =>
        {
            // The page is resolved before the hop to the UI thread; it is pushed first and handed
            // the consignment only after the push completes, and a parameter that is not a
            // ConsignmentBase reaches SetConsignment as null.
            var consignmentPage = Resolver.Resolve<SingleDeliveryView>();

            Device.BeginInvokeOnMainThread(async () =>
            {
                await Navigation.PushAsync(consignmentPage);
                consignmentPage.SetConsignment(selectedItem as ConsignmentBase);
            });
        });

        #endregion

        private List<ConsignmentsItem> _consignments;
        public List<ConsignmentsItem> Consignments
        {
            get
            {
                return _consignments;
            }
            set
            {
                // For List instances Equals compares references, so each new list from the store
                // or from FilterShowingData raises a change even when its items match.
                if (Equals(Consignments, value))
                    return;
                _consignments = value;
                TriggerChanged(nameof(Consignments));
            }
        }

        private List<ConsignmentsItem> _allConsignments;
        public List<ConsignmentsItem> AllConsignments
        {
            get
            {
                return _allConsignments;
            }
            set
            {
                if (Equals(AllConsignments, value))
                    return;
                _allConsignments = value;
                // Raising SegmentChanged as well makes bindings read that command property again.
                TriggerChanged(nameof(SegmentChanged));
                TriggerChanged(nameof(AllConsignments));
            }
        }
    }
}
