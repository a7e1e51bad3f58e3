/*
 * A dialog that runs a supplied callback when back is pressed, before the normal dialog back
 * handling. The video renderer uses it to leave fullscreen.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace DALNONO.Mobile.Droid.Renderer
{
  public class FullscreenDialog : Dialog
  {
    private readonly Action onBackPressed;

    public FullscreenDialog(Context context, int themeResId, Action onBackButton) : base(context, themeResId)
    {
      onBackPressed = onBackButton;
    }

    public override void OnBackPressed()
    {
      // The callback runs first, so the caller can move its views out before the dialog closes.
      onBackPressed?.Invoke();
      base.OnBackPressed();
    }
  }
}
