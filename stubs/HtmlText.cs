// Helper of the stand-ins in this folder (MailPrinter, UseOffice): the readable lines of an HTML
// page, for the stand-ins that write a message's text into a picture, an RTF or a workbook.
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;

namespace Stubs
{
    internal static class HtmlText
    {
        public static string[] Lines(string html)
        {
            string text = Regex.Replace(html ?? string.Empty, @"<(script|style)\b.*?</\1>", string.Empty, RegexOptions.Singleline | RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"<br\s*/?>|</(p|div|tr|h\d|li)>", "\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"</td>", " ", RegexOptions.IgnoreCase);
            text = WebUtility.HtmlDecode(Regex.Replace(text, "<[^>]*>", string.Empty));
            return text.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0).ToArray();
        }
    }
}
