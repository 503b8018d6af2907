/*
 * File operations behind an interface: check and create directories, append text, read file
 * length, and check for and delete files.
 */
namespace ObsaDex.MobileConnect
{
    public interface IFileSystem
    {
        bool DirectoryExists(string directory);
        void CreateDirectory(string directory);
        void AppendAllText(string fullPath, string text);
        long GetFileLength(string fullPath);
        void DeleteFile(string fullPath);
        bool FileExists(string fullPath);
    }
}
