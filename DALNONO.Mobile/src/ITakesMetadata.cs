/*
 * Declares two small contracts: one returns a badge count asynchronously, the other loads itself
 * from an untyped object.
 */
using DALNONO.Mobile.Core;

namespace DALNONO.Mobile
{
    internal interface IBadgeGenerator
    {
        System.Threading.Tasks.Task<int> GetBadgeNumber();
    }

    public interface ITakesMetadata
    {
        void LoadFromMetadata(object data);
    }
}
