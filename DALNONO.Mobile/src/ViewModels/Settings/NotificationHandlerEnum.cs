/*
 * Lists the two notification handlers: SmartFlow and MyWorkplace.
 */
using DALNONO.Mobile.Contracts;
using DALNONO.Mobile.Interfaces;
using DALNONO.Mobile.StateStore;
using Xamarin.Forms;

namespace DALNONO.Mobile.ViewModels.Settings
{
    public enum NotificationHandlerEnum
    {
        SmartFlow,MyWorkplace
    }
}
