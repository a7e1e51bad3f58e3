using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Acr.UserDialogs;
using DALNONO.Mobile.Core.Contracts;
using Microsoft.AppCenter.Crashes;

namespace DALNONO.Mobile.Helpers
{
    /// <summary>
    /// Reports handled exceptions to the crash and event trackers; the non-silent form also tells
    /// the user.
    /// </summary>
    public class ExceptionHandler : IExceptionHandler
    {
        public async Task HandleAsync(Exception e, string message)
        {
            await HandleSilentAsync(e, message, false);
            await UserDialogs.Instance.AlertAsync(message, "Whoops!", "OK");
        }

        public Task HandleSilentAsync(Exception e, string message, bool isSilent = true)
        {
            Crashes.TrackError(e, new Dictionary<string, string> { { "Message", message } });
            TrackingHelper.TrackExceptionEvent(e?.Message, message, isSilent);
            return Task.CompletedTask;
        }
    }
}
