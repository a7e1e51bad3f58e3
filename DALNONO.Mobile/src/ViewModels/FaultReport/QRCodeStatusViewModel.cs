/*
 * View model for the QR status page: the reason set by whoever opens the page selects one of three
 * fixed messages, and a phone number, when present, enables a command that dials it. Setting
 * either property also raises the change of the property derived from it, so bound StatusText and
 * CanCall refresh with it.
 */
using System.Windows.Input;
using DALNONO.Mobile.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DALNONO.Mobile.ViewModels.FaultReport
{
    /// <summary>
    /// Says why a scanned QR code gave no fault form, and offers to call the service desk when a
    /// number is known.
    /// </summary>
    public class QRCodeStatusViewModel : ViewModelBase
    {
        private QRFaultReasonEnum reason;
        private string phoneNumber;

        public QRFaultReasonEnum Reason
        {
            get => reason;
            set
            {
                reason = value;
                TriggerChanged(nameof(Reason));
                // StatusText is computed from Reason and has no setter, so its change is raised
                // here.
                TriggerChanged(nameof(StatusText));
            }
        }

        public string PhoneNumber
        {
            get => phoneNumber;
            set
            {
                phoneNumber = value;
                TriggerChanged(nameof(PhoneNumber));
                // CanCall is computed from PhoneNumber, so its change is raised along with it.
                TriggerChanged(nameof(CanCall));
            }
        }

        public string StatusText
        {
            get
            {
                switch (Reason)
                {
                    case QRFaultReasonEnum.InvalidCode:
                        return "The scanned QR code is not a fault report code.";
                    case QRFaultReasonEnum.ErrorLoadingReport:
                        return "The fault report for this QR code could not be loaded.";
                    default:
                        // NoCode and any other value fall through to this message.
                        return "No QR code was scanned.";
                }
            }
        }

        public bool CanCall => !string.IsNullOrEmpty(PhoneNumber);

        public ICommand Call => new Command(async () =>
        {
            // MakeCallableUri strips spaces and dashes, so "012 345-67" is dialed as tel:01234567.
            await Launcher.OpenAsync(UriHelper.MakeCallableUri(PhoneNumber));
        });
    }
}
