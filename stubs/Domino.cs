// Plain stand-in for Domino, the COM library of the Lotus Notes client: a host program that these
// machines lack. A database is an XML file at the path it was created with, holding its access
// list and every saved document: its items as the caller set them (values as text), its MIME body,
// its folder and each embedded file's name and contents. Only the members that QuadeRio calls.
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace Domino
{
    public enum ACLLEVEL { ACLLEVEL_READER }

    public enum EOL_TYPE { EOL_NONE }

    public enum MIME_ENCODING { ENC_IDENTITY_8BIT }

    public enum EMBED_TYPE { EMBED_ATTACHMENT }

    public class NotesSession
    {
        /// <summary>
        /// Ignores the password and does nothing in this stub; in Notes, Initialize opens the
        /// session with the user's ID and fails on a wrong password.
        /// </summary>
        public void Initialize(string password)
        {
        }

        /// <summary>
        /// A fixed text in this stub, unlike Notes, which reports the release of the installed
        /// client.
        /// </summary>
        public string NotesVersion => "Release 9.0.1 (stand-in)";

        /// <summary>The database, or template, at that file; it need not exist.</summary>
        public NotesDatabase GetDatabase(string server, string file, bool createOnFail) => new NotesDatabase(file);

        public NotesStream CreateStream() => new NotesStream();
    }

    public class NotesSessionClass : NotesSession
    {
    }

    public class NotesDatabase
    {
        readonly string path;
        internal readonly XElement Root = new XElement("database");

        internal NotesDatabase(string path)
        {
            this.path = path;
        }

        /// <summary>
        /// Ignores the server, inherit and maximum-size arguments and copies no design from the
        /// template: it only records the template's path in the new file.
        /// </summary>
        public NotesDatabase CreateFromTemplate(string server, string file, bool inherit, int maxSize)
        {
            var database = new NotesDatabase(file);
            database.Root.SetAttributeValue("template", path);
            database.Write();
            return database;
        }

        public void GrantAccess(string name, ACLLEVEL level)
        {
            Root.Add(new XElement("acl", new XAttribute("name", name), new XAttribute("level", level)));
            Write();
        }

        public NotesDocument CreateDocument() => new NotesDocument(this);

        internal void Write()
        {
            using (FileStream stream = File.Create(path))
                Root.Save(stream);
        }
    }

    public class NotesDocument
    {
        readonly NotesDatabase database;
        internal readonly XElement Element = new XElement("document");

        internal NotesDocument(NotesDatabase database)
        {
            this.database = database;
        }

        public void ReplaceItemValue(string name, object value)
        {
            Element.Elements("item").Where(e => (string)e.Attribute("name") == name).Remove();
            Element.Add(new XElement("item", new XAttribute("name", name), Convert.ToString(value)));
        }

        public NotesMIMEEntity CreateMIMEEntity(string item) => new NotesMIMEEntity(this, item);

        public NotesRichTextItem CreateRichTextItem(string name) => new NotesRichTextItem(this, name);

        public void Save(bool force, bool makeResponse, bool markRead)
        {
            if (Element.Parent == null)
                database.Root.Add(Element);
            database.Write();
        }

        /// <summary>
        /// Only records the folder name on the document; Notes files the document in that folder
        /// and creates the folder when createOnFail is true.
        /// </summary>
        public void PutInFolder(string folder, bool createOnFail)
        {
            Element.SetAttributeValue("folder", folder);
            database.Write();
        }
    }

    public class NotesStream
    {
        internal readonly StringBuilder Text = new StringBuilder();

        public void WriteText(string text, EOL_TYPE eol) => Text.Append(text);
    }

    public class NotesItem
    {
        internal readonly NotesDocument Document;
        internal readonly string Name;

        internal NotesItem(NotesDocument document, string name)
        {
            Document = document;
            Name = name;
        }
    }

    public class NotesMIMEEntity : NotesItem
    {
        internal NotesMIMEEntity(NotesDocument document, string item) : base(document, item)
        {
        }

        public void SetContentFromText(NotesStream stream, string contentType, MIME_ENCODING encoding)
        {
            Document.Element.Add(new XElement("mime", new XAttribute("name", Name), new XAttribute("type", contentType), stream.Text.ToString()));
        }
    }

    public class NotesRichTextItem : NotesItem
    {
        internal NotesRichTextItem(NotesDocument document, string name) : base(document, name)
        {
        }

        public void EmbedObject(EMBED_TYPE type, string className, string source, string objectName)
        {
            string fileName = source.Substring(source.LastIndexOfAny(new[] { '/', '\\' }) + 1);
            Document.Element.Add(new XElement("attachment", new XAttribute("item", Name), new XAttribute("name", fileName),
                Convert.ToBase64String(File.ReadAllBytes(source))));
        }
    }
}
