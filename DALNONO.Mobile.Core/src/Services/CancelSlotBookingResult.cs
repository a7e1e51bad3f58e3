/*
 * Outcomes of cancelling a slot booking; Success is zero and the later members number on from it.
 */
using DALNONO.Mobile.Core.Rest.Models;

namespace DALNONO.Mobile.Core.Services
{
    public enum CancelSlotBookingResult
    {
        Success = 0,
        CouldNotFindBookingToCancel,
        ToLateToCancel,
        UnknownResult
    }
}
