// Stands in for Xam.Plugin.TabView's TabViewControl: a row of header buttons over the content of
// the selected tab; tapping a header selects its tab.
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Xam.Plugin.TabView
{
    /// <summary>
    /// Tabs with text headers.
    /// </summary>
    public class TabViewControl : ContentView
    {
        public static readonly BindableProperty HeaderBackgroundColorProperty = BindableProperty.Create(nameof(HeaderBackgroundColor), typeof(Color), typeof(TabViewControl), Color.Default);

        public static readonly BindableProperty HeaderTabTextColorProperty = BindableProperty.Create(nameof(HeaderTabTextColor), typeof(Color), typeof(TabViewControl), Color.Default);

        /// <summary>
        /// This stub stores the underline colour and thickness but never draws them, unlike the
        /// plugin, which underlines the header of the selected tab.
        /// </summary>
        public static readonly BindableProperty HeaderSelectionUnderlineColorProperty = BindableProperty.Create(nameof(HeaderSelectionUnderlineColor), typeof(Color), typeof(TabViewControl), Color.Default);

        public static readonly BindableProperty HeaderTabTextFontSizeProperty = BindableProperty.Create(nameof(HeaderTabTextFontSize), typeof(double), typeof(TabViewControl), 14d);

        public static readonly BindableProperty HeaderSelectionUnderlineThicknessProperty = BindableProperty.Create(nameof(HeaderSelectionUnderlineThickness), typeof(double), typeof(TabViewControl), 2d);

        private readonly StackLayout headers = new StackLayout { Orientation = StackOrientation.Horizontal };

        private readonly ContentView body = new ContentView();

        private int position = -1;

        public TabViewControl()
        {
            headers.SetBinding(BackgroundColorProperty, new Binding(nameof(HeaderBackgroundColor), source: this));
            Content = new StackLayout { Children = { headers, body } };
            ItemSource.CollectionChanged += (s, e) => BuildHeaders();
        }

        /// <summary>
        /// This stub raises only PositionChanged, while the plugin also has a PositionChanging
        /// event before a switch.
        /// </summary>
        public event EventHandler<PositionChangedEventArgs> PositionChanged;

        public ObservableCollection<TabItem> ItemSource { get; } = new ObservableCollection<TabItem>();

        public Color HeaderBackgroundColor
        {
            get => (Color)GetValue(HeaderBackgroundColorProperty);
            set => SetValue(HeaderBackgroundColorProperty, value);
        }

        public Color HeaderTabTextColor
        {
            get => (Color)GetValue(HeaderTabTextColorProperty);
            set => SetValue(HeaderTabTextColorProperty, value);
        }

        public Color HeaderSelectionUnderlineColor
        {
            get => (Color)GetValue(HeaderSelectionUnderlineColorProperty);
            set => SetValue(HeaderSelectionUnderlineColorProperty, value);
        }

        public double HeaderTabTextFontSize
        {
            get => (double)GetValue(HeaderTabTextFontSizeProperty);
            set => SetValue(HeaderTabTextFontSizeProperty, value);
        }

        public double HeaderSelectionUnderlineThickness
        {
            get => (double)GetValue(HeaderSelectionUnderlineThicknessProperty);
            set => SetValue(HeaderSelectionUnderlineThicknessProperty, value);
        }

        /// <summary>
        /// Shows the tab at this index and raises PositionChanged; a tab already shown is left as
        /// it is unless initialRun is set.
        /// </summary>
        public void SetPosition(int newPosition, bool initialRun = false)
        {
            if (newPosition < 0 || newPosition >= ItemSource.Count || (newPosition == position && !initialRun))
            {
                return;
            }

            position = newPosition;
            body.Content = ItemSource[newPosition].Content;
            PositionChanged?.Invoke(this, new PositionChangedEventArgs { NewPosition = newPosition });
        }

        private void BuildHeaders()
        {
            headers.Children.Clear();
            foreach (var item in ItemSource)
            {
                var header = new Button { BackgroundColor = Color.Transparent };
                header.SetBinding(Button.TextProperty, new Binding(nameof(TabItem.HeaderText), source: item));
                header.SetBinding(Button.TextColorProperty, new Binding(nameof(TabItem.HeaderTextColor), source: item));
                header.SetBinding(Button.FontSizeProperty, new Binding(nameof(HeaderTabTextFontSize), source: this));
                header.Clicked += (s, e) => SetPosition(ItemSource.IndexOf(item));
                headers.Children.Add(header);
            }

            position = position < 0 || position >= ItemSource.Count ? 0 : position;
            body.Content = ItemSource.Count > 0 ? ItemSource[position].Content : null;
        }
    }
}
