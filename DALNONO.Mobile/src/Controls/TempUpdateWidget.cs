using System;
using DALNONO.Mobile.Core.Social.Models;
using DALNONO.Mobile.Interfaces;
using DALNONO.Mobile.Views.Controls;
using Xamarin.Forms;

namespace DALNONO.Mobile.Controls
{
    /// <summary>
    /// A feed entry for one team update; its card is built when first shown.
    /// </summary>
    public class TempUpdateWidget : IWidget
    {
        private readonly UpdateReference reference;
        private View widgetControl;

        public TempUpdateWidget(UpdateReference reference)
        {
            this.reference = reference;
            Title = reference.Id;
            When = DateTimeOffset.FromUnixTimeSeconds(reference.Created).LocalDateTime;
        }

        public View WidgetControl => widgetControl ?? (widgetControl = new UpdateItem { UpdateId = reference.Id });

        public string Title { get; set; }
        public string Icon { get; set; } = "";
        public Color Color { get; set; } = Color.White;
        public DateTime When { get; set; }

        /// <summary>
        /// Two entries are the same when they point at the same update.
        /// </summary>
        public bool Equals(IWidget other)
        {
            return other is TempUpdateWidget widget && widget.reference.Id == reference.Id;
        }
    }
}
