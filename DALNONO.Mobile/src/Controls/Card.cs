/*
 * Frame subclass that adds no members, so here it behaves exactly like Frame.
 */
using Xamarin.Forms;

namespace DALNONO.Mobile.Controls
{
    public class Card : Frame
    {
        public Card()
        {
        }
    }
}
