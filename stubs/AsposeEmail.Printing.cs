// Plain stand-in for Aspose.Email's MailPrinter (Aspose.Email.Printing), a message renderer: it
// draws the message's header lines and its text on one page with System.Drawing and saves the page
// as a TIFF image.
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Aspose.Email.Mail;

namespace Aspose.Email.Printing
{
    public enum MessageFormattingFlags { None }

    public enum PrintFormat { Tiff }

    public class MailPrinter
    {
        public MessageFormattingFlags FormattingFlags { get; set; }

        /// <summary>
        /// This stub ignores FormattingFlags and format and draws one 850 by 1100 page that cuts
        /// off longer text, while Aspose.Email applies the flags and pages long messages.
        /// </summary>
        public void Print(MailMessage message, string path, PrintFormat format)
        {
            var lines = new List<string>
            {
                "From: " + message.From, "To: " + message.To, "Subject: " + message.Subject, "Date: " + message.Date, string.Empty,
            };
            lines.AddRange(message.HtmlBody != null ? Stubs.HtmlText.Lines(message.HtmlBody) : (message.TextBody ?? string.Empty).Split('\n'));
            using (var page = new Bitmap(850, 1100))
            using (Graphics graphics = Graphics.FromImage(page))
            using (var font = new Font(FontFamily.GenericSansSerif, 10))
            {
                graphics.Clear(Color.White);
                float top = 40;
                foreach (string line in lines)
                {
                    SizeF size = graphics.MeasureString(line, font, 770);
                    graphics.DrawString(line, font, Brushes.Black, new RectangleF(40, top, 770, size.Height));
                    top += size.Height;
                }
                using (FileStream stream = File.Create(path))
                    page.Save(stream, ImageFormat.Tiff);
            }
        }
    }
}
