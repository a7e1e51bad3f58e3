using Xamarin.Forms;

namespace DALNONO.Mobile.Controls.FormsVideoLibrary
{
    /// <summary>
    /// A video read from an address; ToString gives that address, as it is posted as the media URL.
    /// </summary>
    public class UriVideoSource : VideoSource
    {
        public static readonly BindableProperty UriProperty =
            BindableProperty.Create(nameof(Uri), typeof(string), typeof(UriVideoSource));

        public string Uri
        {
            get => (string)GetValue(UriProperty);
            set => SetValue(UriProperty, value);
        }

        public override string ToString()
        {
            return Uri;
        }
    }
}
