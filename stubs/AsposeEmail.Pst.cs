// Plain stand-in for Aspose.Email's PersonalStorage (Aspose.Email.Outlook.Pst): no package served
// here writes an Outlook .pst file. This one writes a zip archive at the path it is given: its entry
// paths are the folder tree, each message is a .msg entry (written by MsgKit), and the store's
// display name is the entry "DisplayName.txt", so that what a run put where can be listed and read.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using Aspose.Email.Mail;

namespace Aspose.Email.Outlook.Pst
{
    public enum FileFormatVersion { Unicode }

    public enum StandardIpmFolder { Appointments }

    public class PersonalStorage : IDisposable
    {
        readonly ZipArchive archive;
        readonly Dictionary<StandardIpmFolder, FolderInfo> predefined = new Dictionary<StandardIpmFolder, FolderInfo>();
        string displayName = string.Empty;
        bool disposed;

        PersonalStorage(string path)
        {
            archive = new ZipArchive(File.Create(path), ZipArchiveMode.Create);
            RootFolder = new FolderInfo(this, string.Empty);
        }

        public static PersonalStorage Create(string path, FileFormatVersion version) => new PersonalStorage(path);

        public PersonalStorage Store => this;

        public FolderInfo RootFolder { get; }

        public void ChangeDisplayName(string name) => displayName = name;

        /// <summary>Fails when the store already holds the predefined folder of that kind.</summary>
        public FolderInfo CreatePredefinedFolder(string name, StandardIpmFolder kind)
        {
            if (predefined.ContainsKey(kind))
                throw new InvalidOperationException("The store already holds a folder of kind " + kind + ".");
            return predefined[kind] = RootFolder.AddSubFolder(name);
        }

        public FolderInfo GetPredefinedFolder(StandardIpmFolder kind) => predefined[kind];

        internal void AddEntry(string name, Action<Stream> write)
        {
            using (Stream stream = archive.CreateEntry(name).Open())
                write(stream);
        }

        public void Dispose()
        {
            if (disposed)
                return;
            disposed = true;
            AddEntry("DisplayName.txt", s => new MemoryStream(Encoding.UTF8.GetBytes(displayName)).CopyTo(s));
            archive.Dispose();
        }
    }

    public class FolderInfo
    {
        readonly PersonalStorage store;
        readonly string path;
        readonly Dictionary<string, FolderInfo> subFolders = new Dictionary<string, FolderInfo>();
        int messageCount;

        internal FolderInfo(PersonalStorage store, string path)
        {
            this.store = store;
            this.path = path;
        }

        public FolderInfo GetSubFolder(string name) => subFolders.TryGetValue(name, out FolderInfo folder) ? folder : null;

        public FolderInfo AddSubFolder(string name)
        {
            var folder = new FolderInfo(store, path + name + "/");
            store.AddEntry(folder.path, s => { });
            return subFolders[name] = folder;
        }

        public void AddMessage(Outlook.MapiMessage message)
        {
            string temp = Path.GetTempFileName();
            message.Mail.Save(temp, SaveOptions.DefaultMsgUnicode);
            store.AddEntry(path + (++messageCount) + ".msg", s => { using (FileStream msg = File.OpenRead(temp)) msg.CopyTo(s); });
            File.Delete(temp);
        }
    }
}
