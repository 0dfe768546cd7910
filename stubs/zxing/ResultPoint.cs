// Stands in for the zxing 1.x C# port's com.google.zxing.ResultPoint: a point found in a barcode image.
namespace com.google.zxing
{
    public class ResultPoint
    {
        public ResultPoint(float x, float y)
        {
        }
    }
}
