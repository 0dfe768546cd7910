// Stands in for the zxing 1.x C# port's com.google.zxing.qrcode.QRCodeWriter, handing the encoding on to ZXing.Net.
using System.Collections;
using System.Collections.Generic;
using com.google.zxing.common;

namespace com.google.zxing.qrcode
{
    public sealed class QRCodeWriter : Writer
    {
        public ByteMatrix encode(string contents, BarcodeFormat format, int width, int height)
        {
            return encode(contents, format, width, height, null);
        }

        public ByteMatrix encode(string contents, BarcodeFormat format, int width, int height, Hashtable hints)
        {
            var netHints = new Dictionary<global::ZXing.EncodeHintType, object>();
            if (hints != null)
            {
                foreach (DictionaryEntry hint in hints)
                {
                    object value = hint.Value is decoder.ErrorCorrectionLevel level ? level.Level : hint.Value;
                    netHints[((EncodeHintType)hint.Key).Hint] = value;
                }
            }
            var bits = new global::ZXing.QrCode.QRCodeWriter().encode(contents, format.Format, width, height, netHints);
            return new ByteMatrix(bits);
        }
    }
}
