/*
 * Label subclass with an empty constructor, so it behaves exactly like Label.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace DALNONO.Mobile.Controls
{
  public class RoundedLabel : Label
  {
    public RoundedLabel()
    {
    }
  }
}
