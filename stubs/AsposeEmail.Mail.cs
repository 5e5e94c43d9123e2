// Stand-in for Aspose.Email (Aspose.Email.Mail, Aspose.Email.Mime): a paid library that is not to
// be had here. Only the members that QuadeRio calls; the MIME work is MimeKit's, .msg files are
// written by MsgKit and read by MsgReader.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using MimeKit;
using MimeKit.Text;
using MsgKit;
using OutlookMessage = MsgReader.Outlook.Storage.Message;

namespace Aspose.Email.Mime
{
    public class ContentType
    {
        public string Name { get; internal set; }
        /// <summary>
        /// The media type is an internal field in this stub, read only by ToMimePart; the library's
        /// ContentType exposes MediaType and Name as public properties that callers can set.
        /// </summary>
        internal string MediaType;
    }
}

namespace Aspose.Email.Mail
{
    using Aspose.Email.Mime;

    /// <summary>
    /// An enum of four values in this stub; in the library SaveOptions is a class whose static
    /// properties, such as DefaultEml, give option objects, and it offers more formats than these
    /// four.
    /// </summary>
    public enum SaveOptions { DefaultEml, DefaultMhtml, DefaultHtml, DefaultMsgUnicode }

    /// <summary>To, CC, Bcc or From of a message.</summary>
    public class MailAddressCollection
    {
        internal readonly InternetAddressList List;

        internal MailAddressCollection(InternetAddressList list) { List = list; }

        public int Count => List.Count;

        internal IEnumerable<MailboxAddress> Mailboxes => List.Mailboxes;

        internal string DisplayNames => string.Join("; ", Mailboxes.Select(m => string.IsNullOrEmpty(m.Name) ? m.Address : m.Name));

        public override string ToString() => List.ToString();
    }

    public class AttachmentBase
    {
        internal byte[] Data;
        internal string ContentId;

        public ContentType ContentType { get; internal set; }

        public void Save(string path) => File.WriteAllBytes(path, Data);
    }

    public class Attachment : AttachmentBase
    {
        public string Name { get; internal set; }
    }

    /// <summary>An image or other part that the HTML body refers to.</summary>
    public class LinkedResource : AttachmentBase
    {
    }

    public class MailMessage
    {
        /// <summary>
        /// Subject and Date can be set only inside this stub, when a file is loaded; the library's
        /// MailMessage lets callers set both.
        /// </summary>
        public string Subject { get; internal set; }
        public MailAddressCollection From { get; } = new MailAddressCollection(new InternetAddressList());
        public MailAddressCollection To { get; } = new MailAddressCollection(new InternetAddressList());
        public MailAddressCollection CC { get; } = new MailAddressCollection(new InternetAddressList());
        public MailAddressCollection Bcc { get; } = new MailAddressCollection(new InternetAddressList());
        public DateTime Date { get; internal set; }
        public string HtmlBody { get; set; }
        internal string TextBody;
        public List<LinkedResource> LinkedResources { get; } = new List<LinkedResource>();
        public List<Attachment> Attachments { get; } = new List<Attachment>();

        static readonly byte[] CompoundFileSignature = { 0xD0, 0xCF, 0x11, 0xE0, 0xA1, 0xB1, 0x1A, 0xE1 };

        /// <summary>Reads a MIME file or an Outlook .msg, told apart by the compound-file signature.</summary>
        public static MailMessage Load(string path)
        {
            using (FileStream stream = File.OpenRead(path))
            {
                byte[] head = new byte[8];
                int read = stream.Read(head, 0, head.Length);
                stream.Position = 0;
                if (read == head.Length && head.SequenceEqual(CompoundFileSignature))
                    return FromOutlook(stream);
                return FromMime(MimeMessage.Load(stream));
            }
        }

        static MailMessage FromMime(MimeMessage mime)
        {
            var message = new MailMessage { Subject = mime.Subject, Date = mime.Date.DateTime, HtmlBody = mime.HtmlBody, TextBody = mime.TextBody };
            message.From.List.AddRange(mime.From);
            message.To.List.AddRange(mime.To);
            message.CC.List.AddRange(mime.Cc);
            message.Bcc.List.AddRange(mime.Bcc);
            foreach (MimePart part in mime.BodyParts.OfType<MimePart>())
            {
                if (!part.IsAttachment && part is TextPart text && (text.IsHtml || text.IsPlain))
                    continue;
                var data = new MemoryStream();
                part.Content?.DecodeTo(data);
                var type = new ContentType { Name = part.ContentType.Name ?? part.FileName, MediaType = part.ContentType.MimeType };
                if (part.IsAttachment)
                    message.Attachments.Add(new Attachment { Name = part.FileName, Data = data.ToArray(), ContentType = type, ContentId = part.ContentId });
                else
                    message.LinkedResources.Add(new LinkedResource { Data = data.ToArray(), ContentType = type, ContentId = part.ContentId });
            }
            return message;
        }

        static MailMessage FromOutlook(Stream stream)
        {
            using (var msg = new OutlookMessage(stream, FileAccess.Read, true))
            {
                var message = new MailMessage { Subject = msg.Subject, Date = msg.SentOn?.DateTime ?? DateTime.MinValue, HtmlBody = msg.BodyHtml, TextBody = msg.BodyText };
                if (msg.Sender != null && !string.IsNullOrEmpty(msg.Sender.Email))
                    message.From.List.Add(new MailboxAddress(msg.Sender.DisplayName, msg.Sender.Email));
                foreach (OutlookMessage.Recipient recipient in msg.Recipients)
                {
                    var list = recipient.Type == MsgReader.Outlook.RecipientType.Cc ? message.CC
                        : recipient.Type == MsgReader.Outlook.RecipientType.Bcc ? message.Bcc : message.To;
                    list.List.Add(new MailboxAddress(recipient.DisplayName, recipient.Email ?? ""));
                }
                foreach (OutlookMessage.Attachment part in msg.Attachments.OfType<OutlookMessage.Attachment>())
                {
                    var type = new ContentType { Name = part.FileName, MediaType = part.MimeType };
                    if (part.IsInline && !string.IsNullOrEmpty(part.ContentId))
                        message.LinkedResources.Add(new LinkedResource { Data = part.Data, ContentType = type, ContentId = part.ContentId });
                    else
                        message.Attachments.Add(new Attachment { Name = part.FileName, Data = part.Data, ContentType = type, ContentId = part.ContentId });
                }
                return message;
            }
        }

        /// <summary>The HTML body, or the text body as HTML when there is none.</summary>
        internal string HtmlPage => HtmlBody ?? new TextToHtml { OutputHtmlFragment = true }.Convert(TextBody ?? string.Empty);

        public void Save(string path, SaveOptions options)
        {
            if (options == SaveOptions.DefaultHtml)
                File.WriteAllText(path, HtmlPage, Encoding.UTF8);
            else if (options == SaveOptions.DefaultMsgUnicode)
                SaveMsg(path);
            else
                using (FileStream stream = File.Create(path))
                    ToMime(options == SaveOptions.DefaultMhtml).WriteTo(stream);
        }

        internal MimeMessage ToMime(bool mhtml)
        {
            var mime = new MimeMessage { Subject = Subject ?? string.Empty, Date = Date };
            mime.From.AddRange(From.List);
            mime.To.AddRange(To.List);
            mime.Cc.AddRange(CC.List);
            mime.Bcc.AddRange(Bcc.List);
            if (mhtml)
            {
                var page = new MultipartRelated { Root = new TextPart(TextFormat.Html) { Text = HtmlPage } };
                foreach (LinkedResource resource in LinkedResources)
                    page.Add(ToMimePart(resource, null));
                mime.Body = page;
                return mime;
            }
            var builder = new BodyBuilder { TextBody = TextBody, HtmlBody = HtmlBody };
            foreach (LinkedResource resource in LinkedResources)
                builder.LinkedResources.Add(ToMimePart(resource, null));
            foreach (Attachment attachment in Attachments)
                builder.Attachments.Add(ToMimePart(attachment, attachment.Name));
            mime.Body = builder.ToMessageBody();
            return mime;
        }

        static MimePart ToMimePart(AttachmentBase part, string fileName)
        {
            MimeKit.ContentType type;
            if (!MimeKit.ContentType.TryParse(part.ContentType?.MediaType ?? "application/octet-stream", out type))
                type = new MimeKit.ContentType("application", "octet-stream");
            type.Name = part.ContentType?.Name;
            return new MimePart(type)
            {
                Content = new MimeContent(new MemoryStream(part.Data ?? new byte[0])),
                ContentTransferEncoding = ContentEncoding.Base64,
                ContentId = part.ContentId,
                FileName = fileName,
            };
        }

        void SaveMsg(string path)
        {
            MailboxAddress sender = From.Mailboxes.FirstOrDefault() ?? new MailboxAddress(string.Empty, string.Empty);
            using (var email = new MsgKit.Email(new Sender(sender.Address, sender.Name), Subject ?? string.Empty))
            {
                foreach (MailboxAddress to in To.Mailboxes) email.Recipients.AddTo(to.Address, to.Name);
                foreach (MailboxAddress cc in CC.Mailboxes) email.Recipients.AddCc(cc.Address, cc.Name);
                foreach (MailboxAddress bcc in Bcc.Mailboxes) email.Recipients.AddBcc(bcc.Address, bcc.Name);
                email.SentOn = Date;
                email.BodyText = TextBody;
                email.BodyHtml = HtmlBody;
                foreach (LinkedResource resource in LinkedResources)
                    email.Attachments.Add(new MemoryStream(resource.Data), resource.ContentType?.Name ?? resource.ContentId, -1, true, resource.ContentId);
                foreach (Attachment attachment in Attachments)
                    email.Attachments.Add(new MemoryStream(attachment.Data), attachment.Name);
                using (FileStream stream = File.Create(path))
                    email.Save(stream);
            }
        }
    }
}
