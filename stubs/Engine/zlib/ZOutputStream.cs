// Stand-in for the zlib.net library's ZOutputStream: deflates into a zlib stream, handing the work
// on to System.IO.Compression.ZLibStream.
using System.IO;
using System.IO.Compression;

namespace zlib
{
    public class ZOutputStream
    {
        readonly ZLibStream deflater;

        public ZOutputStream(Stream output, int level)
        {
            deflater = new ZLibStream(output, level == 0 ? CompressionLevel.NoCompression : CompressionLevel.Optimal, true);
        }

        public void Write(byte[] b1, int off, int len)
        {
            deflater.Write(b1, off, len);
        }

        /// <summary>Writes the rest of the compressed stream and its checksum.</summary>
        public void finish()
        {
            deflater.Flush();
            deflater.Dispose();
        }

        public void Close()
        {
            deflater.Dispose();
        }
    }
}
