/*
 * StackLayout that records a start and an end color in plain fields, so they can be set but not
 * bound. This class draws nothing with them, and only a changed value raises PropertyChanged.
 */
using Xamarin.Forms;

namespace DALNONO.Mobile.Controls
{
    public class GradientColorStack : StackLayout
    {
        private Color _startColor;
        private Color _endColor;

        public Color StartColor
        {
            get => _startColor;
            set
            {
                if (this._startColor == value)
                {
                    return;
                }

                this._startColor = value;
                OnPropertyChanged();
            }
        }

        public Color EndColor
        {
            get => this._endColor;

            set
            {
                if (this._endColor == value)
                {
                    return;
                }

                this._endColor = value;
                OnPropertyChanged();
            }
        }
    }
}
