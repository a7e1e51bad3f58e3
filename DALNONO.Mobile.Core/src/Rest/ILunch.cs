/*
 * Contract of the lunch operation group. Lunch implements it by sending hri, escaped, as the
 * TodaysLunchBySite query value.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using DALNONO.Mobile.Core.Rest.Models;
using Microsoft.Rest;

namespace DALNONO.Mobile.Core.Rest
{
    public interface ILunch
    {
        Task<HttpOperationResponse<IList<LunchEntity>>> TodaysLunchBySiteWithHttpMessagesAsync(string hri, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default);
    }
}
