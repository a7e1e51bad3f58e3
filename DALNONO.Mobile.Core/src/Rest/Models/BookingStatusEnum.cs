/*
 * Three booking states: free, booked or partially booked.
 */
using Newtonsoft.Json;

namespace DALNONO.Mobile.Core.Rest.Models
{
    public enum BookingStatusEnum
    {
        Free,
        Booked,
        Partial,
    }
}
