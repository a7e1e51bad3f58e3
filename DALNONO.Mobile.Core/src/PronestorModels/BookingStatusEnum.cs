/*
 * Three booking states, and Free has value zero, so it is the default.
 */
namespace DALNONO.Mobile.Core.PronestorModels
{
    public enum BookingStatusEnum
    {
        Free,
        Booked,
        Partial
    }
}
