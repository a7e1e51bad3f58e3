// Stands in for Microsoft.AppCenter.Analytics' Analytics service (named at AppCenter.Start only).
namespace Microsoft.AppCenter.Analytics
{
    /// <summary>
    /// The analytics service.
    /// </summary>
    public class Analytics
    {
    }
}
