using System;

namespace CrtImplementationDetails
{
    /// <summary>
    /// Thrown when a stage of the module's start-up fails; the message names the stage.
    /// </summary>
    [Serializable]
    public class ModuleLoadException : Exception
    {
        public ModuleLoadException(string message) : base(message)
        {
        }

        public ModuleLoadException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
