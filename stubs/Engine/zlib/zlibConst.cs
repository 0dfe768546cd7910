// Stand-in for the zlib.net library's constants.
namespace zlib
{
    public class zlibConst
    {
        public const int Z_DEFAULT_COMPRESSION = -1;
    }
}
