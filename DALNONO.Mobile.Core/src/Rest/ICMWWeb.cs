/*
 * Declares a disposable REST client root with a base address, separate JSON settings for
 * serialising and deserialising, and one property for each operation group, such as FAQ, lunch,
 * meeting rooms and news.
 */
using System;
using Newtonsoft.Json;

namespace DALNONO.Mobile.Core.Rest
{
    public interface ICMWWeb : IDisposable
    {
        /// <summary>
        /// Has a setter, so the base address can be changed after the client is created.
        /// </summary>
        Uri BaseUri { get; set; }
        JsonSerializerSettings SerializationSettings { get; }
        JsonSerializerSettings DeserializationSettings { get; }
        IFAQ FAQ { get; }
        IFaultReportOperations FaultReport { get; }
        ILunch Lunch { get; }
        IMeetingroom Meetingroom { get; }
        INews News { get; }
        IOnboarding Onboarding { get; }
        IPush Push { get; }
        IServicePointOperations ServicePoint { get; }
        ITexts Texts { get; }
        IThirdPartyIdentity ThirdPartyIdentity { get; }
        IServiceRequests ServiceRequests { get; }
        DALNONO.Mobile.Core.Rest.Models.IUserSettings UserSettings { get; }
    }
}
