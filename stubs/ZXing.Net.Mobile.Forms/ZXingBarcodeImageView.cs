// Stands in for ZXing.Net.Mobile.Forms' ZXingBarcodeImageView: an Image whose Source is the barcode
// of BarcodeValue, drawn by the ZXing.Net library into a bitmap.
using System.IO;
using Xamarin.Forms;
using ZXing.Common;

namespace ZXing.Net.Mobile.Forms
{
    /// <summary>
    /// Shows a value as a barcode image (QR code unless BarcodeFormat says otherwise).
    /// </summary>
    public class ZXingBarcodeImageView : Image
    {
        public static readonly BindableProperty BarcodeValueProperty = BindableProperty.Create(nameof(BarcodeValue), typeof(string), typeof(ZXingBarcodeImageView),
            propertyChanged: (b, o, n) => ((ZXingBarcodeImageView)b).Draw());

        public static readonly BindableProperty BarcodeOptionsProperty = BindableProperty.Create(nameof(BarcodeOptions), typeof(EncodingOptions), typeof(ZXingBarcodeImageView),
            propertyChanged: (b, o, n) => ((ZXingBarcodeImageView)b).Draw());

        public static readonly BindableProperty BarcodeFormatProperty = BindableProperty.Create(nameof(BarcodeFormat), typeof(BarcodeFormat), typeof(ZXingBarcodeImageView), BarcodeFormat.QR_CODE,
            propertyChanged: (b, o, n) => ((ZXingBarcodeImageView)b).Draw());

        public string BarcodeValue
        {
            get => (string)GetValue(BarcodeValueProperty);
            set => SetValue(BarcodeValueProperty, value);
        }

        public EncodingOptions BarcodeOptions
        {
            get => (EncodingOptions)GetValue(BarcodeOptionsProperty);
            set => SetValue(BarcodeOptionsProperty, value);
        }

        public BarcodeFormat BarcodeFormat
        {
            get => (BarcodeFormat)GetValue(BarcodeFormatProperty);
            set => SetValue(BarcodeFormatProperty, value);
        }

        /// <summary>
        /// This stub draws the image itself on every property change; in ZXing.Net.Mobile.Forms a
        /// platform renderer draws it.
        /// </summary>
        private void Draw()
        {
            if (string.IsNullOrEmpty(BarcodeValue))
            {
                Source = null;
                return;
            }

            var writer = new BarcodeWriterPixelData { Format = BarcodeFormat, Options = BarcodeOptions ?? new EncodingOptions() };
            var pixels = writer.Write(BarcodeValue);
            var bitmap = ToBmp(pixels.Width, pixels.Height, pixels.Pixels);
            Source = ImageSource.FromStream(() => new MemoryStream(bitmap));
        }

        /// <summary>
        /// Wraps top-down 32-bit BGRA pixels in a BMP file.
        /// </summary>
        private static byte[] ToBmp(int width, int height, byte[] bgra)
        {
            using (var stream = new MemoryStream())
            using (var writer = new BinaryWriter(stream))
            {
                writer.Write((ushort)0x4D42);
                writer.Write(54 + bgra.Length);
                writer.Write(0);
                writer.Write(54);
                writer.Write(40);
                writer.Write(width);
                writer.Write(-height);
                writer.Write((ushort)1);
                writer.Write((ushort)32);
                writer.Write(0);
                writer.Write(bgra.Length);
                writer.Write(2835);
                writer.Write(2835);
                writer.Write(0L);
                writer.Write(bgra);
                writer.Flush();
                return stream.ToArray();
            }
        }
    }
}
