using Xamarin.Forms;

namespace DALNONO.Mobile.Effects
{
    /// <summary>
    /// Asks the platform to draw a shadow behind the element; the values are read by the platform
    /// effect.
    /// </summary>
    public class ShadowEffect : RoutingEffect
    {
        public ShadowEffect() : base("DALNONO.ShadowEffect")
        {
        }

        public float Radius { get; set; }

        public Color Color { get; set; }

        public float DistanceX { get; set; }

        public float DistanceY { get; set; }
    }
}
