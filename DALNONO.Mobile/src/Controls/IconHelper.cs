/*
 * Composes a circular icon tile from a glyph label inside a Frame, with a red badge label layered
 * in the same Grid cell. Nearly every visual property is a one-way binding from this control's own
 * bindable properties, so changing Size, Text, Shadow or Command later updates the tile without
 * rebuilding it. The tile's background is the exception: it follows SettingsHelper.Current rather
 * than IconColor, which colours only the glyph. The badge is the one part driven imperatively,
 * from the function given to BadgeCommand.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using DALNONO.Mobile.Core.Helpers;
using Xamarin.Forms;

namespace DALNONO.Mobile.Controls
{
    /// <summary>
    /// A module icon: the glyph in a round tile of the portal's icon colour, with an optional badge
    /// count and a tap command.
    /// </summary>
    public class IconHelper : ContentView
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(IconHelper));
        public static readonly BindableProperty SizeProperty = BindableProperty.Create(nameof(Size), typeof(double), typeof(IconHelper), 50d);
        public static readonly BindableProperty IconColorProperty = BindableProperty.Create(nameof(IconColor), typeof(Color), typeof(IconHelper), Color.White);
        public static readonly BindableProperty ShadowProperty = BindableProperty.Create(nameof(Shadow), typeof(bool), typeof(IconHelper), true);
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(IconHelper));

        /// <summary>
        /// A function giving the badge count; a count above zero is shown on the icon.
        /// </summary>
        public static readonly BindableProperty BadgeCommandProperty = BindableProperty.Create(nameof(BadgeCommand), typeof(Func<Task<int>>), typeof(IconHelper),
            propertyChanged: async (bindable, oldValue, newValue) =>
            {
                // Runs only when a different function is assigned, because a bindable property
                // does not raise property-changed for an equal value; assigning the same delegate
                // again does not refresh the count. A null function counts as 0.
                var helper = (IconHelper)bindable;
                var count = newValue is Func<Task<int>> getCount ? await getCount() : 0;
                // For example, a function returning 3 sets the text "3" and shows the badge; 0 or
                // a negative count keeps the text but hides it.
                helper.badge.Text = count.ToString();
                helper.badge.IsVisible = count > 0;
            });

        /// <summary>
        /// Aligned End and Start inside the shared Grid cell, the badge sits at the top-right
        /// corner of the tile.
        /// </summary>
        private readonly Label badge = new Label { IsVisible = false, FontSize = 10, TextColor = Color.White, BackgroundColor = Color.Red, HorizontalOptions = LayoutOptions.End, VerticalOptions = LayoutOptions.Start };

        public IconHelper()
        {
            var icon = new Label { HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };
            icon.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));
            icon.SetBinding(Label.TextColorProperty, new Binding(nameof(IconColor), source: this));
            // The glyph's font size is half the tile's size: the default Size of 50 gives 25.
            icon.SetBinding(Label.FontSizeProperty, new Binding(nameof(Size), source: this, converter: new HalfConverter()));

            var tile = new Frame { Padding = 0, Content = icon };
            tile.SetBinding(BackgroundColorProperty, new Binding(nameof(SettingsHelper.IconColor), source: SettingsHelper.Current));
            tile.SetBinding(Frame.HasShadowProperty, new Binding(nameof(Shadow), source: this));
            tile.SetBinding(HeightRequestProperty, new Binding(nameof(Size), source: this));
            tile.SetBinding(WidthRequestProperty, new Binding(nameof(Size), source: this));
            // A corner radius of half the side turns the square tile into a circle, e.g. 25 on a
            // 50 by 50 tile.
            tile.SetBinding(Frame.CornerRadiusProperty, new Binding(nameof(Size), source: this, converter: new HalfConverter()));

            var tap = new TapGestureRecognizer();
            // The recognizer is on the whole control, so a tap on the badge also runs the command.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(nameof(Command), source: this));
            GestureRecognizers.Add(tap);
            // The badge is added after the tile, so it draws on top of it.
            Content = new Grid { Children = { tile, badge } };
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public double Size
        {
            get => (double)GetValue(SizeProperty);
            set => SetValue(SizeProperty, value);
        }

        public Color IconColor
        {
            get => (Color)GetValue(IconColorProperty);
            set => SetValue(IconColorProperty, value);
        }

        public bool Shadow
        {
            get => (bool)GetValue(ShadowProperty);
            set => SetValue(ShadowProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public Func<Task<int>> BadgeCommand
        {
            get => (Func<Task<int>>)GetValue(BadgeCommandProperty);
            set => SetValue(BadgeCommandProperty, value);
        }

        private class HalfConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                var half = (double)value / 2;
                // Frame.CornerRadius is a float, while FontSize is a double, so the result is cast
                // to match whichever target asks.
                return targetType == typeof(float) ? (object)(float)half : half;
            }

            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                // All of this converter's bindings are one-way, so nothing converts back.
                throw new NotSupportedException();
            }
        }
    }
}
