/*
 * Plays a video full-screen on a black background, taking the address from the intent's "url"
 * extra. A media controller, a close button that finishes the activity and a centered spinner sit
 * over the video. The spinner shows while loading and is hidden by the player's first info event.
 */
namespace DALNONO.Mobile.Droid
{
    using System;
    using Android.App;
    using Android.Content;
    using Android.Graphics;
    using Android.Graphics.Drawables;
    using Android.Media;
    using Android.OS;
    using Android.Views;
    using Android.Widget;

    [Activity(Label = "VideoActivity")]
    public class VideoActivity : Activity
    {
        private ProgressBar spinner;

        private MediaController mediaController;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // -1 is MatchParent, so the layout fills the screen in both directions.
            var layout = new RelativeLayout(this) { Background = new ColorDrawable(Android.Graphics.Color.Black), LayoutParameters = new Android.Views.ViewGroup.LayoutParams(-1, -1) };

            this.spinner = new ProgressBar(this) { Visibility = ViewStates.Visible };
            // A fixed 90 by 90 pixel spinner, centered by the rule below.
            var progressBarParams = new RelativeLayout.LayoutParams(90, 90);

            progressBarParams.AddRule(LayoutRules.CenterInParent);
            this.spinner.LayoutParameters = progressBarParams;

            var layoutParams = new RelativeLayout.LayoutParams(-1, -1);
            layoutParams.AddRule(LayoutRules.CenterInParent);

            var video = new VideoView(this) { LayoutParameters = layoutParams };

            // Callers must supply the address under the "url" key.
            var url = this.Intent.GetStringExtra("url");

            var closeButton = new ImageButton(this) { LayoutParameters = new Android.Views.ViewGroup.LayoutParams(Android.Views.ViewGroup.LayoutParams.WrapContent, Android.Views.ViewGroup.LayoutParams.WrapContent) };

            closeButton.SetImageDrawable(this.GetDrawable(global::DALNONO.Mobile.Droid.Resource.Drawable.ic_close));

            closeButton.SetBackgroundColor(Android.Graphics.Color.Transparent);

            video.Info += this.VideoPlayer_Info;
            closeButton.Click += (sender, e) => { this.Finish(); };

            this.mediaController = new MediaController(this);
            this.mediaController.SetMediaPlayer(video);
            video.SetMediaController(this.mediaController);

            // Views added later are drawn on top, so the close button, pinned top-left by default,
            // and the spinner stay above the video.
            layout.AddView(video);
            layout.AddView(closeButton);
            layout.AddView(this.spinner);

            this.SetContentView(layout);

            video.SetVideoURI(Android.Net.Uri.Parse(url));
            video.RequestFocus();

            // VideoView begins playback once the source is prepared, so start can be called right
            // after setting the URI.
            video.Start();
        }

        private void VideoPlayer_Info(object sender, MediaPlayer.InfoEventArgs e)
        {
            // Runs on every info event, not only the first. The spinner is never shown again, and
            // Invisible keeps its layout space.
            this.spinner.Visibility = ViewStates.Invisible;
            this.mediaController.RequestFocus();
        }
    }
}
