// Stands in for ExoPlayer (Com.Google.Android.Exoplayer2 bindings): a player that keeps its media source and
// plays nothing.
using Android.Content;

namespace Com.Google.Android.Exoplayer2
{
    public class SimpleExoPlayer : Java.Lang.Object
    {
        public bool PlayWhenReady { get; set; }

        public Source.IMediaSource MediaSource { get; private set; }

        /// <summary>
        /// Only keeps the source; ExoPlayer's Prepare also starts loading the media, and with
        /// PlayWhenReady set it starts playback, neither of which happens here.
        /// </summary>
        public void Prepare(Source.IMediaSource mediaSource, bool resetPosition, bool resetState) => MediaSource = mediaSource;

        public void Release()
        {
        }
    }

    public static class ExoPlayerFactory
    {
        public static SimpleExoPlayer NewSimpleInstance(Context context, Trackselection.DefaultTrackSelector trackSelector) =>
            new SimpleExoPlayer();
    }
}

namespace Com.Google.Android.Exoplayer2.Extractor
{
    public interface IExtractorsFactory
    {
    }

    public class DefaultExtractorsFactory : Java.Lang.Object, IExtractorsFactory
    {
    }
}

namespace Com.Google.Android.Exoplayer2.Source
{
    public interface IMediaSource
    {
    }

    public class ExtractorMediaSource : Java.Lang.Object, IMediaSource
    {
        public ExtractorMediaSource(global::Android.Net.Uri uri, Upstream.IDataSourceFactory factory, Extractor.IExtractorsFactory extractors, object handler, object listener)
        {
            Uri = uri;
        }

        public global::Android.Net.Uri Uri { get; }
    }
}

namespace Com.Google.Android.Exoplayer2.Trackselection
{
    public class AdaptiveTrackSelection : Java.Lang.Object
    {
        public class Factory : Java.Lang.Object
        {
            public Factory(Upstream.DefaultBandwidthMeter bandwidthMeter)
            {
            }
        }
    }

    public class DefaultTrackSelector : Java.Lang.Object
    {
        public DefaultTrackSelector(AdaptiveTrackSelection.Factory factory)
        {
        }
    }
}

namespace Com.Google.Android.Exoplayer2.UI
{
    public class PlayerView : global::Android.Views.ViewGroup
    {
        public PlayerView(Context context)
            : base(context)
        {
        }

        public SimpleExoPlayer Player { get; set; }
    }
}

namespace Com.Google.Android.Exoplayer2.Upstream
{
    public interface IDataSourceFactory
    {
    }

    public class DefaultHttpDataSourceFactory : Java.Lang.Object, IDataSourceFactory
    {
        public DefaultHttpDataSourceFactory(string userAgent)
        {
        }
    }

    public class DefaultDataSourceFactory : Java.Lang.Object, IDataSourceFactory
    {
        public DefaultDataSourceFactory(Context context, object listener, IDataSourceFactory baseFactory)
        {
        }
    }

    public class DefaultBandwidthMeter : Java.Lang.Object
    {
    }
}

namespace Com.Google.Android.Exoplayer2.Util
{
    public static class Util
    {
        /// <summary>
        /// The context is ignored and the Android release is fixed; ExoPlayer's GetUserAgent adds
        /// the app's version name, the device's release and the library's version.
        /// </summary>
        public static string GetUserAgent(Context context, string applicationName) => applicationName + " (Linux;Android 11) ExoPlayerLib";
    }
}
