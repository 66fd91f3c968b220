/*
 * Derives a process name for an executable, resolving the path against the system directory. It
 * reads the file's version info and uses the InternalName, then the OriginalFilename, then the
 * file name itself, stripping any extension. A version-info name is skipped when it contains a
 * space or an invalid path character. A failure to read version info is written to the console,
 * and the method falls back to the file name.
 */
using System;
using System.Linq;
using System.IO;
using System.Diagnostics;

namespace SybeVan.ProcessTool
{
    public class GetProcessNameFromEXE
    {
        public static string GetProcessName(string exePath)
        {
            // Path.Combine returns exePath itself when it is rooted, so both "notepad.exe" and a
            // full path work.
            string path = Path.Combine(Environment.SystemDirectory, exePath);
            System.Diagnostics.FileVersionInfo versionInfo = null;

            try
            {
                versionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(path);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }

            // Each version name must pass containsInvalidPathChars; an empty or rejected name
            // falls through to the next source.
            if (versionInfo != null && !string.IsNullOrEmpty(versionInfo.InternalName) && !(containsInvalidPathChars(versionInfo.InternalName)))

            {
                string processName = versionInfo.InternalName;
                string ext = System.IO.Path.GetExtension(processName);

                if (ext.Length > 0) processName = removeExtension(processName);

                return processName;
            }

            if (versionInfo != null && !string.IsNullOrEmpty(versionInfo.OriginalFilename) && !(containsInvalidPathChars(versionInfo.OriginalFilename)))
            {
                string processName = versionInfo.OriginalFilename;
                string ext = System.IO.Path.GetExtension(processName);

                if (ext.Length > 0) processName = removeExtension(processName);

                return processName;
            }
            else
            {
                string processName = Path.GetFileName(exePath);
                processName = removeExtension(processName);
                return processName;
            }
        }

        private static bool containsInvalidPathChars(string pathToCheck)

        {
            char[] invalidPathChars = Path.GetInvalidPathChars();

            foreach (Char car in invalidPathChars)
            {
                if (pathToCheck.Contains(car))
                {
                    return true;
                }
            }

            // A space also counts as invalid, so a name such as "My App" is passed over.
            if (pathToCheck.Contains(' '))
            {
                return true;
            }

            return false;
        }

        private static string removeExtension(string FileName)
        {
            int extSize = System.IO.Path.GetExtension(FileName).Length;
            return FileName.Substring(0, FileName.Length - extSize);
        }
    }
}
