// Stands in for Microsoft.AppCenter's AppCenter: it keeps what it is given and sends nothing.
using System;
using System.Collections.Generic;

namespace Microsoft.AppCenter
{
    /// <summary>
    /// Start-up and user id of the app-analytics service.
    /// </summary>
    public static class AppCenter
    {
        public static string AppSecret { get; private set; }

        public static List<Type> Services { get; } = new List<Type>();

        public static string UserId { get; private set; }

        public static void Start(string appSecret, params Type[] services)
        {
            AppSecret = appSecret;
            Services.AddRange(services);
        }

        public static void SetUserId(string userId) => UserId = userId;
    }
}
