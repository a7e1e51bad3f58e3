/*
 * Minimal user contract with two read-only properties, IdStoreId and IsDashed.
 */
namespace DALNONO.Mobile.Core.Services
{
    public interface IBaseUser
    {
        string IdStoreId { get;  }
        bool IsDashed { get; }

    }
}
