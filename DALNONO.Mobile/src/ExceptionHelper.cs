/*
 * Routes exceptions to one lazily resolved IExceptionHandler, either awaited with a message or
 * reported silently through a call that is started and not awaited.
 */
using System;
using System.Threading.Tasks;
using DALNONO.Mobile.Core.Contracts;

namespace DALNONO.Mobile;
public static class ExceptionHelper
{
    private static IExceptionHandler _handler;

    public static IExceptionHandler Handler
    {
        get
        {
            // The handler is resolved on first use and cached; a null result is looked up again on
            // the next access.
            if (_handler == null)
            {
                _handler = Resolver.Resolve<IExceptionHandler>();
            }
            return _handler;
        }
    }

    public static async Task HandleAsync(Exception e, string message)
    {
        await Handler?.HandleAsync(e, message);
    }

    public static void HandleSilent(this Exception e, string message)
    {
        Handler.HandleSilentAsync(e, message, true).ConfigureAwait(false);
    }
}
