// Stands in for the Instabug Android binding (Com.Instabug.Library): it keeps the settings, user and events it
// is given and reports nothing.
using System.Collections.Generic;

namespace Com.Instabug.Library
{
    public static class Instabug
    {
        public static bool IsBuilt { get; private set; }

        public static int PrimaryColor { get; set; }

        public static UI.Onboarding.WelcomeMessage.State WelcomeMessageState { get; private set; }

        public static void SetWelcomeMessageState(UI.Onboarding.WelcomeMessage.State state) => WelcomeMessageState = state;

        public static string UserName { get; private set; }

        public static string UserEmail { get; private set; }

        public static Dictionary<string, string> UserAttributes { get; } = new Dictionary<string, string>();

        public static List<string> UserEvents { get; } = new List<string>();

        public static void IdentifyUser(string username, string email)
        {
            UserName = username;
            UserEmail = email;
        }

        public static void LogoutUser()
        {
            UserName = UserEmail = null;
            UserAttributes.Clear();
        }

        public static void SetUserAttribute(string key, string value) => UserAttributes[key] = value;

        public static string GetUserAttribute(string key) => UserAttributes.TryGetValue(key, out var value) ? value : null;

        public static void LogUserEvent(string name) => UserEvents.Add(name);

        public class Builder : Java.Lang.Object
        {
            public Builder(Android.App.Application application, string token)
            {
            }

            public Invocation.InstabugInvocationEvent[] InvocationEvents { get; private set; }

            public Builder SetInvocationEvents(params Invocation.InstabugInvocationEvent[] events)
            {
                InvocationEvents = events;
                return this;
            }

            /// <summary>
            /// Only marks the SDK as built: the application and token are ignored and nothing is
            /// ever reported, whereas Instabug's Build starts the SDK with them.
            /// </summary>
            public void Build() => IsBuilt = true;
        }
    }
}

namespace Com.Instabug.Library.Invocation
{
    public enum InstabugInvocationEvent
    {
        None,
        Shake,
        FloatingButton,
        Screenshot,
    }
}

namespace Com.Instabug.Library.UI.Onboarding
{
    public static class WelcomeMessage
    {
        public enum State
        {
            Disabled,
            Live,
            Beta,
        }
    }
}
