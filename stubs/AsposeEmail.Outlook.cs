// Stand-in for Aspose.Email (Aspose.Email.Outlook): the Outlook view of a message that QuadeRio
// reads its subject, recipients, HTML body and attachments from. Only the members that it calls.
using System.Collections.Generic;
using System.Linq;
using Aspose.Email.Mail;

namespace Aspose.Email.Outlook
{
    public class MapiMessage
    {
        internal MailMessage Mail;

        public static MapiMessage FromMailMessage(MailMessage message)
        {
            return new MapiMessage
            {
                Mail = message,
                Attachments = message.Attachments.Select(a => new MapiAttachment { Attachment = a }).ToList(),
            };
        }

        public string MessageClass => "IPM.Note";
        public string Subject => Mail.Subject;
        public string BodyHtml => Mail.HtmlBody ?? string.Empty;
        public string DisplayTo => Mail.To.DisplayNames;
        public string DisplayCc => Mail.CC.DisplayNames;
        public string DisplayBcc => Mail.Bcc.DisplayNames;
        public List<MapiAttachment> Attachments { get; private set; }
    }

    public class MapiAttachment
    {
        internal Attachment Attachment;

        public string LongFileName => Attachment.Name;
        public string DisplayName => Attachment.Name;
        public string FileName => Attachment.Name;

        public void Save(string path) => Attachment.Save(path);
    }

    public class MailMessageInterpretorFactory
    {
        public static MailMessageInterpretorFactory Instance { get; } = new MailMessageInterpretorFactory();

        public MailMessageInterpretor GetIntepretor(string messageClass) => new MailMessageInterpretor();
    }

    /// <summary>Turns a mail's Outlook view back into the message.</summary>
    public class MailMessageInterpretor
    {
        public MailMessage Interpret(MapiMessage message) => message.Mail;
    }
}
