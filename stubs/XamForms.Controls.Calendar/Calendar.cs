// Stands in for XamForms.Controls.Calendar's Calendar: a month of day buttons with arrows to the
// months before and after; tapping a selectable day sets SelectedDate.
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace XamForms.Controls
{
    /// <summary>
    /// A month calendar. With DisableAllDates only the selectable special dates can be tapped.
    /// </summary>
    public class Calendar : ContentView
    {
        public static readonly BindableProperty StartDateProperty = BindableProperty.Create(nameof(StartDate), typeof(DateTime), typeof(Calendar), DateTime.Today,
            propertyChanged: (b, o, n) => ((Calendar)b).ShowMonth((DateTime)n));

        public static readonly BindableProperty SpecialDatesProperty = BindableProperty.Create(nameof(SpecialDates), typeof(List<SpecialDate>), typeof(Calendar),
            propertyChanged: (b, o, n) => ((Calendar)b).Build());

        public static readonly BindableProperty SelectedDateProperty = BindableProperty.Create(nameof(SelectedDate), typeof(DateTime?), typeof(Calendar), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((Calendar)b).Build());

        private readonly Label title = new Label { HorizontalOptions = LayoutOptions.CenterAndExpand };

        private readonly Button previous = new Button { Text = "<" };

        private readonly Button next = new Button { Text = ">" };

        private readonly Grid days = new Grid();

        private DateTime month;

        public Calendar()
        {
            previous.Clicked += (s, e) => ShowMonth(month.AddMonths(-1));
            next.Clicked += (s, e) => ShowMonth(month.AddMonths(1));
            Content = new StackLayout
            {
                Children = { new StackLayout { Orientation = StackOrientation.Horizontal, Children = { previous, title, next } }, days }
            };
            ShowMonth(StartDate);
        }

        public DateTime StartDate
        {
            get => (DateTime)GetValue(StartDateProperty);
            set => SetValue(StartDateProperty, value);
        }

        public List<SpecialDate> SpecialDates
        {
            get => (List<SpecialDate>)GetValue(SpecialDatesProperty);
            set => SetValue(SpecialDatesProperty, value);
        }

        public DateTime? SelectedDate
        {
            get => (DateTime?)GetValue(SelectedDateProperty);
            set => SetValue(SelectedDateProperty, value);
        }

        public DayOfWeek StartDay { get; set; } = DayOfWeek.Sunday;

        public bool DisableAllDates { get; set; }

        public Color DatesTextColor { get; set; } = Color.Default;

        public Color DatesBackgroundColor { get; set; } = Color.Default;

        public Color DisabledTextColor { get; set; } = Color.Default;

        public Color DisabledBackgroundColor { get; set; } = Color.Default;

        public Color SelectedBackgroundColor { get; set; } = Color.Default;

        /// <summary>
        /// This stub stores the border, weekday, arrow-colour, width and font properties below but
        /// never reads them. It draws no borders and no row of weekday names, unlike the library,
        /// whose calendar uses these properties to style those parts.
        /// </summary>
        public Color BorderColor { get; set; }

        public Color DisabledBorderColor { get; set; }

        public Color SelectedBorderColor { get; set; }

        public Color WeekdaysTextColor { get; set; }

        public Color TitleLeftArrowTextColor { get; set; }

        public Color TitleRightArrowTextColor { get; set; }

        public int BorderWidth { get; set; }

        public int DisabledBorderWidth { get; set; }

        public int SelectedBorderWidth { get; set; }

        public int OuterBorderWidth { get; set; }

        public FontAttributes WeekdaysFontAttributes { get; set; }

        public FontAttributes DatesFontAttributes { get; set; }

        public double WeekdaysFontSize { get; set; }

        public double DatesFontSize { get; set; }

        public double DisabledFontSize { get; set; }

        private void ShowMonth(DateTime date)
        {
            month = new DateTime(date.Year, date.Month, 1);
            Build();
        }

        /// <summary>
        /// Lays the days of the shown month out in weeks that begin on StartDay.
        /// </summary>
        private void Build()
        {
            title.Text = month.ToString("MMMM yyyy");
            days.Children.Clear();
            var offset = ((int)month.DayOfWeek - (int)StartDay + 7) % 7;
            for (var day = month; day.Month == month.Month; day = day.AddDays(1))
            {
                var special = SpecialDates?.FirstOrDefault(s => s.Date.Date == day);
                var enabled = special?.Selectable ?? !DisableAllDates;
                var button = new Button
                {
                    Text = day.Day.ToString(),
                    IsEnabled = enabled,
                    TextColor = enabled ? DatesTextColor : DisabledTextColor,
                    BackgroundColor = SelectedDate?.Date == day ? SelectedBackgroundColor
                        : !enabled ? DisabledBackgroundColor : special?.BackgroundColor ?? DatesBackgroundColor
                };
                var date = special?.Date ?? day;
                button.Clicked += (s, e) => SelectedDate = date;
                var cell = offset + day.Day - 1;
                days.Children.Add(button, cell % 7, cell / 7);
            }
        }
    }
}
