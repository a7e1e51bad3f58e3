// Stands in for SkiaSharp.Views.Forms' SKCanvasView: a view whose PaintSurface handlers draw on a
// SkiaSharp surface of the view's size when the platform paints it.
using System;
using Xamarin.Forms;

namespace SkiaSharp.Views.Forms
{
    /// <summary>
    /// A view drawn with SkiaSharp.
    /// </summary>
    public class SKCanvasView : View
    {
        public event EventHandler<SKPaintSurfaceEventArgs> PaintSurface;

        /// <summary>
        /// Raises PaintSurface with the surface the platform draws on.
        /// </summary>
        public void OnPaintSurface(SKPaintSurfaceEventArgs e) => PaintSurface?.Invoke(this, e);
    }
}
