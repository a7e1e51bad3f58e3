/*
 * Replaces the renderer of every Forms ScrollView. When a touch starts, it calls OnUserScroll on a
 * WidgetList that is the scroll content or the first such direct child of a layout content, and
 * then lets the base handle the touch unchanged.
 */
using System;
using System.Linq;
using Android.Content;
using Android.Util;
using Android.Views;
using DALNONO.Mobile.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(Xamarin.Forms.ScrollView), typeof(DALNONO.Mobile.Droid.Renderer.CustomScrollViewRenderer))]

namespace DALNONO.Mobile.Droid.Renderer
{
  public class CustomScrollViewRenderer : ScrollViewRenderer
  {
    public CustomScrollViewRenderer(Context context) : base(context)
    {
    }

    public override bool OnInterceptTouchEvent(MotionEvent ev)
    {
      // Only the initial touch-down notifies the list. Moves and releases pass straight to the
      // base.
      if (ev != null && ev.Action == MotionEventActions.Down)
      {
        try
        {
          var scrollView = Element as Xamarin.Forms.ScrollView;
          if (scrollView != null)
          {
            // The home page holds the list in a stack layout inside the scroll view.
            var widgetList = scrollView.Content as WidgetList ?? (scrollView.Content as Layout<Xamarin.Forms.View>)?.Children.OfType<WidgetList>().FirstOrDefault();
            if (widgetList != null)
            {
              widgetList?.OnUserScroll();
            }
          }
        }
        catch (Exception e)
        {
          // A failure while notifying is handled silently, so the touch still reaches the base
          // interception.
          e.HandleSilent("Changing tab while loading");
        }
      }

      return base.OnInterceptTouchEvent(ev);
    }
  }
}
