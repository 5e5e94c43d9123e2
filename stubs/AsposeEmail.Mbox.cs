// Stand-in for Aspose.Email's mboxrd writer (Aspose.Email.Formats.Mbox): appends each message to
// one mbox file as a "From " line and its MIME text (built by MimeKit), with "From " lines quoted.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Aspose.Email.Mail;

namespace Aspose.Email.Formats.Mbox
{
    public class MboxrdStorageWriter : IDisposable
    {
        static readonly Regex FromLine = new Regex("^>*From ");
        readonly StreamWriter writer;

        public MboxrdStorageWriter(string path, bool append)
        {
            writer = new StreamWriter(new FileStream(path, append ? FileMode.Append : FileMode.Create), new UTF8Encoding(false)) { NewLine = "\n" };
        }

        public void WriteMessage(MailMessage message)
        {
            var text = new MemoryStream();
            message.ToMime(false).WriteTo(text);
            string sender = message.From.Mailboxes.Select(m => m.Address).FirstOrDefault() ?? "MAILER-DAEMON";
            writer.WriteLine("From " + sender + " " + message.Date.ToString("ddd MMM d HH:mm:ss yyyy", CultureInfo.InvariantCulture));
            foreach (string line in Encoding.UTF8.GetString(text.ToArray()).Replace("\r\n", "\n").TrimEnd('\n').Split('\n'))
                writer.WriteLine(FromLine.IsMatch(line) ? ">" + line : line);
            writer.WriteLine();
        }

        public void Dispose() => writer.Dispose();
    }
}
