/*
 * Exposes three branding colors as strings: one primary and two secondary.
 */
namespace DALNONO.Mobile.Core.Rest.Models
{
    public interface IBrandingColors
    {
        string PrimaryColor { get; }
        string SecondaryColorFirst { get; }
        string SecondaryColorSecond { get; }
    }

}
