// Stands in for Plugin.InputKit's RadioButton: a tap checks it and runs ClickCommand.
using System.Windows.Input;
using Xamarin.Forms;

namespace Plugin.InputKit.Shared.Controls
{
    /// <summary>
    /// A radio button without text.
    /// </summary>
    public class RadioButton : ContentView
    {
        public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(RadioButton), false, BindingMode.TwoWay);

        public static readonly BindableProperty ClickCommandProperty = BindableProperty.Create(nameof(ClickCommand), typeof(ICommand), typeof(RadioButton));

        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(RadioButton));

        public RadioButton()
        {
            GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(Click) });
        }

        public bool IsChecked
        {
            get => (bool)GetValue(IsCheckedProperty);
            set => SetValue(IsCheckedProperty, value);
        }

        public ICommand ClickCommand
        {
            get => (ICommand)GetValue(ClickCommandProperty);
            set => SetValue(ClickCommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        /// <summary>
        /// Colour of the dot when checked.
        /// </summary>
        public Color Color { get; set; }

        /// <summary>
        /// Colour of the ring.
        /// </summary>
        public Color CircleColor { get; set; }

        /// <summary>
        /// What a tap does: checks the button and runs ClickCommand with CommandParameter.
        /// </summary>
        public void Click()
        {
            IsChecked = true;
            ClickCommand?.Execute(CommandParameter);
        }
    }
}
