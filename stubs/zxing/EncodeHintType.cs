// Stands in for the zxing 1.x C# port's com.google.zxing.EncodeHintType, naming ZXing.Net's hint.
namespace com.google.zxing
{
    public sealed class EncodeHintType
    {
        public static readonly EncodeHintType ERROR_CORRECTION = new EncodeHintType(global::ZXing.EncodeHintType.ERROR_CORRECTION);

        internal readonly global::ZXing.EncodeHintType Hint;

        EncodeHintType(global::ZXing.EncodeHintType hint)
        {
            Hint = hint;
        }
    }
}
