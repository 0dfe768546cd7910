// Stands in for the zxing 1.x C# port's com.google.zxing.common.ByteMatrix: a grey image, 0 for a dark cell, -1 (255) for a light one.
namespace com.google.zxing.common
{
    public sealed class ByteMatrix
    {
        readonly sbyte[][] bytes;

        internal ByteMatrix(global::ZXing.Common.BitMatrix bits)
        {
            bytes = new sbyte[bits.Height][];
            for (int y = 0; y < bits.Height; y++)
            {
                bytes[y] = new sbyte[bits.Width];
                for (int x = 0; x < bits.Width; x++)
                {
                    bytes[y][x] = bits[x, y] ? (sbyte)0 : (sbyte)-1;
                }
            }
        }

        public sbyte get_Renamed(int x, int y)
        {
            return bytes[y][x];
        }
    }
}
