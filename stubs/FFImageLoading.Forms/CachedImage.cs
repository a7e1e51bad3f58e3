// Stands in for FFImageLoading.Forms' CachedImage: an Image showing its Source; the caching and
// animation settings are kept for the platform to use.
using System;
using System.Collections.Generic;
using FFImageLoading.Work;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    /// <summary>
    /// An image view with placeholders, a cache duration and transformations.
    /// </summary>
    public class CachedImage : Image
    {
        public ImageSource LoadingPlaceholder { get; set; }

        public ImageSource ErrorPlaceholder { get; set; }

        public TimeSpan? CacheDuration { get; set; }

        public bool? FadeAnimationEnabled { get; set; }

        /// <summary>
        /// In milliseconds.
        /// </summary>
        public int? FadeAnimationDuration { get; set; }

        public bool DownsampleToViewSize { get; set; }

        /// <summary>
        /// In milliseconds.
        /// </summary>
        public int? LoadingDelay { get; set; }

        public bool? BitmapOptimizations { get; set; }

        public List<ITransformation> Transformations { get; set; } = new List<ITransformation>();
    }
}
