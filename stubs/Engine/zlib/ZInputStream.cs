// Stand-in for the zlib.net library's ZInputStream: inflates a zlib stream, handing the work
// on to System.IO.Compression.ZLibStream.
using System.IO;
using System.IO.Compression;

namespace zlib
{
    public class ZInputStream
    {
        readonly ZLibStream inflater;

        public ZInputStream(Stream input)
        {
            inflater = new ZLibStream(input, CompressionMode.Decompress);
        }

        /// <summary>Reads up to len inflated bytes; 0 at the end of the stream.</summary>
        public int read(byte[] b, int off, int len)
        {
            return inflater.Read(b, off, len);
        }
    }
}
