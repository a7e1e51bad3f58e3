/*
 * Implements a collapsible panel with a two-line header. Tapping the header flips IsOpen, and the
 * IsOpen change callback switches the visual state and runs the open or close animation on the
 * content and the indicator. The bindable properties carry the header texts, the header colour,
 * the content view and the open state, and the text callbacks copy new strings straight into the
 * named labels. Open and Close are fire-and-forget async methods that animate the same content
 * element, so a close checks IsOpen again before hiding the content.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using System.Threading.Tasks;

namespace DALNONO.Mobile.Views.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Accordion : ContentView
    {
        public Accordion()
        {
            InitializeComponent();
            // Open runs before AnimationDuration is set, so this first animation uses a duration
            // of 0, and the content appears visible and in its open position at once.
            Open();
            AnimationDuration = 250;
            // IsOpen already defaults to true, so the setter's equality check returns early and
            // IsOpenChanged does not run here.
            IsOpen = true;
        }

        #region BindableProperties

        public static readonly BindableProperty ContentViewProperty = BindableProperty.Create(
            "AccordionContentView", typeof(View), typeof(Accordion), null, BindingMode.TwoWay);

        public View AccordionContentView
        {
            get { return (View)GetValue(ContentViewProperty); }
            set
            {
                // The equality guard only covers sets made through this wrapper, while bindings
                // write through SetValue directly.
                if (Equals(AccordionContentView, value))
                {
                    return;
                }

                SetValue(ContentViewProperty, value);
                OnPropertyChanged(nameof(AccordionContentView));
            }
        }

        public static readonly BindableProperty FirtLineTextProperty = BindableProperty.Create(
            "FirtLineText", typeof(string), typeof(Accordion), null, BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                var accordion = bindable as Accordion;
                // A null new value fails the pattern match, so clearing the property leaves the
                // label showing its previous text.
                if (accordion != null && newValue is string firstLineText)
                    accordion.titleLable.Text = firstLineText;
            }
            );

        public string FirtLineText
        {
            get
            {
                return (string)GetValue(FirtLineTextProperty);
            }
            set
            {
                if (string.Equals(FirtLineText, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(FirtLineTextProperty, value);
                OnPropertyChanged(nameof(FirtLineText));
            }
        }

        public static readonly BindableProperty SecoundLineTextProperty = BindableProperty.Create(
            "SecoundLineText", typeof(string), typeof(Accordion), null, BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                var accordion = bindable as Accordion;
                // As with the first line, a null value leaves secoundTitle unchanged.
                if (accordion != null && newValue is string secoundLineText)
                    accordion.secoundTitle.Text = secoundLineText;
            });

        public string SecoundLineText
        {
            get
            {
                return (string)GetValue(SecoundLineTextProperty);
            }
            set
            {
                if (string.Equals(SecoundLineText, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(SecoundLineTextProperty, value);
                OnPropertyChanged(nameof(SecoundLineText));
            }
        }

        /// <summary>
        /// The binding is two-way, so a header tap that flips the state flows back to a bound
        /// source. The default of true matches the open state set up in the constructor.
        /// </summary>
        public static readonly BindableProperty IsOpenBindablePropertyProperty = BindableProperty.Create(
            "IsOpen", typeof(bool), typeof(Accordion), true, BindingMode.TwoWay, propertyChanged: IsOpenChanged);

        public bool IsOpen
        {
            get
            {
                return (bool)GetValue(IsOpenBindablePropertyProperty);
            }
            set
            {
                if (IsOpen == value)
                {
                    return;
                }

                SetValue(IsOpenBindablePropertyProperty, value);
                OnPropertyChanged(nameof(IsOpen));
            }
        }

        public static readonly BindableProperty HeaderBackgroundColorProperty = BindableProperty.Create(
            "HeaderBackgroundColor", typeof(Color), typeof(Accordion), Color.Transparent, BindingMode.TwoWay);

        public Color HeaderBackgroundColor
        {
            get
            {
                return (Color) GetValue(HeaderBackgroundColorProperty);
            }
            set
            {
                if (HeaderBackgroundColor == value)
                {
                    return;
                }

                SetValue(HeaderBackgroundColorProperty, value);
                OnPropertyChanged(nameof(HeaderBackgroundColor));
            }
        }

        #endregion

        #region Private handlers

        private static void IsOpenChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is Accordion accordion) || newValue == null) return;
            var isOpen = (bool)newValue;
            // The open state is read back from accordion.IsOpen, which already holds the new value
            // when this callback runs. nameof(Open) yields the state name "Open".
            if (!accordion.IsOpen)
            {
                VisualStateManager.GoToState(accordion, "Closed");
                accordion.Close();
            }
            else
            {
                VisualStateManager.GoToState(accordion, nameof(Open));
                accordion.Open();
            }
        }

        private uint _animationDuration;

        /// <summary>
        /// This is a plain property, not a bindable one. Its value is the animation length in
        /// milliseconds passed to TranslateTo and RotateTo.
        /// </summary>
        public uint AnimationDuration
        {
            get { return _animationDuration; }
            set
            {
                if (_animationDuration == value) return;
                _animationDuration = value;
                OnPropertyChanged(nameof(AnimationDuration));
            }
        }

        /// <summary>
        /// The method is async void, so IsOpenChanged returns before the animation ends, and a
        /// quick second tap can start Open while this animation is still running.
        /// </summary>
        private async void Close()
        {
            // The content is hidden only after both animations finish, so the slide and rotation
            // stay visible while closing; not if the accordion was opened again meanwhile.
            await Task.WhenAll(
                _accContent.TranslateTo(0, -30, AnimationDuration),
                _indicatorContainer.RotateTo(-180, AnimationDuration)
            );
            if (!IsOpen)
                _accContent.IsVisible = false;
        }

        private async void Open()
        {
            // The content is made visible before animating so the slide can be seen, because an
            // earlier Close may have hidden it.
            _accContent.IsVisible = true;
            await Task.WhenAll(
                _accContent.TranslateTo(0, 10, AnimationDuration),
                _indicatorContainer.RotateTo(0, AnimationDuration),
                _accContent.FadeTo(30, 50, Easing.SinIn)
            );
        }

        /// <summary>
        /// The header tap goes through the IsOpen setter, so IsOpenChanged fires and starts the
        /// matching animation.
        /// </summary>
        private void TitleTapped(object sender, EventArgs e)
        {
            IsOpen = !IsOpen;
        }
        #endregion
    }
}
