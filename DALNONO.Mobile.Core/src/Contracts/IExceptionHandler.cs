/*
 * Declares an asynchronous contract for handling an exception along with a message.
 */
using System;
using System.Threading.Tasks;

namespace DALNONO.Mobile.Core.Contracts
{
    public interface IExceptionHandler
    {
        Task HandleAsync(Exception e, string message);
        /// <summary>
        /// When omitted, isSilent defaults to true.
        /// </summary>
        Task HandleSilentAsync(Exception e, string message, bool isSilent = true);
    }
}
