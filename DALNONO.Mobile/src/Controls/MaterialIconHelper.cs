/*
 * Draws one glyph as a Label in the font found under the application's "Material" resource. Its
 * Size property is mirrored into FontSize, both by the property-changed callback and once in the
 * constructor.
 */
using Xamarin.Forms;

namespace DALNONO.Mobile.Controls
{
    /// <summary>
    /// One glyph of the Material icon font (the application's "Material" font resource), drawn
    /// Size units high, optionally with a shadow.
    /// </summary>
    public class MaterialIconHelper : Label
    {
        public static readonly BindableProperty SizeProperty = BindableProperty.Create(
        propertyName: "Size",
        returnType: typeof(double),
        declaringType: typeof(MaterialIconHelper),
        defaultValue: 24d,
        propertyChanged: (b, o, n) => ((MaterialIconHelper)b).FontSize = (double)n);

        public static readonly BindableProperty ShadowProperty = BindableProperty.Create(
        propertyName: "Shadow",
        returnType: typeof(bool),
        declaringType: typeof(MaterialIconHelper),
        defaultValue: true);

        public MaterialIconHelper()
        {
            // The default of 24 never raises the Size callback, so the font size is copied here
            // once.
            FontSize = Size;
            HorizontalTextAlignment = TextAlignment.Center;
            VerticalTextAlignment = TextAlignment.Center;
            // Without a running Application or a "Material" resource, the label keeps its default
            // font. A resource that is not a string gives a null FontFamily.
            if (Application.Current != null && Application.Current.Resources.TryGetValue("Material", out var font))
            {
                FontFamily = font as string;
            }
        }

        public double Size
        {
            get { return (double)GetValue(SizeProperty); }
            set { SetValue(SizeProperty, value); }
        }

        /// <summary>
        /// Only stored here; nothing in this class reads it.
        /// </summary>
        public bool Shadow
        {
            get { return (bool)GetValue(ShadowProperty); }
            set { SetValue(ShadowProperty, value); }
        }
    }
}
