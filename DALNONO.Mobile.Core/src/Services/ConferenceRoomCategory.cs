/*
 * Conference room categories; All is the first member, so it is the enum's default value.
 */
using DALNONO.Mobile.Core.Rest.Models;
using Newtonsoft.Json;

namespace DALNONO.Mobile.Core.Services
{
    public enum ConferenceRoomCategory
    {
        All,
        Large,
        External,
        Telepresence,
        Video,
    }
}
