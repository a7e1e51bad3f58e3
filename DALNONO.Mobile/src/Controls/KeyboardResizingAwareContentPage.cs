/*
 * ContentPage adding only a public CancelsTouchesInView field, true by default, which cannot be
 * bound.
 */
using Xamarin.Forms;

namespace DALNONO.Mobile.Controls
{
    public class KeyboardResizingAwareContentPage : ContentPage
    {
        public bool CancelsTouchesInView = true;
        public KeyboardResizingAwareContentPage()
        {
        }
    }
}
