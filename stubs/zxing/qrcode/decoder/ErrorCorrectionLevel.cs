// Stands in for the zxing 1.x C# port's com.google.zxing.qrcode.decoder.ErrorCorrectionLevel, naming ZXing.Net's level.
namespace com.google.zxing.qrcode.decoder
{
    public sealed class ErrorCorrectionLevel
    {
        /// <summary>
        /// Only H is defined in this stub, while the zxing port also has L, M and Q.
        /// </summary>
        public static readonly ErrorCorrectionLevel H = new ErrorCorrectionLevel(global::ZXing.QrCode.Internal.ErrorCorrectionLevel.H);

        internal readonly global::ZXing.QrCode.Internal.ErrorCorrectionLevel Level;

        ErrorCorrectionLevel(global::ZXing.QrCode.Internal.ErrorCorrectionLevel level)
        {
            Level = level;
        }

        public override string ToString()
        {
            return Level.ToString();
        }
    }
}
