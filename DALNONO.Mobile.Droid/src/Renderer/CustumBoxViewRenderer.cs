/*
 * Registers a renderer for every BoxView whose background update only calls the base BoxRenderer,
 * so drawing matches the stock renderer.
 */
using Android.Content;
using Android.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(Xamarin.Forms.BoxView), typeof(DALNONO.Mobile.Droid.Renderer.CustumBoxViewRenderer))]

namespace DALNONO.Mobile.Droid.Renderer
{
  public class CustumBoxViewRenderer : BoxRenderer
  {
    public CustumBoxViewRenderer(Context context) : base(context)
    {
    }

    protected override void UpdateBackgroundColor()
    {
      base.UpdateBackgroundColor();
    }
  }
}
