/*
 * Lists parking spots asynchronously; the id argument is optional and defaults to null.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DALNONO.Mobile.Core.Services
{
    public interface IFindParking
    {
        Task<IEnumerable<ParkingSpot>> List(string id = null);
    }
}
