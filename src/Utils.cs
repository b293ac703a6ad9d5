/*
 * Helpers that find the running executable's folder and write text files.
 */
using System;
using System.IO;

namespace UpdateTool
{
    public static class Utils
    {
        public static string GetCurrentDirectory()
        {
            // Yields null when the process path is unavailable.
            return Path.GetDirectoryName(Environment.ProcessPath);
        }

        public static void WriteFile(string path, string content)
        {
            File.WriteAllText(path, content);
        }
    }
}
