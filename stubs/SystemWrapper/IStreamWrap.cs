// Stand-in for SystemWrapper's IStreamWrap (the library is not served): the members the SDK calls.
namespace SystemWrapper.IO
{
    public interface IStreamWrap
    {
        int Read(byte[] buffer, int offset, int count);
    }
}
