/*
 * Loads the app messages of the last fourteen days when the view first appears and exposes them as
 * a bindable list. The service call runs on a thread-pool task, and the list and busy flag are
 * written back through Device.BeginInvokeOnMainThread so bound views update on the UI thread.
 */
using DALNONO.Mobile.Core.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace DALNONO.Mobile.ViewModels.Settings
{
    public class MessageViewModel : ViewModelBase
    {
        private readonly MessageService messageService;

        public MessageViewModel() : this(Resolver.Resolve<MessageService>()) { }

        public MessageViewModel(MessageService messageService) : base(null)
        {
            this.messageService = messageService;
        }

        public override void FirstAppear()
        {
            base.FirstAppear();

            // IsBusy is set to true from the worker thread and cleared on the main thread; if the
            // service call throws, IsBusy is cleared and the error is shown.
            System.Threading.Tasks.Task.Run(async () =>
            {
                IsBusy = true;
                try
                {
                    // The cutoff is local time minus 14 days, taken when the task runs rather than
                    // when the view was built.
                    var messages = await this.messageService.GetMessagesAsync(DateTime.Now.AddDays(-14));

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // ToList always yields a new list, so the setter below sees a different
                        // reference and raises the change even when the content is identical.
                        Messages = messages.ToList();
                        IsBusy = false;
                    });
                }
                catch (Exception e)
                {
                    Device.BeginInvokeOnMainThread(() => { IsBusy = false; });
                    await ExceptionHelper.HandleAsync(e, "Unable to load messages");
                }
            });      
   
    }

        List<AppMessage> messages;


        public List<AppMessage> Messages
        {
            get => messages;
            set
            {
                if (messages == value)
                    return;

                messages = value;
                OnPropertyChanged();
            }
        }

    }
}
