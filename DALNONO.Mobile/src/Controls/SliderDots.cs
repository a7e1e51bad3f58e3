/*
 * A horizontal row of small rounded frames, one per Total, where the frame at index Current takes
 * ActiveColor and the rest a fixed grey. The dots are first built when the control gets a parent
 * and rebuilt when Current changes through its bindable property. Total, HasShadow and ActiveColor
 * only record their value, so changes to them appear at the next rebuild.
 */
using Xamarin.Forms;

namespace DALNONO.Mobile.Controls
{
    public class SliderDots : StackLayout
    {
        /// <summary>
        /// Bindable so a carousel position can drive it; its change handler rebuilds the dots.
        /// </summary>
        public static readonly BindableProperty CurrentProperty = BindableProperty.Create(nameof(Current),
            typeof(int),
            typeof(SliderDots),
            0, BindingMode.OneWay,
            null,
            HandleBindingPropertyChangedDelegate);

        private static void HandleBindingPropertyChangedDelegate(BindableObject bindable, object oldValue, object newValue)
        {
            // Only SliderDots instances are rebuilt; any other bindable is ignored.
            if (!(bindable is SliderDots control))
            {
                return;
            }
            if (oldValue != newValue)
            {
                control.CreateDots();
            }
        }

        public int Current
        {
            get => (int)GetValue(CurrentProperty);
            set
            {
                if (Current == value)
                {
                    return;
                }
                SetValue(CurrentProperty,value);
                OnPropertyChanged(nameof(Current));
            }
        }

        /// <summary>
        /// Defaults to three dots; read only by CreateDots.
        /// </summary>
        private int _Total = 3;
        public int Total
        {
            get =>_Total;
            set
            {
                if (_Total == value)
                {
                    return;
                }
                _Total = value;
                OnPropertyChanged(nameof(Total));
            }

        }

        private bool _HasShadow = true;
        public bool HasShadow
        {
            get => _HasShadow;
            set
            {
                if (_HasShadow == value)
                {
                    return;
                }
                _HasShadow = value;
                OnPropertyChanged(nameof(HasShadow));
            }

        }
        private Color _ActiveColor = Color.White;
        public Color ActiveColor
        {
            get => _ActiveColor;
            set
            {
                if (_ActiveColor == value)
                {
                    return;
                }
                _ActiveColor = value;
                OnPropertyChanged(nameof(ActiveColor));
            }

        }

        public SliderDots()
        {
        }

        /// <summary>
        /// Layout is set here and the dots built for the first time once the control is attached to
        /// a parent.
        /// </summary>
        protected override void OnParentSet()
        {
            Spacing = 10;
            Orientation = StackOrientation.Horizontal;
            base.OnParentSet();
            CreateDots();
        }

        /// <summary>
        /// Clears and re-adds every frame. With Total 3 and Current 1 the row is grey, ActiveColor,
        /// grey; a Current outside 0 to Total minus 1 leaves all grey, and a Total of zero or less
        /// leaves the row empty.
        /// </summary>
        private void CreateDots()
        {
            this.Children.Clear();
            for (int i = 0; i < Total; i++)
            {
                var isActive = i == Current;
                // Padding 4 and CornerRadius 4 on an empty frame give a small rounded dot.
                var dot = new Frame
                {
                    Padding = 4,
                    HasShadow = this.HasShadow,
                    VerticalOptions = LayoutOptions.Start,
                    CornerRadius = 4,
                    BackgroundColor = isActive ? ActiveColor : Color.FromHex("#B5B5B5")
                };
                this.Children.Add(dot);
            }
        }
    }
}
