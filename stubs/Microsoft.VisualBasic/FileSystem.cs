// Stand-in for Microsoft.VisualBasic.FileIO (Debian's Mono has no runtime Microsoft.VisualBasic):
// only the members TELRAVIO calls, done with System.IO. There is no recycle bin and no dialog here.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;

namespace Microsoft.VisualBasic.FileIO
{
    public enum UIOption { OnlyErrorDialogs = 2, AllDialogs = 3 }

    public enum RecycleOption { DeletePermanently = 2, SendToRecycleBin = 3 }

    public enum UICancelOption { DoNothing = 2, ThrowException = 3 }

    public enum SearchOption { SearchTopLevelOnly = 2, SearchAllSubDirectories = 3 }

    public static class FileSystem
    {
        public static void CreateDirectory(string directory)
        {
            Directory.CreateDirectory(directory);
        }

        /// <summary>
        /// The UI, recycle and cancel options are ignored: the directory and its contents are
        /// always deleted permanently, unlike Microsoft.VisualBasic, which can show dialogs and
        /// send them to the recycle bin.
        /// </summary>
        public static void DeleteDirectory(string directory, UIOption showUI, RecycleOption recycle, UICancelOption onUserCancel)
        {
            Directory.Delete(directory, true);
        }

        public static ReadOnlyCollection<string> GetFiles(string directory, SearchOption searchType, params string[] wildcards)
        {
            System.IO.SearchOption option = SearchOption.SearchAllSubDirectories == searchType
                ? System.IO.SearchOption.AllDirectories : System.IO.SearchOption.TopDirectoryOnly;
            List<string> files = new List<string>();
            // With no wildcards the list comes back empty, unlike Microsoft.VisualBasic, which
            // then matches every file.
            foreach (string wildcard in wildcards)
            {
                foreach (string file in Directory.GetFiles(directory, wildcard, option))
                {
                    if (!files.Contains(file))
                    {
                        files.Add(file);
                    }
                }
            }
            return files.AsReadOnly();
        }

        /// <summary>An existing target is replaced, as if the user said yes.</summary>
        public static void MoveFile(string sourceFileName, string destinationFileName, UIOption showUI, UICancelOption onUserCancel)
        {
            if (File.Exists(destinationFileName) && Path.GetFullPath(sourceFileName) != Path.GetFullPath(destinationFileName))
            {
                File.Delete(destinationFileName);
            }
            File.Move(sourceFileName, destinationFileName);
        }

        /// <summary>An existing target is replaced, as if the user said yes.</summary>
        public static void CopyFile(string sourceFileName, string destinationFileName, UIOption showUI, UICancelOption onUserCancel)
        {
            File.Copy(sourceFileName, destinationFileName, true);
        }

        public static void RenameDirectory(string directory, string newName)
        {
            Directory.Move(directory, Path.Combine(Path.GetDirectoryName(directory), newName));
        }

        public static void RenameFile(string file, string newName)
        {
            File.Move(file, Path.Combine(Path.GetDirectoryName(file), newName));
        }
    }
}
