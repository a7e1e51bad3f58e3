/*
 * Searches substitute users for a contract as the user types and exposes the matches for binding.
 * Setting FilterText or ContractId reruns FilterUsers, which queries DeliveryService from the main
 * thread. Only an answer for the text that is still current is shown. Null or empty text clears
 * the list without a query.
 */
using System.Collections.Generic;
using DALNONO.Mobile.Core.MyDeliveries;
using DALNONO.Mobile.Core.Services;
using DALNONO.Mobile.StateStore;
using Acr.UserDialogs;
using Xamarin.Forms;

namespace DALNONO.Mobile.ViewModels.MyDeliveries
{
    public class SelectSubstituteViewModel : ViewModelBase
    {
        private List<SubstituteUser> _availableServiceUsers = new List<SubstituteUser>();

        public List<SubstituteUser> AvailableServiceUsers
        {
            get => _availableServiceUsers;
            set
            {
                // List uses reference equality, so each new result list raises PropertyChanged.
                if (Equals(AvailableServiceUsers, value)) return;
                _availableServiceUsers = value;
                OnPropertyChanged();
            }
        }

        private long _contractId = 5;
        public long ContractId
        {
            get => _contractId;
            set
            {
                if (_contractId == value) return;
                _contractId = value;
                OnPropertyChanged();
                // Reruns the search with the current text, so a contract change refreshes the
                // matches.
                FilterUsers();
            }
        }

        private string _filterText;
        public string FilterText
        {
            get => _filterText;
            set
            {
                if (_filterText != value)
                {
                    _filterText = value;
                    OnPropertyChanged();
                    FilterUsers();
                }
            }
        }

        private readonly DeliveryService deliveryService;
        public SelectSubstituteViewModel(DeliveryService deliveryService) : base()
        {
            this.deliveryService = deliveryService;
        }

        public void FilterUsers()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (FilterText != null && FilterText.Length > 0)
                {
                    // Captured before the await so the answer can be compared with FilterText once
                    // it arrives.
                    var filterText = FilterText;
                    try
                    {
                        List<SubstituteUser> substituteUsers = await deliveryService.QuerySubstituteUsersAsync(_contractId, filterText);

                        // A query that finishes after the text has changed again is not shown.
                        if (substituteUsers != null && filterText == FilterText)
                        {
                            AvailableServiceUsers = substituteUsers;
                        }
                    }
                    catch (System.Exception e)
                    {
                        // The error is reported through ExceptionHelper and the previous matches
                        // stay shown; a null result also leaves them unchanged.
                        await ExceptionHelper.HandleAsync(e, "Could not search users");
                    }
                }
                else
                {
                    AvailableServiceUsers = new List<SubstituteUser>();
                }
            });
        }
    }
}
