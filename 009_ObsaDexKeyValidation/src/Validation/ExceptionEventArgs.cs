/*
 * Carries a background task's exception to error handlers. Retry starts true, and WebErrorParser
 * clears it for unrecognised failures.
 */
using System;

namespace ObsaDex.KeyValidation.Validation
{
    public class ExceptionEventArgs : EventArgs
    {
        public ExceptionEventArgs(Exception e)
        {
            Exception = e;
            Retry = true;
        }

        public Exception Exception { get; set; }
        public bool Retry { get; set; }
    }
}
