// Stands in for Xamarin.Essentials.Email: the message is handed to the device stand-in, through DeviceHooks, as a
// mailto: address holding its recipients, subject and body.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Opens the device's mail app with a message ready to send.
    /// </summary>
    public static class Email
    {
        public static Task ComposeAsync(EmailMessage message) =>
            DeviceHooks.OpenAsync("email", new Uri("mailto:" + string.Join(",", message.To)
                + "?subject=" + Uri.EscapeDataString(message.Subject ?? "")
                + "&body=" + Uri.EscapeDataString(message.Body ?? "")));
    }
}
