/*
 * Shows one consignment and keeps it in step with the store's delivery list. The constructor
 * subscribes to deliveries, and every update re-finds the shown consignment by Id. LoadConsignment
 * sets the shown item directly, then swaps in the store's copy when one exists. DoArchive archives
 * the consignment's notifications and closes the page on success.
 */
using System.Collections.Generic;
using System.Linq;
using DALNONO.Mobile.Core.MyDeliveries;
using DALNONO.Mobile.Core.Services;
using DALNONO.Mobile.StateStore;
using Acr.UserDialogs;
using Xamarin.Forms;
using System.Windows.Input;

namespace DALNONO.Mobile.ViewModels.MyDeliveries
{
    public class SingleDeliveryViewModel : ViewModelBase
    {
        /// <summary>
        /// Holds the latest deliveries from the store; it is null until the first subscription
        /// callback.
        /// </summary>
        private List<ConsignmentsItem> AllConsignments;

        /// <summary>
        /// Placeholder bound before LoadConsignment runs; its Url of "Loading" is what bindings see
        /// meanwhile.
        /// </summary>
        private ConsignmentBase _data = new ConsignmentsItem()
        {
            Url = "Loading"
        };

        public SingleDeliveryViewModel() : this(Resolver.Resolve<Store>()) { }
        public SingleDeliveryViewModel(Store store) : base()
        {
            // Each store update looks up the displayed consignment's Id in the new list, so Data
            // follows store changes.
            store.Subscribe(arg => arg.Deliveries, deliveries => {
                AllConsignments = deliveries;

                PopulateData(Data?.Id);
            });
        }

        private void PopulateData(long? id)
        {
            // Nothing happens when the id is null, the deliveries are not loaded yet, or the id is
            // absent from them; Data then keeps its current object.
            if (id != null && AllConsignments != null)
            {
                ConsignmentsItem consignment = AllConsignments.FirstOrDefault(d => d.Id == id);
                if (consignment != null)
                {
                    Data = consignment;
                }
            }
        }

        public ConsignmentBase Data
        {
            get => _data;
            set
            {
                if (Equals(_data, value)) return;
                _data = value;
                OnPropertyChanged();
            }
        }

        public ICommand GoBack
        {
            get
            {
                return new Command(async () =>
                {
                    await Navigation.PopAsync();
                });
            }
        }

        public ICommand DoArchive
        {
            get
            {
                return new Command(async () =>
                {
                    // The loading dialog stays up during the failure prompt and closes when the
                    // block exits. Data that is not a ConsignmentsItem does nothing.
                    using (UserDialogs.Instance.Loading("Archiving notifications"))
                    {
                        if (Data is ConsignmentsItem item) {
                            if(await Resolver.Resolve<Actions>().ArchiveAllNotification(item.Notifications.Items)) {
                                await Navigation.PopAsync();
                            } else {
                                await UserDialogs.Instance.ConfirmAsync("Archive all notifactions failed, please try again later","Sorry","OK");
                            }
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Shows the given consignment at once, then replaces it with the store's copy that has the
        /// same Id, if the deliveries already hold one.
        /// </summary>
        public void LoadConsignment(ConsignmentBase consignment) {
            Data = consignment;
            PopulateData(consignment?.Id);
        }
    }
}
