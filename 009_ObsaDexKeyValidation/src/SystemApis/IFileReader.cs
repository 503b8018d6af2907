/*
 * Contract for reading a named file's contents as a string.
 */
namespace ObsaDex.KeyValidation.SystemApis
{
    public interface IFileReader
    {
        string GetStringIfExists(string fileName);
    }
}
