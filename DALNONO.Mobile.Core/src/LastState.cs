/*
 * Three states, and Free comes first, so it is the default value.
 */
namespace DALNONO.Mobile.Core
{
    public enum LastState
    {
        Free,
        Occupied,
        Unknown
    }
}
