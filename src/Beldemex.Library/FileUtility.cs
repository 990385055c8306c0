using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Beldemex.Library
{
    public static class FileUtility
    {
        public static string GetFileName(string path)
        {
            return Path.GetFileName(path);
        }

        /// <summary>
        /// The file version of the file, or an empty string when the file does not exist or has
        /// no version resource.
        /// </summary>
        public static string GetFileVersion(string path)
        {
            if (!File.Exists(path))
            {
                return string.Empty;
            }
            return FileVersionInfo.GetVersionInfo(path).FileVersion ?? string.Empty;
        }

        /// <summary>
        /// Packs every file under the folder into a new zip file.
        /// </summary>
        public static Task ZipFilesAsync(string folder, string zipPath)
        {
            return Task.Run(() => ZipFile.CreateFromDirectory(folder, zipPath));
        }

        /// <summary>
        /// Deletes the files in the folder whose names start with the name and end with the
        /// extension, such as the rolled-over copies of a log file. Returns false when any of them
        /// could not be deleted.
        /// </summary>
        public static bool RemoveLikeFiles(string folder, string name, string extension)
        {
            bool success = true;
            if (Directory.Exists(folder))
            {
                foreach (string file in Directory.GetFiles(folder, name + "*" + extension))
                {
                    try
                    {
                        File.Delete(file);
                    }
                    catch (IOException)
                    {
                        success = false;
                    }
                    catch (System.UnauthorizedAccessException)
                    {
                        success = false;
                    }
                }
            }
            return success;
        }

        /// <summary>
        /// Lets the user choose a file; returns the current file when the dialog is cancelled.
        /// </summary>
        public static string BrowseFiles(string current, string title)
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Title = title, FileName = current, CheckFileExists = false })
            {
                return dialog.ShowDialog() == DialogResult.OK ? dialog.FileName : current;
            }
        }

        /// <summary>
        /// Lets the user choose a folder; returns the current folder when the dialog is cancelled.
        /// </summary>
        public static string BrowseFolders(string current, string title)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog { Description = title, SelectedPath = current })
            {
                return dialog.ShowDialog() == DialogResult.OK ? dialog.SelectedPath : current;
            }
        }
    }
}
