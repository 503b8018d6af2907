// Stand-in for SystemWrapper's MemoryStreamWrap (the library is not served): wraps a MemoryStream.
using System.IO;

namespace SystemWrapper.IO
{
    public class MemoryStreamWrap : IStreamWrap
    {
        private readonly MemoryStream _stream;

        public MemoryStreamWrap(MemoryStream stream)
        {
            _stream = stream;
        }

        public int Read(byte[] buffer, int offset, int count)
        {
            return _stream.Read(buffer, offset, count);
        }
    }
}
