/*
 * Exposes two bindable properties for the platform renderer to read: the VideoSource to play and
 * whether transport controls show. Because both go through GetValue and SetValue, XAML bindings
 * and styles can set them and property-changed notifications are raised.
 */
using Xamarin.Forms;

namespace DALNONO.Mobile.Controls.FormsVideoLibrary
{
    /// <summary>
    /// Plays a video; drawn by the platform renderer.
    /// </summary>
    public class VideoPlayer : View
    {
        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create(nameof(Source), typeof(VideoSource), typeof(VideoPlayer));

        /// <summary>
        /// Defaults to true, so the controls are on unless a page sets this to false.
        /// </summary>
        public static readonly BindableProperty AreTransportControlsEnabledProperty =
            BindableProperty.Create(nameof(AreTransportControlsEnabled), typeof(bool), typeof(VideoPlayer), true);

        public VideoSource Source
        {
            get => (VideoSource)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        public bool AreTransportControlsEnabled
        {
            get => (bool)GetValue(AreTransportControlsEnabledProperty);
            set => SetValue(AreTransportControlsEnabledProperty, value);
        }
    }
}
