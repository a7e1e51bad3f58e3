// Stands in for Android.Graphics and Android.Graphics.Drawables of Mono.Android: colours, paints and bitmaps
// that keep the text drawn on them instead of pixels.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Android.Graphics
{
    /// <summary>
    /// An ARGB colour.
    /// </summary>
    public struct Color
    {
        public Color(int argb)
        {
            A = (byte)(argb >> 24);
            R = (byte)(argb >> 16);
            G = (byte)(argb >> 8);
            B = (byte)argb;
        }

        public Color(byte r, byte g, byte b, byte a)
        {
            A = a;
            R = r;
            G = g;
            B = b;
        }

        public byte A { get; }

        public byte R { get; }

        public byte G { get; }

        public byte B { get; }

        public static Color Transparent => new Color(0);

        public static Color Black => new Color(unchecked((int)0xFF000000));

        /// <summary>
        /// Parses #RRGGBB or #AARRGGBB.
        /// </summary>
        public static Color ParseColor(string colorString)
        {
            // Android's ParseColor also accepts colour names such as red, which here fail in
            // uint.Parse instead.
            var hex = colorString.TrimStart('#');
            var value = uint.Parse(hex, NumberStyles.HexNumber);
            return new Color((int)(hex.Length == 6 ? value | 0xFF000000 : value));
        }

        public int ToArgb() => (A << 24) | (R << 16) | (G << 8) | B;

        public static implicit operator int(Color color) => color.ToArgb();

        public override string ToString() => "#" + ToArgb().ToString("X8");
    }

    [Flags]
    public enum PaintFlags
    {
        AntiAlias = 1,
    }

    /// <summary>
    /// Text style; sizes are estimated from the text size.
    /// </summary>
    public class Paint : Java.Lang.Object
    {
        public Paint()
        {
        }

        /// <summary>
        /// The flags are dropped, unlike Android's Paint(int), which sets them, so AntiAlias is not
        /// recorded.
        /// </summary>
        public Paint(PaintFlags flags)
        {
        }

        public enum Align
        {
            Left,
            Center,
            Right,
        }

        public float TextSize { get; set; } = 12;

        public Color Color { get; set; }

        public Align TextAlign { get; set; }

        public bool Dither { get; set; }

        public Typeface Typeface { get; private set; }

        public Shader Shader { get; private set; }

        public Typeface SetTypeface(Typeface typeface) => Typeface = typeface;

        public Shader SetShader(Shader shader) => Shader = shader;

        /// <summary>
        /// Ascent, Descent and MeasureText scale TextSize by fixed ratios and ignore the typeface,
        /// whereas Android uses the font's metrics; TextSize 20 gives 11 per character.
        /// </summary>
        public float Ascent() => -0.93f * TextSize;

        public float Descent() => 0.24f * TextSize;

        public float MeasureText(string text) => (text ?? "").Length * 0.55f * TextSize;
    }

    public class Typeface : Java.Lang.Object
    {
        public string Name { get; private set; }

        public static Typeface Default { get; } = new Typeface { Name = "default" };

        public static Typeface CreateFromAsset(Content.Res.AssetManager mgr, string path) => new Typeface { Name = path };
    }

    /// <summary>
    /// A bitmap of a size; what is drawn on it is kept as text.
    /// </summary>
    public class Bitmap : Java.Lang.Object
    {
        public enum Config
        {
            Argb8888,
        }

        public int Width { get; private set; }

        public int Height { get; private set; }

        public List<string> Texts { get; } = new List<string>();

        public static Bitmap CreateBitmap(int width, int height, Config config) => new Bitmap { Width = width, Height = height };
    }

    public class Canvas : Java.Lang.Object
    {
        readonly Bitmap bitmap;

        public Canvas(Bitmap bitmap)
        {
            this.bitmap = bitmap;
        }

        /// <summary>
        /// Only the text is kept; position and paint are ignored, while Android draws pixels.
        /// </summary>
        public void DrawText(string text, float x, float y, Paint paint) => bitmap?.Texts.Add(text);

        /// <summary>
        /// The paints drawn over the whole canvas, oldest first.
        /// </summary>
        public List<Paint> Painted { get; } = new List<Paint>();

        public void DrawPaint(Paint paint) => Painted.Add(paint);
    }

    public class Shader : Java.Lang.Object
    {
        public enum TileMode
        {
            Clamp,
            Mirror,
            Repeat,
        }
    }

    public class LinearGradient : Shader
    {
        public LinearGradient(float x0, float y0, float x1, float y1, Color color0, Color color1, TileMode tile)
        {
            Colors = new[] { color0, color1 };
        }

        public Color[] Colors { get; }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
        public string Name { get; set; }
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color)
        {
            Color = color;
        }

        public Color Color { get; }
    }
}
