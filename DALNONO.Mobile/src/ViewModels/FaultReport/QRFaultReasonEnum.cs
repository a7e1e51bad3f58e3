/*
 * Lists three reasons a QR fault report can fail.
 */
using DALNONO.Mobile.StateStore;

namespace DALNONO.Mobile.ViewModels.FaultReport
{
    public enum QRFaultReasonEnum
    {
        NoCode,
        InvalidCode,
        ErrorLoadingReport
    }
}
