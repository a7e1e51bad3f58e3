// Stands in for Plugin.Segmented's SegmentedControl: a row of its options; tapping one selects its
// segment, and every change of SelectedSegment runs SegmentSelectedCommand.
using System.Windows.Input;
using Xamarin.Forms;

namespace Plugin.Segmented.Control
{
    /// <summary>
    /// Segments of which one is selected.
    /// </summary>
    public class SegmentedControl : StackLayout
    {
        public static readonly BindableProperty SelectedSegmentProperty = BindableProperty.Create(nameof(SelectedSegment), typeof(int), typeof(SegmentedControl), 0, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((SegmentedControl)b).SegmentSelectedCommand?.Execute(n));

        public static readonly BindableProperty SegmentSelectedCommandProperty = BindableProperty.Create(nameof(SegmentSelectedCommand), typeof(ICommand), typeof(SegmentedControl));

        public SegmentedControl()
        {
            Orientation = StackOrientation.Horizontal;
            ChildAdded += (s, e) =>
            {
                if (e.Element is SegmentedControlOption option)
                {
                    option.Clicked += (sender, args) => SelectedSegment = Children.IndexOf(option);
                }
            };
        }

        public int SelectedSegment
        {
            get => (int)GetValue(SelectedSegmentProperty);
            set => SetValue(SelectedSegmentProperty, value);
        }

        public ICommand SegmentSelectedCommand
        {
            get => (ICommand)GetValue(SegmentSelectedCommandProperty);
            set => SetValue(SegmentSelectedCommandProperty, value);
        }

        /// <summary>
        /// TintColor, TextColor, SelectedTextColor and FontSize are only stored here and never
        /// drawn, unlike Plugin.Segmented, which styles its segments with them.
        /// </summary>
        public Color TintColor { get; set; }

        public Color TextColor { get; set; }

        public Color SelectedTextColor { get; set; }

        [TypeConverter(typeof(FontSizeConverter))]
        public double FontSize { get; set; }
    }
}
