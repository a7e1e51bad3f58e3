using Xamarin.Forms;

namespace DALNONO.Mobile.Effects
{
    /// <summary>
    /// Letter spacing of a label, in ems; a platform effect registered as
    /// "DALNONO.LabelTextKerningEffect" applies it where one exists.
    /// </summary>
    public class LabelTextKerningEffect : RoutingEffect
    {
        public LabelTextKerningEffect() : base("DALNONO.LabelTextKerningEffect")
        {
        }

        public float Kerning { get; set; }
    }
}
