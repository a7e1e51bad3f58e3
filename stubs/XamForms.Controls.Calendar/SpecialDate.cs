// Stands in for XamForms.Controls.Calendar's SpecialDate.
using System;
using Xamarin.Forms;

namespace XamForms.Controls
{
    /// <summary>
    /// A date the calendar marks, and whether it can be selected.
    /// </summary>
    public class SpecialDate
    {
        public SpecialDate(DateTime date)
        {
            Date = date;
        }

        public DateTime Date { get; set; }

        public Color BackgroundColor { get; set; }

        public Color BorderColor { get; set; }

        public int BorderWidth { get; set; }

        public bool Selectable { get; set; }
    }
}
