/*
 * Read-only portal settings: a code, a name, and URLs for the background and logo images.
 */
namespace DALNONO.Mobile.Core.Rest.Models
{
    public interface IPortalSettings
    {
        string PortalCode { get; }
        string Name { get; }
        string BackgroundImageUrl { get; }
        string LogoImageUrl { get; }
    }

}
