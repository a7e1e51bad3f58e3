// Stands in for Plugin.Segmented's SegmentedControlOption: a button with the segment's text.
using Xamarin.Forms;

namespace Plugin.Segmented.Control
{
    /// <summary>
    /// One segment of a SegmentedControl.
    /// </summary>
    public class SegmentedControlOption : Button
    {
    }
}
