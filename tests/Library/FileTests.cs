/*
 * Tests file helpers against a temporary folder that holds a root file and two files under
 * Plugins. The folder is made fresh for each test and deleted with all its contents on Dispose.
 * The tests cover combining file sources, reading a file's version, zipping a folder, and deleting
 * log files that share a base name and extension.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using Beldemex.Library;
using Beldemex.Library.DataAccess;
using Beldemex.Library.ScrewDriverFiles;
using Xunit;

namespace Beldemex.Tests.Library
{
    public class FileTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets a folder with its own GUID
        /// and never sees another test's files.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "beldemex-tests-" + Guid.NewGuid().ToString("N"));

        public FileTests()
        {
            Directory.CreateDirectory(Path.Combine(_folder, "Plugins"));
            File.WriteAllText(Path.Combine(_folder, "sdrdp64.dll"), "a");
            File.WriteAllText(Path.Combine(_folder, "Plugins", "one.dll"), "b");
            File.WriteAllText(Path.Combine(_folder, "Plugins", "two.dll"), "c");
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        [Fact]
        public async Task CompositeSourceListsTheNamedFilesThatExistThenEveryFileOfAFolder()
        {
            // The named-file source skips sdica64.dll, which is never created. The source over a
            // folder that does not exist contributes nothing instead of failing.
            var source = new CompositeScrewDriverFileSource(new IDataSource<System.Collections.Generic.IEnumerable<ScrewDriverFile>>[]
            {
                new TargetFilesScrewDriverFileSource(_folder, new[] { "sdrdp64.dll", "sdica64.dll" }),
                new AllFilesScrewDriverFileSources(Path.Combine(_folder, "Plugins")),
                new AllFilesScrewDriverFileSources(Path.Combine(_folder, "Missing")),
            });

            var files = (await source.Load()).ToList();

            // Names are sorted before comparing, so the order in which the sources yield files
            // does not matter here.
            Assert.Equal(new[] { "one.dll", "sdrdp64.dll", "two.dll" }, files.Select(f => f.Name).OrderBy(n => n));
            // The first file comes from the first source, and that named-file source reports the
            // full path of each file.
            Assert.Equal(Path.Combine(_folder, "sdrdp64.dll"), files[0].Path);
        }

        [Fact]
        public void FileVersionIsTheAssemblysAndEmptyForAMissingFile()
        {
            string assembly = typeof(FileUtility).Assembly.Location;

            Assert.Equal("1.0.0.0", FileUtility.GetFileVersion(assembly));
            // A missing file gives an empty string rather than an exception.
            Assert.Equal(string.Empty, FileUtility.GetFileVersion(Path.Combine(_folder, "missing.dll")));
        }

        [Fact]
        public async Task ZipPacksEveryFileOfTheFolder()
        {
            string zip = Path.Combine(_folder, "Logs.zip");

            await FileUtility.ZipFilesAsync(Path.Combine(_folder, "Plugins"), zip);

            using (ZipArchive archive = ZipFile.OpenRead(zip))
            {
                // The entry names are bare file names, so the files are stored relative to the
                // zipped folder.
                Assert.Equal(new[] { "one.dll", "two.dll" }, archive.Entries.Select(e => e.FullName).OrderBy(n => n));
            }
        }

        [Fact]
        public void RemoveLikeFilesDeletesOnlyTheFilesOfThatName()
        {
            string logs = Path.Combine(_folder, "Logs");
            Directory.CreateDirectory(logs);
            foreach (string name in new[] { "client.log", "client.1.log", "client.txt", "server.log" })
            {
                File.WriteAllText(Path.Combine(logs, name), "x");
            }

            // With base name client and extension .log, client.log and client.1.log are deleted,
            // while client.txt and server.log stay.
            Assert.True(FileUtility.RemoveLikeFiles(logs, "client", ".log"));

            Assert.Equal(new[] { "client.txt", "server.log" }, Directory.GetFiles(logs).Select(Path.GetFileName).OrderBy(n => n));
        }
    }
}
