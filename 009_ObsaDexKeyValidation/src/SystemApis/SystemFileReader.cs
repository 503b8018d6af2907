/*
 * Reads a text file that sits next to the executing assembly and returns its contents, or an empty
 * string when the file cannot be read. The name is resolved against the assembly's directory when
 * that directory is known, and used as given otherwise. Each line is re-emitted with the platform
 * line ending.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace ObsaDex.KeyValidation.SystemApis
{
    public class SystemFileReader : IFileReader
    {
        public string GetStringIfExists(string fileName)
        {
            try
            {
                var returnValue = new StringBuilder();
                var directory = fileName;
                
                // CodeBase is a file URI; its local path gives the directory on any platform.
                var baseDirectory = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath);
                // An empty directory leaves the bare name, which File.ReadAllLines resolves
                // against the current directory.
                if (!string.IsNullOrEmpty(baseDirectory))
                {
                    directory = Path.Combine(baseDirectory, fileName);
                }

                var lines = File.ReadAllLines(directory);
                foreach (var line in lines)
                {
                    returnValue.AppendLine(line);
                }
                return returnValue.ToString();
            }
            catch (ArgumentException)
            {
                return string.Empty;
            }
            catch (PathTooLongException)
            {
                return string.Empty;
            }
            catch (DirectoryNotFoundException)
            {
                return string.Empty;
            }
            catch (IOException)
            {
                return string.Empty;
            }
            catch (UnauthorizedAccessException)
            {
                return string.Empty;
            }
            catch (NotSupportedException)
            {
                return string.Empty;
            }
            catch (System.Security.SecurityException)
            {
                return string.Empty;
            }
        }
    }
}
