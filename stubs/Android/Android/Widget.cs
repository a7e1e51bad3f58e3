// Stands in for Android.Widget, Android.Media and Android.Net of Mono.Android.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Views.InputMethods;

namespace Android.Widget
{
    public enum LayoutRules
    {
        AlignParentBottom = 12,
        AlignParentRight = 11,
        CenterInParent = 13,
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context)
            : base(context)
        {
        }

        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height)
                : base(width, height)
            {
            }

            public List<LayoutRules> Rules { get; } = new List<LayoutRules>();

            /// <summary>
            /// Adding a rule twice lists it twice here, unlike Android's RelativeLayout, which
            /// keeps one slot per rule.
            /// </summary>
            public void AddRule(LayoutRules verb) => Rules.Add(verb);
        }
    }

    public class TextView : View
    {
        public TextView(Context context)
            : base(context)
        {
        }

        public string Text { get; set; }
    }

    public class EditText : TextView
    {
        public EditText(Context context)
            : base(context)
        {
        }

        public ImeAction ImeOptions { get; set; }
    }

    public class ImageButton : View
    {
        public ImageButton(Context context)
            : base(context)
        {
        }

        public Drawable Drawable { get; private set; }

        public void SetImageDrawable(Drawable drawable) => Drawable = drawable;
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context context)
            : base(context)
        {
        }
    }

    public interface IMediaPlayerControl
    {
        bool IsPlaying { get; }
    }

    /// <summary>
    /// Plays nothing: it keeps its address, and reports playback started as an info event.
    /// </summary>
    public class VideoView : View, IMediaPlayerControl
    {
        public VideoView(Context context)
            : base(context)
        {
        }

        public event EventHandler<Media.MediaPlayer.InfoEventArgs> Info;

        public Net.Uri VideoUri { get; private set; }

        public MediaController MediaController { get; private set; }

        public bool IsPlaying { get; private set; }

        public void SetMediaController(MediaController controller) => MediaController = controller;

        public void SetVideoURI(Net.Uri uri) => VideoUri = uri;

        public void Start()
        {
            IsPlaying = true;
            OS.Looper.MainLooper.Post(() => Info?.Invoke(this, new Media.MediaPlayer.InfoEventArgs()));
        }
    }

    public class MediaController : View
    {
        public MediaController(Context context)
            : base(context)
        {
        }

        public IMediaPlayerControl Player { get; private set; }

        public void SetMediaPlayer(IMediaPlayerControl player) => Player = player;
    }
}

namespace Android.Media
{
    public class MediaPlayer : Java.Lang.Object
    {
        public class InfoEventArgs : EventArgs
        {
        }
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        readonly string value;

        Uri(string value)
        {
            this.value = value;
        }

        public static Uri Parse(string uriString) => new Uri(uriString);

        /// <summary>
        /// A null string is kept here and ToString then gives null, whereas Android's Uri.parse
        /// throws on null.
        /// </summary>
        public override string ToString() => value;
    }
}
