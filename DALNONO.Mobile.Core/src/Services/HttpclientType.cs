/*
 * Picks which of three HTTP client kinds IHttpClientFacotry.CreateSecureClient should build.
 */
namespace DALNONO.Mobile.Core.Services
{
    public enum HttpclientType
    {
        ApiManagment,
        PeopleAtObterex,
        MWPBackend
    }

}
