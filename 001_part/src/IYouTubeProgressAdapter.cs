/// <summary>
/// Hands the YouTube client's progress to the native progress callback. Holds a raw native
/// pointer and never frees it.
/// </summary>
public class IYouTubeProgressAdapter : YouTubeV3.IProgress
{
    protected unsafe IYouTubeProgress* m_pProgress;

    //Constructor.
    public unsafe IYouTubeProgressAdapter(IYouTubeProgress* pProgress)
    {
        m_pProgress = pProgress;
    }

    // Each call goes to the native callback's virtual functions, in the interface's order.
    public unsafe void SetProgress(double dPercent)
    {
        ((delegate* unmanaged[Thiscall]<IYouTubeProgress*, double, void>)m_pProgress->vtable[0])(m_pProgress, dPercent);
    }

    public unsafe bool GetCanceled()
    {
        return ((delegate* unmanaged[Thiscall]<IYouTubeProgress*, byte>)m_pProgress->vtable[1])(m_pProgress) != 0;
    }
}
