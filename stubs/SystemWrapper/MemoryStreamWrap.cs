// Stand-in for SystemWrapper's MemoryStreamWrap (the library is not served): wraps the stream it is given.
using System.IO;

namespace SystemWrapper.IO
{
    public class MemoryStreamWrap : IStreamWrap
    {
        private readonly Stream _stream;

        public MemoryStreamWrap(Stream stream)
        {
            _stream = stream;
        }

        public int Read(byte[] buffer, int offset, int count)
        {
            return _stream.Read(buffer, offset, count);
        }
    }
}
