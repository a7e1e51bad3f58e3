/*
 * Wraps a tappable framed button whose label text, text and icon colour, icon size, icon text and
 * tap command are exposed as bindable properties. Each property's change callback copies the new
 * value onto a named child: ButtonTitle, MaterialIcon or tapit. Children therefore reflect a
 * property only after its value changes. The CLR wrappers read and write through GetValue and
 * SetValue, and they skip writes of an equal value.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Runtime.CompilerServices;

namespace DALNONO.Mobile.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MaterialButton : Frame
    {

        public MaterialButton()
        {
            // This creates the named children that every change callback dereferences, so it must
            // run before any property is assigned on the instance.
            InitializeComponent();
        }

        /// <summary>
        /// Callbacks fire only when the value actually changes, so the empty default never reaches
        /// ButtonTitle. Setting Label from "Save" to "" still makes the title visible, with empty
        /// text.
        /// </summary>
        public static readonly BindableProperty LabelProperty =
          BindableProperty.Create("Label", typeof(string), typeof(MaterialButton), "", BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
          {
              // The as-cast with a null check makes the callback do nothing for any bindable that
              // is not a MaterialButton.
              MaterialButton control = bindable as MaterialButton;
              if (control != null)
              {
                  control.ButtonTitle.IsVisible = true;
                  control.ButtonTitle.Text = (string)newValue;
              }
          });


        /// <summary>
        /// One value colours both the title and the icon. The Black default is not pushed to either
        /// child until Color changes.
        /// </summary>
        public static readonly BindableProperty ColorProperty =
          BindableProperty.Create("Color", typeof(Color), typeof(MaterialButton), Color.Black, BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
          {
              MaterialButton control = bindable as MaterialButton;
              if (control != null)
              {
                  control.ButtonTitle.TextColor = (Color)newValue;
                  control.MaterialIcon.TextColor = (Color)newValue;
              }
          });

        public static readonly BindableProperty IsRoundProperty =
         BindableProperty.Create("IsRound", typeof(bool), typeof(MaterialButton), false, BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
         {
         });



        /// <summary>
        /// The default is cast to double because it must match the declared property type. A plain
        /// int 16 would be rejected when the property is created.
        /// </summary>
        public static readonly BindableProperty IconSizeProperty =
          BindableProperty.Create("IconSize", typeof(double), typeof(MaterialButton), (double)16, BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
          {
              MaterialButton control = bindable as MaterialButton;
              if (control != null)
              {
                  control.MaterialIcon.FontSize = (double)newValue;
              }
          });

        /// <summary>
        /// The string is assigned verbatim as MaterialIcon's text. The default stays on the
        /// property only and is not copied to MaterialIcon until Icon changes.
        /// </summary>
        public static readonly BindableProperty IconProperty =
          BindableProperty.Create("Icon", typeof(string), typeof(MaterialButton), "\uE5CA", BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
          {
              MaterialButton control = bindable as MaterialButton;
              if (control != null)
              {
                  control.MaterialIcon.Text = (string)newValue;
              }
          });


        /// <summary>
        /// Command and CommandParameter are forwarded to tapit separately, so a tap uses whichever
        /// parameter was last assigned, which is null by default.
        /// </summary>
        public static readonly BindableProperty CommandProperty =
          BindableProperty.Create("Command", typeof(ICommand), typeof(MaterialButton), null, BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
          {
              MaterialButton control = bindable as MaterialButton;
              if (control != null)
              {
                  control.tapit.Command = (ICommand)newValue;
              }
          });

        public static readonly BindableProperty CommandParameterProperty =
          BindableProperty.Create("CommandParameter", typeof(object), typeof(MaterialButton), null, BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
          {
              MaterialButton control = bindable as MaterialButton;
              if (control != null)
              {
                  control.tapit.CommandParameter = newValue;
              }
          });


        /// <summary>
        /// The <see cref="Label"/> property.
        /// </summary>
        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set
            {
                // Returning before SetValue means that assigning an equal string raises no change.
                // OnPropertyChanged with no argument reports the caller's name, "Label".
                if (string.Equals(Label, value)) return;
                SetValue(LabelProperty, value);
                OnPropertyChanged();
            }
        }

        public Color Color
        {
            get { return (Color)GetValue(ColorProperty); }
            set
            {
                if (Color == value) return;
                SetValue(ColorProperty, value);
                OnPropertyChanged();
            }
        }

        public bool IsRound
        {
            get { return (bool)GetValue(IsRoundProperty); }
            set
            {
                if (IsRound == value) return;
                SetValue(IsRoundProperty, value);
                OnPropertyChanged();
            }
        }

        public double IconSize
        {
            get { return (double)GetValue(IconSizeProperty); }
            set
            {
                if (IconSize == value) return;
                SetValue(IconSizeProperty, value);
                OnPropertyChanged();
            }
        }


        public string Icon
        {
            get { return (string)GetValue(IconProperty); }
            set
            {
                if (string.Equals(Icon, value)) return;
                SetValue(IconProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The <see cref="Command"/> property.
        /// </summary>
        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set
            {
                // object.Equals compares commands by reference unless their type overrides Equals.
                if (object.Equals(Command, value)) return;
                SetValue(CommandProperty, value);
                OnPropertyChanged();
            }
        }

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set
            {
                if (object.Equals(CommandParameter, value)) return;
                SetValue(CommandParameterProperty, value);
                OnPropertyChanged();
            }
        }

    }
}
