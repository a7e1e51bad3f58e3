// Stands in for Xam.Plugin.TabView's TabItem.
using Xamarin.Forms;

namespace Xam.Plugin.TabView
{
    /// <summary>
    /// One tab: its header text and colour, and the view shown while it is selected.
    /// </summary>
    public class TabItem : BindableObject
    {
        public static readonly BindableProperty HeaderTextProperty = BindableProperty.Create(nameof(HeaderText), typeof(string), typeof(TabItem));

        public static readonly BindableProperty HeaderTextColorProperty = BindableProperty.Create(nameof(HeaderTextColor), typeof(Color), typeof(TabItem), Color.Default);

        public string HeaderText
        {
            get => (string)GetValue(HeaderTextProperty);
            set => SetValue(HeaderTextProperty, value);
        }

        public Color HeaderTextColor
        {
            get => (Color)GetValue(HeaderTextColorProperty);
            set => SetValue(HeaderTextColorProperty, value);
        }

        public View Content { get; set; }
    }
}
