/*
 * Editor renderer that sets the Done keyboard action and a transparent background on the native
 * field. It passes changes to the element's KeepFocuse property on to a static MainActivity flag.
 */
using System.ComponentModel;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using DALNONO.Mobile.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using PropertyChangedEventArgs = System.ComponentModel.PropertyChangedEventArgs;

[assembly: Xamarin.Forms.ExportRenderer(typeof(DALNONO.Mobile.Controls.MyEditor), typeof(DALNONO.Mobile.Droid.Renderer.MyEditorRenderer))]

namespace DALNONO.Mobile.Droid.Renderer
{
  public class MyEditorRenderer : EditorRenderer
  {
    public MyEditorRenderer(Context ctx) : base(ctx)
    {
    }

    protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
    {
      base.OnElementChanged(e);

      if (Control != null)
      {
        Control.ImeOptions = Android.Views.InputMethods.ImeAction.Done;
        Control?.SetBackgroundColor(Android.Graphics.Color.Transparent);
      }
    }

    protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // MainActivity.KeepFocuse gets the inverse of the editor's value, and it is set before the
      // base handles the change.
      if (e.PropertyName == "KeepFocuse")
      {
        if (Control != null)
        {
          var editor = Element as MyEditor;
          MainActivity.KeepFocuse = !editor.KeepFocuse;
        }
      }

      base.OnElementPropertyChanged(sender, e);
    }
  }
}
