/*
 * Shows a VideoPlayer element with an ExoPlayer PlayerView inside a RelativeLayout, plus a
 * bottom-right button that moves the PlayerView into a FullscreenDialog and back. OnElementChanged
 * builds the views and player once and then applies the source. Later Source changes prepare the
 * player again. isFullscreen records which parent holds the PlayerView, so opening and closing
 * must alternate. Dispose releases the player and the views.
 */
using System;
using System.ComponentModel;
using Android.Content;
using Android.Net;
using Android.Util;
using Android.Views;
using Android.Widget;
using DALNONO.Mobile.Controls;
using DALNONO.Mobile.Controls.FormsVideoLibrary;
using Com.Google.Android.Exoplayer2;
using Com.Google.Android.Exoplayer2.Extractor;
using Com.Google.Android.Exoplayer2.Source;
using Com.Google.Android.Exoplayer2.Trackselection;
using Com.Google.Android.Exoplayer2.UI;
using Com.Google.Android.Exoplayer2.Upstream;
using Com.Google.Android.Exoplayer2.Util;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using ViewGroup = Android.Views.ViewGroup;
using RelativeLayout = Android.Widget.RelativeLayout;
using ImageButton = Android.Widget.ImageButton;

[assembly: Xamarin.Forms.ExportRenderer(typeof(DALNONO.Mobile.Controls.FormsVideoLibrary.VideoPlayer), typeof(DALNONO.Mobile.Droid.Renderer.VideoPlayerRenderer))]

namespace DALNONO.Mobile.Droid.Renderer
{
  public class VideoPlayerRenderer : ViewRenderer<VideoPlayer, RelativeLayout>
  {
    private PlayerView videoView;
    private RelativeLayout relativeLayout;
    /// <summary>
    /// True while videoView sits in the fullscreen dialog rather than relativeLayout. Only
    /// OpenFullscreen and CloseFullscreen change it.
    /// </summary>
    private bool isFullscreen = false;
    /// <summary>
    /// Created on the first OpenFullscreen and then reused for later openings.
    /// </summary>
    private Android.App.Dialog fullscreenDialog;
    private SimpleExoPlayer _player;
    /// <summary>
    /// Kept so SetSource can build media sources for each new URI.
    /// </summary>
    DefaultDataSourceFactory defaultDataSourceFactory;

    public VideoPlayerRenderer(Context context) : base(context)
    {
    }

    protected override void OnElementChanged(ElementChangedEventArgs<VideoPlayer> args)
    {
      base.OnElementChanged(args);

      if (args.NewElement != null)
      {
        // Views and player are built only once per renderer. A new element reuses them and only
        // has its source applied.
        if (Control == null)
        {
          videoView = new PlayerView(Context);
          relativeLayout = new RelativeLayout(Context);
          relativeLayout.AddView(videoView);


          // One params object fills the parent and centers, and both the video view and the layout
          // share it.
          var fillParams = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent,
            ViewGroup.LayoutParams.MatchParent);
          fillParams.AddRule(LayoutRules.CenterInParent);
          videoView.LayoutParameters = fillParams;
          relativeLayout.LayoutParameters = fillParams;


          var buttonParams = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent,
            ViewGroup.LayoutParams.WrapContent);

          var fullscreenActiveImageview = new ImageButton(Context)
          {
            LayoutParameters = buttonParams
          };
          fullscreenActiveImageview.SetBackgroundColor(Android.Graphics.Color.Transparent);

          buttonParams.AddRule(LayoutRules.AlignParentRight);
          buttonParams.AddRule(LayoutRules.AlignParentBottom);

          // One button both opens and closes fullscreen, choosing by the current isFullscreen
          // state.
          fullscreenActiveImageview.Click += delegate
          {
            if (!isFullscreen)
            {
              OpenFullscreen();
            }
            else
            {
              CloseFullscreen();
            }
          };

          var userAgent = Util.GetUserAgent(Context, "ExoPlayerDemo");

          var httpDataSourceFactory = new DefaultHttpDataSourceFactory(userAgent);
          // Local and asset URIs are handled by the default factory, and network URIs go through
          // the HTTP factory with the user agent above.
          defaultDataSourceFactory = new DefaultDataSourceFactory(this.Context, null, httpDataSourceFactory);
          var bandwidthMeter = new DefaultBandwidthMeter();
          // Adaptive selection picks video track quality from the bandwidth meter's estimates.
          var videoTrackSelectionFactory = new AdaptiveTrackSelection.Factory(bandwidthMeter);
          var trackSelector = new DefaultTrackSelector(videoTrackSelectionFactory);
          _player = ExoPlayerFactory.NewSimpleInstance(Context, trackSelector);
          // Preparing a source therefore doesn't start playback; playback starts from the player
          // controls.
          _player.PlayWhenReady = false;

          videoView.Player = _player;


          // The button is a child of the PlayerView, so it moves into the dialog with it and can
          // close fullscreen from there.
          videoView.AddView(fullscreenActiveImageview);
          SetNativeControl(relativeLayout);
        }

        SetAreTransportControlsEnabled();
        SetSource();
      }
    }

    /// <summary>
    /// Puts the PlayerView back into the inline layout. An Android view can have only one parent,
    /// so it is detached from the dialog before AddView.
    /// </summary>
    private void CloseFullscreen()
    {
      (videoView.Parent as ViewGroup)?.RemoveView(videoView);
      relativeLayout.AddView(videoView);
      fullscreenDialog.Dismiss();
      isFullscreen = false;
    }

    /// <summary>
    /// The dialog's back callback closes only while fullscreen, which keeps the view and flag
    /// consistent when back is pressed.
    /// </summary>
    private void OpenFullscreen()
    {
      if (fullscreenDialog == null)
        fullscreenDialog = new FullscreenDialog(Context, Resource.Style.FullscreenDialogTheme, () =>
        {
          if (isFullscreen)
          {
            CloseFullscreen();
          }
        });


      // Detached first, because adding a view that still has a parent throws.
      relativeLayout.RemoveView(videoView);

      fullscreenDialog.AddContentView(videoView,
        new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
      fullscreenDialog.Show();
      isFullscreen = true;
    }

    protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs args)
    {
      base.OnElementPropertyChanged(sender, args);
      if (args.PropertyName == VideoPlayer.AreTransportControlsEnabledProperty.PropertyName)
      {
        SetAreTransportControlsEnabled();
      }
      else if (args.PropertyName == VideoPlayer.SourceProperty.PropertyName)
      {
        SetSource();
      }
    }

    void SetAreTransportControlsEnabled()
    {
    }

    /// <summary>
    /// Only a UriVideoSource with a non-blank Uri is applied, and other sources leave the current
    /// media in place. Prepare's two true arguments reset the playback position and player state
    /// for the new media.
    /// </summary>
    void SetSource()
    {
      if (Element.Source is UriVideoSource)
      {
        var uriSource = Element.Source as UriVideoSource;
        if (uriSource != null && _player != null)
        {
          var uri = uriSource.Uri;
          if (!string.IsNullOrWhiteSpace(uri))
          {
            Android.Net.Uri parsedUri = Android.Net.Uri.Parse(uri);
            var videoSource = new ExtractorMediaSource(parsedUri, defaultDataSourceFactory,
              new DefaultExtractorsFactory(), null, null);
            _player.Prepare(videoSource, true, true);
          }
        }
      }
    }

    protected override void Dispose(bool disposing)
    {
      // The player is released through the PlayerView before the native objects are disposed, and
      // only when the native control was built. The dialog is disposed if it was ever opened.
      if (Control != null && videoView != null)
      {
        videoView.Player.Release();
        videoView.Player.Dispose();
        videoView.Dispose();
      }

      if (fullscreenDialog != null)
        fullscreenDialog.Dispose();
      base.Dispose(disposing);
    }
  }
}
