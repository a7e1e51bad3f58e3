// Stands in for Xamarin.Essentials.EmailMessage.
using System.Collections.Generic;

namespace Xamarin.Essentials
{
    /// <summary>
    /// An e-mail to compose.
    /// </summary>
    public class EmailMessage
    {
        public List<string> To { get; set; } = new List<string>();

        public string Subject { get; set; }

        public string Body { get; set; }

        public EmailBodyFormat BodyFormat { get; set; }
    }
}
