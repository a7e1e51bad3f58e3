/*
 * Fills a GradientColorStack's background with a horizontal gradient from StartColor at the left
 * edge to EndColor at the right. The colors are copied from the element when it first attaches and
 * are used on every draw.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Widget;
using DALNONO.Mobile.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Color = Android.Graphics.Color;
using View = Android.Views.View;

[assembly: Xamarin.Forms.ExportRenderer(typeof(DALNONO.Mobile.Controls.GradientColorStack), typeof(DALNONO.Mobile.Droid.Renderer.GradientColorStackRenderer))]

namespace DALNONO.Mobile.Droid.Renderer
{
  public class GradientColorStackRenderer : VisualElementRenderer<StackLayout>
  {
    public GradientColorStackRenderer(Context context) : base(context)
    {
    }

    private Xamarin.Forms.Color StartColor { get; set; }

    private Xamarin.Forms.Color EndColor { get; set; }


    protected override void DispatchDraw(Canvas canvas)
    {
      // The gradient spans x from 0 to the view's Width. Mirror tiling only matters outside that
      // span.
      LinearGradient gradient = new LinearGradient(0, 0, Width, 0, StartColor.ToAndroid(),
        EndColor.ToAndroid(), Shader.TileMode.Mirror);


      Paint paint = new Paint
      {
        Dither = true,
      };
      paint.SetShader(gradient);
      // Painting the whole canvas before base.DispatchDraw puts the gradient behind all child
      // views.
      canvas.DrawPaint(paint);
      base.DispatchDraw(canvas);
    }


    protected override void OnElementChanged(ElementChangedEventArgs<StackLayout> e)
    {
      base.OnElementChanged(e);

      // Colors are read only on the first attach. Later changes to the element's colors aren't
      // picked up, and a non-GradientColorStack element leaves both colors at their defaults.
      if (e.OldElement != null || Element == null)
        return;

      try
      {
        var gradientStack = e.NewElement as DALNONO.Mobile.Controls.GradientColorStack;
        StartColor = gradientStack.StartColor;
        EndColor = gradientStack.EndColor;
      }
      catch (Exception)
      {
      }
    }
  }
}
