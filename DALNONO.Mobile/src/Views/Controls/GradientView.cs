/*
 * Fills its whole area with a two-color linear gradient drawn by SkiaSharp. The three properties
 * only store strings and a flag and raise change notifications. The constructor hosts an
 * SKCanvasView, and each PaintSurface event reads the current values to redraw the gradient across
 * the canvas's pixel size.
 */
using SkiaSharp;
using SkiaSharp.Views.Forms;
using System;
using Xamarin.Forms;

namespace DALNONO.Mobile.Views.Controls
{
    public class GradientView : ContentView
    {
        string _startColor = "#ffffff";
        public string StartColor
        {
            get => _startColor;
            set
            {
                // Ordinal comparison means a change in letter case alone still counts as a new
                // value and raises the notification.
                if (string.Equals(_startColor, value, StringComparison.Ordinal))
                    return;

                _startColor = value;
                OnPropertyChanged(nameof(StartColor));
            }
        }

        string _endColor = "#000000";
        public string EndColor
        {
            get => _endColor;
            set
            {
                if (string.Equals(_endColor, value, StringComparison.Ordinal))
                    return;

                _endColor = value;
                OnPropertyChanged(nameof(EndColor));
            }
        }

        /// <summary>
        /// False by default, which makes the gradient run top to bottom.
        /// </summary>
        bool _horizontal;
        public bool Horizontal
        {
            get => _horizontal;
            set
            {
                if (_horizontal == value)
                    return;

                _horizontal = value;
                OnPropertyChanged(nameof(Horizontal));
            }
        }

        public GradientView()
        {
            var canvasView = new SKCanvasView();
            // Drawing happens only when the canvas raises PaintSurface; the properties are read at
            // that moment.
            canvasView.PaintSurface += OnCanvasViewPaintSurface;
            Content = canvasView;
        }
        
        void OnCanvasViewPaintSurface(object sender, SKPaintSurfaceEventArgs args)
        {
            // Width and Height here are the surface's pixel size, so the gradient spans real
            // pixels rather than layout units.
            SKImageInfo info = args.Info;
            SKCanvas canvas = args.Surface.Canvas;

            // Clearing first keeps a previous frame from showing through when either color is
            // translucent.
            canvas.Clear();


            SKColor.TryParse(StartColor, out var startColor);
            SKColor.TryParse(EndColor, out var endColor);

            SKColor[] colors = new SKColor[] { startColor, endColor };
            SKPoint startPoint = new SKPoint(0, 0);
            // For a 300 by 200 surface, horizontal runs from (0,0) to (300,0) and vertical from
            // (0,0) to (0,200), so the gradient always covers the full width or height.
            SKPoint endPoint = Horizontal ? new SKPoint(info.Width, 0) : new SKPoint(0, info.Height);
            SKShader shader = SKShader.CreateLinearGradient(
                startPoint,
                endPoint,
                colors,
                null,
                SKShaderTileMode.Clamp);

            SKPaint paint = new SKPaint
            {
                Style = SKPaintStyle.Fill,
                Shader = shader
            };

            // The rectangle matches the gradient's span, so the clamped tiling beyond the
            // endpoints never shows.
            canvas.DrawRect(new SKRect(0, 0, info.Width, info.Height), paint);

        }
    }
}
