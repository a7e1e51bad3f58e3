using System.Collections.Generic;
using Com.Instabug.Library;
using DALNONO.Mobile.Interfaces;

namespace DALNONO.Mobile.Droid.Services
{
    /// <summary>
    /// Tells Instabug who the user is and what they do, so that bug reports carry it.
    /// </summary>
    public class FeedbackService : IFeedbackService
    {
        public void SetUserEmailAndName(string email, string name) => Instabug.IdentifyUser(name, email);

        public void LogoutUser() => Instabug.LogoutUser();

        public void SetUserAttribute(Dictionary<string, string> attributes)
        {
            foreach (var attribute in attributes)
            {
                Instabug.SetUserAttribute(attribute.Key, attribute.Value);
            }
        }

        public void LogUserEvent(string eventName) => Instabug.LogUserEvent(eventName);

        public string GetUserAttributeForKey(string attributeKey) => Instabug.GetUserAttribute(attributeKey);
    }
}
