// Stands in for the Instabug Android binding (Com.Instabug.Library): it keeps the settings, user and events it
// is given and reports nothing.
namespace Com.Instabug.Library
{
    public static class Instabug
    {
        public static bool IsBuilt { get; private set; }

        public static int PrimaryColor { get; set; }

        public static UI.Onboarding.WelcomeMessage.State WelcomeMessageState { get; private set; }

        public static void SetWelcomeMessageState(UI.Onboarding.WelcomeMessage.State state) => WelcomeMessageState = state;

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
