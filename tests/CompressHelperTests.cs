/*
 * Checks that UnZip overwrites an existing file and creates nested folders from the archive, using
 * a temporary directory.
 */
using System.IO;
using System.IO.Compression;
using Xunit;

namespace UpdateTool.Tests
{
    public class CompressHelperTests
    {
        [Fact]
        public void UnZip_ReplacesInstalledFilesAndCreatesSubFolders()
        {
            var root = Directory.CreateTempSubdirectory().FullName;
            var zip = Path.Combine(root, "package.zip");
            // Disposing the archive at the end of this block finishes writing the zip before UnZip
            // reads it.
            using (var archive = ZipFile.Open(zip, ZipArchiveMode.Create))
            {
                using (var writer = new StreamWriter(archive.CreateEntry("app.txt").Open())) writer.Write("new");
                // The slash in the entry name makes extraction create a data subfolder.
                using (var writer = new StreamWriter(archive.CreateEntry("data/config.txt").Open())) writer.Write("config");
            }
            var app = Directory.CreateDirectory(Path.Combine(root, "app")).FullName;
            // The old content shows that extraction replaces existing files.
            File.WriteAllText(Path.Combine(app, "app.txt"), "old");

            CompressHelper.UnZip(zip, app);

            Assert.Equal("new", File.ReadAllText(Path.Combine(app, "app.txt")));
            Assert.Equal("config", File.ReadAllText(Path.Combine(app, "data", "config.txt")));
            Directory.Delete(root, true);
        }
    }
}
