/*
 * Loads contact entries from the contact service, fills in each entry's today-open text, and
 * splits the entries into service contacts and all other contacts for two bound lists. FirstAppear
 * starts the load on a background task, and the lists are assigned on the main thread so their
 * change notifications reach the bindings there. The commands toggle an entry's open-hours
 * display, or record a tracking event and then pass a phone number or mail address to the platform
 * launcher.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using DALNONO.Mobile.Core.Rest.Models;
using Xamarin.Forms;
using DALNONO.Mobile.Core.Services;
using DALNONO.Mobile.Helpers;
using Xamarin.Essentials;
using System.Linq;

namespace DALNONO.Mobile.ViewModels.Contact
{
    public class ContactViewModel : ViewModelBase
    {
        private readonly ContactService _contactService;

        public IList<ContactsListObjItem> ContactsList
        {
            get
            {
                return contactsList;
            }
            set
            {
                // For lists, Equals compares references, so assigning the same list instance
                // raises no notification, while a new list with equal contents does.
                if (Equals(ContactsList, value))
                    return;

                contactsList = value;
                RaisePropertyChanged(nameof(ContactsList));
            }
        }

        public IList<ContactsListObjItem> ContactsPersonList
        {
            get
            {
                return contactsPersonList;
            }
            set
            {
                if (Equals(ContactsPersonList, value))
                    return;

                contactsPersonList = value;
                RaisePropertyChanged(nameof(ContactsPersonList));
            }
        }

        private IList<ContactsListObjItem> contactsList = new List<ContactsListObjItem>();
        private IList<ContactsListObjItem> contactsPersonList = new List<ContactsListObjItem>();

        public ContactViewModel(ContactService contactService)
        {
            _contactService = contactService;
        }

        public override void FirstAppear()
        {
            base.FirstAppear();

            // The task is not awaited, so FirstAppear returns at once; failures are handled inside
            // LoadDataAsync.
            Task.Run(async () =>
            {
                await LoadDataAsync();
            });
        }

        public async Task LoadDataAsync()
        {
            try
            {
                var list = await _contactService.GetAllContactsInfoAsync();
                // A null result leaves both lists unchanged and shows no error.
                if(list != null)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {

                        foreach (var item in list)
                        {
                            // The try is per item: an entry whose CalculateOpen throws is reported
                            // silently and keeps its previous OpenTodayString, and the remaining
                            // entries still load.
                            try
                            {
                                item.OpenTodayString = item.CalculateOpen();
                            }
                            catch (System.Exception ex)
                            {
                                ExceptionHelper.HandleSilent(ex.InnerException, ex.Message);
                            }
                          
                        }

                        // The match on "service" is exact and case-sensitive, and every other
                        // Type, null included, goes to the person list. For example, types
                        // "service", "person" and null give one service contact and two person
                        // contacts.
                        ContactsList = list.Where(d => d.Type == "service").ToList();
                        ContactsPersonList = list.Where(d => d.Type != "service").ToList();
                    });
                }
            }
            catch (System.Exception e)
            {
                // This catch covers the service call; the work queued to the main thread runs
                // later, outside this try.
                await ExceptionHelper.HandleAsync(e, "Sorry, could not load contacts, please try again later");
            }
        }

        public ICommand ToggleShowOpenHours
        {
            get
            {
                // Each read of the property builds a new command. An argument that is not a
                // ContactsListObjItem is ignored.
                return new Command<object>((arg) =>
                {
                    ContactsListObjItem item = arg as ContactsListObjItem;
                    if (item != null)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            item.ShowOpenHours = !item.ShowOpenHours;
                            // The item is notified by name after the flip, so bound views re-read
                            // ShowOpenHours.
                            item.TriggerChanged(nameof(item.ShowOpenHours));
                        });
                    }
                });
            }
        }

        public ICommand DoCall
        {
            get
            {
                return new Command<object>((arg) =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        TrackingHelper.TrackActionEvent("Call contact");
                        // The tracking event is recorded before the launch; OpenAsync is started
                        // without being awaited.
                        Launcher.OpenAsync(UriHelper.MakeCallableUri(arg.ToString()));
                    });
                });
            }
        }
        public ICommand DoMail
        {
            get
            {
                return new Command<object>((arg) =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        TrackingHelper.TrackActionEvent("Email contact");
                        Launcher.OpenAsync(UriHelper.MakeMailUri(arg.ToString()));
                    });
                });
            }
        }
    }
}
