/*
 * Grid subclass that adds no members, so here it behaves exactly like Grid.
 */
using Xamarin.Forms;

namespace DALNONO.Mobile.Controls
{
    public class KeyboardView : Grid
    {
        public KeyboardView()
        {
        }
    }
}
