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
        public string WriteFormat { get; set; }

        /// <summary>Always false: the stand-in holds no key.</summary>
        public bool UnlockComponent(string unlockCode) => false;

        public bool AddDirRoot(string dirPath) => Directory.Exists(dirPath);

        /// <summary>Always false: the stand-in is never unlocked, and writes no archive.</summary>
        public bool WriteTarGz(string path) => false;
    }
}
