/*
 * Wraps the lunch operation so callers get the restaurant list directly: it awaits the full HTTP
 * response, takes its Body and disposes the response before returning.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using DALNONO.Mobile.Core.Rest.Models;

namespace DALNONO.Mobile.Core.Rest
{
    public static class LunchExtensions
    {
        public static async Task<IList<LunchEntity>> TodaysLunchBySiteAsync(this ILunch operations, string hri, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.TodaysLunchBySiteWithHttpMessagesAsync(hri, null, cancellationToken).ConfigureAwait(false))
            {
                return _result.Body;
            }
        }
    }
}
