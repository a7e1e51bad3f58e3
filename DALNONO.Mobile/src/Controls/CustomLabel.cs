/*
 * Label subclass adding LineFactor (default 0.5), a plain field rather than a bindable property,
 * so it can be set but not bound.
 */
using Xamarin.Forms;

namespace DALNONO.Mobile.Controls
{
    public class CustomLabel : Label
    {
        private float _lineFactor = 0.5f;

        public CustomLabel()
        {
        }

        public float LineFactor
        {
            get => _lineFactor;

            set
            {
                if (this._lineFactor == value)
                {
                    return;
                }

                this._lineFactor = value;
                OnPropertyChanged();
            }
        }
    }
}
