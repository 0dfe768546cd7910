// Stands in for the zxing 1.x C# port's com.google.zxing.BarcodeFormat, naming ZXing.Net's format.
namespace com.google.zxing
{
    public sealed class BarcodeFormat
    {
        public static readonly BarcodeFormat QR_CODE = new BarcodeFormat(global::ZXing.BarcodeFormat.QR_CODE);

        internal readonly global::ZXing.BarcodeFormat Format;

        BarcodeFormat(global::ZXing.BarcodeFormat format)
        {
            Format = format;
        }

        public override string ToString()
        {
            return Format.ToString();
        }
    }
}
