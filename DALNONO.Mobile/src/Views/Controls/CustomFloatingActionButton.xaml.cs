/*
 * A speed-dial floating action button. Tapping the main icon fans three hidden action buttons
 * upward and shows a background layer. Tapping that layer, the icon again, or any action collapses
 * them. Each action runs its bound command and then collapses the menu. Whether the menu is open
 * is read from BackgroundOpacity.IsVisible, which expanding sets to true and ResetAnimation sets
 * to false. Content lets a page place its own view inside MainContent, and ShowQRBtn decides
 * whether the first slot is shown at all.
 */
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace DALNONO.Mobile.Views.Controls
{
    public partial class CustomFloatingActionButton : Grid
    {
        public static readonly BindableProperty ScanQRCodeCommandProperty = BindableProperty.Create("ScanQRCodeCommand", typeof(ICommand), typeof(CustomFloatingActionButton), null, BindingMode.OneWay);
        public static readonly BindableProperty FillOutFormCommandProperty = BindableProperty.Create("FillOutFormCommand", typeof(ICommand), typeof(CustomFloatingActionButton), null, BindingMode.OneWay);
        public static readonly BindableProperty CallUsCommandProperty = BindableProperty.Create("CallUsCommand", typeof(ICommand), typeof(CustomFloatingActionButton), null, BindingMode.OneWay);
        /// <summary>
        /// The callback only toggles FirstBtn.IsVisible. The constructor hides FirstBtn, so the QR
        /// button appears only once this property becomes true.
        /// </summary>
        public static BindableProperty ShowQRBtnProperty = BindableProperty.Create("ShowQRBtn", typeof(bool), typeof(CustomFloatingActionButton), false, BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            if (bindable is CustomFloatingActionButton btn && newValue is bool show)
            {
                btn.FirstBtn.IsVisible = show;
            }
        });
        public CustomFloatingActionButton()
        {
            InitializeComponent();
            // The action buttons start fully transparent and hidden under the main icon, so
            // nothing shows until the first expansion fades them in.
            SetOpacityToZero();
            FirstBtn.IsVisible = false;
            var scanQRTab = new TapGestureRecognizer();
            scanQRTab.Tapped += (s, e) =>
            {
                // Commands are always run with a null parameter. If the command is unset or
                // CanExecute returns false, the tap does nothing and the menu stays open.
                if (ScanQRCodeCommand != null && ScanQRCodeCommand.CanExecute(null))
                {
                    ScanQRCodeCommand.Execute(null);
                    ResetAnimation();
                }
            };

            var fillOutFormTab = new TapGestureRecognizer();
            fillOutFormTab.Tapped += (s, e) =>
            {
                if (FillOutFormCommand != null && FillOutFormCommand.CanExecute(null))
                {
                    FillOutFormCommand.Execute(null);
                    ResetAnimation();
                }
            };

            var callUsTab = new TapGestureRecognizer();
            callUsTab.Tapped += (s, e) =>
            {
                if (CallUsCommand != null && CallUsCommand.CanExecute(null))
                {
                    CallUsCommand.Execute(null);
                    ResetAnimation();
                }
            };
            var buttonCloseTab = new TapGestureRecognizer();
            buttonCloseTab.Tapped += (s, e) =>
            {
                ResetAnimation();
            };
            var addIconTab = new TapGestureRecognizer();
            addIconTab.Tapped += (s, e) =>
            {
                // There is no separate open flag; the visibility of the background layer doubles
                // as the menu state.
                if (!BackgroundOpacity.IsVisible)
                {
                    BackgroundOpacity.IsVisible = true;
                    // Each button rises by a multiple of the main icon's width plus 12 units of
                    // spacing. For a width of 56 the steps are 68, 136 and 204, from ThreadBtn up
                    // to FirstBtn. The width is read at tap time, so layout must already be done.
                    // These animations are not awaited and run concurrently.
                    ThreadBtn.TranslateTo(0, -(AddIconGlobal.Width + 12), 500, Easing.SpringOut);
                    ThreadBtn.FadeTo(1, 700);
                    SecondBtn.TranslateTo(0, -(AddIconGlobal.Width + 12) * 2, 500, Easing.SpringOut);
                    SecondBtn.FadeTo(1, 700);
                    FirstBtn.TranslateTo(0, -(AddIconGlobal.Width + 12) * 3, 500, Easing.SpringOut);
                    FirstBtn.FadeTo(1, 700);
                    addIconLabel.RotateTo(45, 400);
                }
                else
                {
                    ResetAnimation();
                }
            };

            AddIconGlobal.GestureRecognizers.Add(addIconTab);
            FirstBtn.GestureRecognizers.Add(scanQRTab);
            SecondBtn.GestureRecognizers.Add(fillOutFormTab);
            ThreadBtn.GestureRecognizers.Add(callUsTab);
            BackgroundOpacity.GestureRecognizers.Add(buttonCloseTab);
        }

        /// <summary>
        /// Collapses quickly: 50 ms to slide back and 40 ms to fade. It can be called publicly to
        /// close the menu from outside.
        /// </summary>
        public void ResetAnimation()
        {
            BackgroundOpacity.IsVisible = false;
            ThreadBtn.TranslateTo(0, 0, 50, Easing.SinInOut);
            ThreadBtn.FadeTo(0, 40);
            SecondBtn.TranslateTo(0, 0, 50, Easing.SinInOut);
            SecondBtn.FadeTo(0, 40);
            FirstBtn.TranslateTo(0, 0, 50, Easing.SinInOut);
            FirstBtn.FadeTo(0, 40);
            addIconLabel.RotateTo(0, 40);
            // Opacity is forced to zero at once after the fades start, so the buttons are
            // invisible before those short animations finish.
            SetOpacityToZero();
        }

        public void SetOpacityToZero()
        {
            FirstBtn.Opacity = 0;
            SecondBtn.Opacity = 0;
            ThreadBtn.Opacity = 0;
        }

        public ICommand ScanQRCodeCommand
        {
            get => (ICommand)GetValue(ScanQRCodeCommandProperty);
            set
            {
                // Skipping equal values avoids redundant SetValue calls and change notifications.
                if (Equals(ScanQRCodeCommand, value))
                {
                    return;
                }
                SetValue(ScanQRCodeCommandProperty, value);
                OnPropertyChanged();
            }
        }

        public ICommand FillOutFormCommand
        {
            get => (ICommand)GetValue(FillOutFormCommandProperty);
            set
            {
                if (Equals(FillOutFormCommand, value))
                {
                    return;
                }
                SetValue(FillOutFormCommandProperty, value);
                OnPropertyChanged();
            }
        }

        public ICommand CallUsCommand
        {
            get => (ICommand)GetValue(CallUsCommandProperty);
            set
            {
                if (Equals(CallUsCommand, value))
                {
                    return;
                }
                SetValue(CallUsCommandProperty, value);
                OnPropertyChanged();
            }
        }

        public bool ShowQRBtn
        {
            get => (bool)GetValue(ShowQRBtnProperty);
            set
            {
                if (ShowQRBtn == value)
                {
                    return;
                }
                SetValue(ShowQRBtnProperty, value);
                OnPropertyChanged();
            }
        }

        public View Content
        {
            // Returns the first child of MainContent, or null when it has no children.
            get => MainContent.Children.FirstOrDefault();
            set
            {
                if (Equals(Content, value))
                {
                    return;
                }

                // Clearing first keeps MainContent at a single child, so the getter's
                // FirstOrDefault returns the view just set.
                MainContent.Children.Clear();
                MainContent.Children.Add(value);
                OnPropertyChanged();
            }
        }
    }
}
