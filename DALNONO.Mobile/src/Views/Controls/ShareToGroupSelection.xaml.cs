/*
 * A Grid that runs a bound command when tapped, passing a group choice as its argument. The tap
 * recognizer comes from the XAML and is hooked up after InitializeComponent. Each property is
 * backed by a BindableProperty so pages can bind it. The command parameter defaults to
 * ShareToGroup.Peers.
 */
using DALNONO.Mobile.ViewModels;
using DALNONO.Mobile.ViewModels.Social;
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DALNONO.Mobile.Views.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShareToGroupSelection : Grid
    {

        public ShareToGroupSelection()
        {

            
            InitializeComponent();
            // tapIt exists only after InitializeComponent, so the handler must be attached here
            // and not before.
            tapIt.Tapped += OnTaped;

        }

        private void OnTaped(object sender, EventArgs e)
        {
            // If no command is bound, a tap does nothing.
            SelectCommand?.Execute(SelectCommandParameter);
        }

        /// <summary>
        /// Registered under the name ShareToGroupObject, not the field's name, which is the name
        /// bindings use.
        /// </summary>
        public static readonly BindableProperty ShareToProperty =
            BindableProperty.Create(nameof(ShareToGroupObject), typeof(object), typeof(ShareToGroupSelection));

        public object ShareToGroupObject
        {
            get => GetValue(ShareToProperty);
            set
            {
                // Only code that calls this setter gets the equality check; bindings set the value
                // through SetValue directly.
                if (object.Equals(ShareToGroupObject, value))
                    return;

                SetValue(ShareToProperty, value);
                OnPropertyChanged(nameof(ShareToGroupObject));
            }
        }

        public static readonly BindableProperty SelectCommandProperty =
            BindableProperty.Create(nameof(SelectCommand), typeof(ICommand), typeof(ShareToGroupSelection));

        public ICommand SelectCommand
        {
            get => (ICommand)GetValue(SelectCommandProperty);
            set
            {
                if (object.Equals(SelectCommand, value))
                    return;

                SetValue(SelectCommandProperty, value);
                OnPropertyChanged(nameof(SelectCommand));
            }
        }

        public static readonly BindableProperty SelectCommandParameterProperty =
            BindableProperty.Create(nameof(SelectCommandParameter), typeof(ShareToGroup), typeof(ShareToGroupSelection), ShareToGroup.Peers);

        public ShareToGroup SelectCommandParameter
        {
            get => (ShareToGroup)GetValue(SelectCommandParameterProperty);
            set
            {
                // The value is a ShareToGroup, so == compares it by value.
                if (SelectCommandParameter == value)
                    return;

                SetValue(SelectCommandParameterProperty, value);
                OnPropertyChanged(nameof(SelectCommandParameter));
            }
        }
    } 
}
