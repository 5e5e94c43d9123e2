// Stand-in for NReco.PdfGenerator (not served here): its HTML-to-PDF work is wkhtmltopdf's, which
// Debian serves. The HTML goes to `wkhtmltopdf -q - -` on standard input and the PDF that comes
// out is written to the given file, so that QuadeRio's '\' paths go through Mono's own file calls.
using System.Diagnostics;
using System.IO;

namespace NReco.PdfGenerator
{
    public class HtmlToPdfConverter
    {
        public void GeneratePdfFromFile(string htmlFilePath, string coverHtml, string outputPdfFilePath)
        {
            byte[] html = File.ReadAllBytes(htmlFilePath);
            var pdf = new MemoryStream();
            var start = new ProcessStartInfo("wkhtmltopdf", "-q --encoding utf-8 - -")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            };
            using (Process process = Process.Start(start))
            {
                var reading = process.StandardOutput.BaseStream.CopyToAsync(pdf);
                process.StandardInput.BaseStream.Write(html, 0, html.Length);
                process.StandardInput.Close();
                reading.Wait();
                process.WaitForExit();
                if (process.ExitCode != 0 && pdf.Length == 0)
                    throw new IOException("wkhtmltopdf failed with exit code " + process.ExitCode + ".");
            }
            File.WriteAllBytes(outputPdfFilePath, pdf.ToArray());
        }
    }
}
