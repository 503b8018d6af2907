/*
 * Lets an upload report its percent done and ask whether to stop.
 */
using System;

namespace YouTubeV3
{
    public interface IProgress
    {
        void SetProgress(double dPercent);

        bool GetCanceled();
    }
}
