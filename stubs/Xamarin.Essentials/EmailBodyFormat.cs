// Stands in for Xamarin.Essentials.EmailBodyFormat.
namespace Xamarin.Essentials
{
    /// <summary>
    /// Whether an e-mail body is plain text or HTML.
    /// </summary>
    public enum EmailBodyFormat
    {
        PlainText,
        Html
    }
}
