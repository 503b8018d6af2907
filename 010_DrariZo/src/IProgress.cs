/*
 * Lets long work report percent complete and poll whether it was canceled.
 */
using System;

namespace DrariZo
{
    public interface IProgress
    {
        void SetProgress(Double dPercent);
        bool GetCanceled();
    }
}
