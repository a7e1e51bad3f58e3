/*
 * Adds a KeepFocuse boolean to Editor as a bindable property that defaults to false and binds one
 * way from source to control.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace DALNONO.Mobile.Controls
{
    public class MyEditor: Editor
    {
        public static BindableProperty KeepFocuseProperty =
           BindableProperty.Create("KeepFocuse", typeof(bool), typeof(MyEditor), false, BindingMode.OneWay);

        public bool KeepFocuse
        {
            get { return (bool)GetValue(KeepFocuseProperty); }
            set
            {
                // Assigning the current value returns early without raising a change.
                if (KeepFocuse == value) return;
                SetValue(KeepFocuseProperty, value);
                OnPropertyChanged();
            }
        }
    }
}
