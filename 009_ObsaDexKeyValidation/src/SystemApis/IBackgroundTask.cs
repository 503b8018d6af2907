/*
 * Contract for running work in the background: Done carries the result, Error reports failures,
 * and StillWorkingUpdate signals, at a set interval, that work is still pending.
 */
using System;
using ObsaDex.KeyValidation.Validation;

namespace ObsaDex.KeyValidation.SystemApis
{
    public interface IBackgroundTask<T>
                     where T : EventArgs
    {
        event EventHandler<T> Done;

        event EventHandler<EventArgs> StillWorkingUpdate;

        event EventHandler<ExceptionEventArgs> Error;

        void DoWorkWithStillWorkingUpdatesAndRetries(Func<T> methodToCall,
                                                     int stillWorkingUpdateFrequencyInMilliseconds);
    }
}
