using System;

namespace CrtImplementationDetails
{
    /// <summary>
    /// Thrown when the clean-up after a failed start-up fails too: carries the second exception
    /// beside the first.
    /// </summary>
    [Serializable]
    public class ModuleLoadExceptionHandlerException : ModuleLoadException
    {
        public Exception NestedException { get; }

        public ModuleLoadExceptionHandlerException(string message, Exception innerException, Exception nestedException)
            : base(message, innerException)
        {
            NestedException = nestedException;
        }
    }
}
