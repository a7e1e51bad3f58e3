/*
 * Requires a consignment to expose a read-only 64-bit numeric Id.
 */
namespace DALNONO.Mobile.Core.MyDeliveries
{
    public interface IConsignment
    {
        long Id { get; }
    }
}
