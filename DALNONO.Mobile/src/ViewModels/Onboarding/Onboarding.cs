/*
 * Holds one onboarding item's title, content, image address, optional button label and command,
 * and an animation flag, all as settable properties.
 */
using System.ComponentModel;
using System.Windows.Input;

namespace DALNONO.Mobile.ViewModels.Onboarding
{
    public class Onboarding : INotifyPropertyChanged
    {
        public string Title { get; set; } = null;
        public string Content { get; set; } = null;
        public string ImageUrl { get; set; } = null;
        public string ButtemText { get; set; } = null;
        public ICommand btnCommad { get; set; }
        public bool AnimationEnabled { get; set; } = false;

        /// <summary>
        /// Recomputed on every read, so it follows ButtemText changes; false for null or empty
        /// text.
        /// </summary>
        public bool HasButtem => !string.IsNullOrEmpty(ButtemText);

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
