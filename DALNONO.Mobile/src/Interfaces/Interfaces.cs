/*
 * Declares the service contracts the app depends on: user feedback tracking, authentication
 * sessions and login URL validation, media conversion, haptic feedback, cookie handling, and
 * dashboard widgets with their providers. The FeedbackGeneratorActionCompleting enum sits outside
 * the namespace and is the argument type of IHapticFeedback.FeedbackGeneratorAction.
 */
using DALNONO.Mobile.Core.MyDeliveries;
using DALNONO.Mobile.Core.Social.Models;
using DALNONO.Mobile.ViewModels.Settings;
using IdentityModel.OidcClient;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using Xamarin.Forms;

using User = DALNONO.Mobile.Core.Social.Models.User;
using DALNONO.Mobile.Core.Services;
using DALNONO.Mobile.StateStore;

/// <summary>
/// Values are fixed at 0, 1 and 2, so any stored or cast numeric value keeps its meaning if members
/// are reordered.
/// </summary>
public enum FeedbackGeneratorActionCompleting 
{        
    Success = 0,
    Warning = 1,
    Error = 2,
}

namespace DALNONO.Mobile.Interfaces
{
   
    public interface IFeedbackService
    {
        void SetUserEmailAndName(string email, string name);
        void LogoutUser();
        void SetUserAttribute(Dictionary<string, string> attributes);
        void LogUserEvent(string eventName);
        string GetUserAttributeForKey(string attributeKey);
    }

    public interface IAuthenticate
    {        
        string GetCallbackScheme();
        void SetCurrent(AuthorizeState session);
        AuthorizeState GetCurrentSession();
        Task<List<AuthorizeState>> GetLoginUrls();
        Task<LoginResult> ValidateUrl(string url);
        string GetLogoutUrl();
    }

    /// <summary>
    /// The result comes back through the onCompleted callback, not a return value, so it may not be
    /// ready when Convert returns.
    /// </summary>
    public interface IMediaConverter
    {
        /// <param name="onCompleted">url and isVideo in output</param>
        void Convert(string url, bool isVideo, Action<string, bool> onCompleted);
    }

    public interface IHapticFeedback
    {
        void TichVebration();
        void FeedbackGeneratorAction(FeedbackGeneratorActionCompleting feedbackGeneratorActionCompleting);
    }

    public interface ICookieService
    {
        void AddCookie(string url, IEnumerable<Cookie> cookies);
        void DeleteCookie(string url);
    }

    /// <summary>
    /// Widgets must define equality with other widgets, so collections of them can be compared
    /// member by member.
    /// </summary>
    public interface IWidget : IEquatable<IWidget>
    {
        View WidgetControl { get; }
        string Title { get; set; }
        string Icon { get; set; }
        Color Color { get; set; }
        DateTime When { get; set; }
    }

    public interface IWidgetProvider
    {
        void InitiateFetch();
    }
}
