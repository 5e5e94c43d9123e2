// Stand-in for Chilkat's Gzip and Tar components (paid, not served here). Gzip unpacks a file with
// GZipStream. Tar's unlock is a licence check and stays in force: this stand-in holds no key and
// refuses every unlock code, and it writes no archive while locked.
using System.IO;
using System.IO.Compression;

namespace Chilkat
{
    public class Gzip
    {
        public bool UncompressFile(string source, string dest)
        {
            using (var input = new GZipStream(File.OpenRead(source), CompressionMode.Decompress))
            using (FileStream output = File.Create(dest))
                input.CopyTo(output);
            return true;
        }
    }

    public class Tar
    {
        bool unlocked;
        string root;

        public string WriteFormat { get; set; }

        /// <summary>Always false: the stand-in holds no key.</summary>
        public bool UnlockComponent(string unlockCode) => unlocked = false;

        public bool AddDirRoot(string dirPath)
        {
            root = dirPath;
            return Directory.Exists(dirPath);
        }

        /// <summary>Writes the added folder as a zip archive, only once unlocked.</summary>
        public bool WriteTarGz(string path)
        {
            if (!unlocked || WriteFormat != "zip")
                return false;
            ZipFile.CreateFromDirectory(root, path);
            return true;
        }
    }
}
