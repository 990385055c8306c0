namespace Beldemex.Library.ScrewDriverFiles
{
    /// <summary>
    /// One installed file as the About page lists it.
    /// </summary>
    public class ScrewDriverFile
    {
        public string Name { get; set; }
        public string Path { get; set; }
        public string Version { get; set; }

        public static ScrewDriverFile FromPath(string path)
        {
            return new ScrewDriverFile { Name = FileUtility.GetFileName(path), Path = path, Version = FileUtility.GetFileVersion(path) };
        }
    }
}
