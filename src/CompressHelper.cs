/*
 * Extracts a zip into a directory, overwriting same-named existing files.
 */
using System.IO.Compression;

namespace UpdateTool
{
    public static class CompressHelper
    {
        public static void UnZip(string zipFile, string targetDirectory)
        {
            ZipFile.ExtractToDirectory(zipFile, targetDirectory, true);
        }
    }
}
