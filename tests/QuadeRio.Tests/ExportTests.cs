/*
 * Each test gives a FormHarness some messages through AddMessage and calls the form's
 * ReadFolderStructure with one saving type. It then opens the written file with a library or an
 * outside tool and checks for the subject, body or attachment text that Mail put in. Convert hands
 * over the output and source paths with backslashes and a null storage folder, so saving type 0
 * makes its own call with a real folder. Some types read form state that the tests set first by
 * reflection: selectedMode for type 3 and officeConverter for types 7 and 8. For type 4,
 * mboxWriter must be disposed before its file is read.
 */
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Aspose.Email.Mail;
using Aspose.Email.Outlook.Pst;
using Xunit;

namespace QuadeRio.Tests
{
    /// <summary>The conversions of ReadFolderStructure, called as the export methods call it.</summary>
    public class ExportTests
    {
        /// <summary>
        /// num is the first argument. The mbox test passes 0 and then 1 and expects both messages
        /// in one file; the other tests keep 0.
        /// </summary>
        static void Convert(FormHarness h, int savingType, string source, int num = 0)
        {
            h.Form.ReadFolderStructure(num, savingType, null, FormHarness.Win(h.Output), FormHarness.Win(source), "");
        }

        [Fact]
        public void SavingType0_PutsTheMessageIntoThePersonalStorageFolder()
        {
            using (var h = new FormHarness())
            {
                string source = h.AddMessage("Inbox/a1.eml", "First message", true);
                string pst = Path.Combine(h.Output, "mail.pst");
                // Type 0 needs a storage folder, so the Inbox subfolder of a new Unicode storage
                // is passed with an empty output path. The using block closes the storage before
                // it is read back.
                using (PersonalStorage storage = PersonalStorage.Create(pst, FileFormatVersion.Unicode))
                    h.Form.ReadFolderStructure(0, 0, storage.RootFolder.AddSubFolder("Inbox"), "", FormHarness.Win(source), "");

                // The written storage is read as a zip archive. Single fails unless exactly one
                // .msg entry lies below Inbox/.
                using (ZipArchive archive = ZipFile.OpenRead(pst))
                {
                    ZipArchiveEntry entry = archive.Entries.Single(e => e.FullName.StartsWith("Inbox/") && e.Name.EndsWith(".msg"));
                    string msg = Path.Combine(h.Root, "entry.msg");
                    entry.ExtractToFile(msg);
                    Assert.Equal("First message", MailMessage.Load(msg).Subject);
                }
            }
        }

        [Fact]
        public void SavingType1_WritesAMsgThatLoadsBackWithSubjectAndAttachment()
        {
            using (var h = new FormHarness())
            {
                Convert(h, 1, h.AddMessage("a1.eml", "First message", true));

                // The .msg takes the source's base name, so a1.eml becomes a1.msg. Single fails
                // unless exactly one attachment came through.
                MailMessage message = MailMessage.Load(Path.Combine(h.Output, "a1.msg"));
                Assert.Equal("First message", message.Subject);
                Assert.Equal(Mail.Attachment, message.Attachments.Single().Name);
            }
        }

        [Fact]
        public void SavingType2_WritesAnEmlAndAMsgSourceLoadsLikeAnEml()
        {
            using (var h = new FormHarness())
            {
                // A .msg source is made by a type 1 run first. Moving it to Root as m1.msg keeps
                // it apart from the type 2 result, m1.eml.
                Convert(h, 1, h.AddMessage("a1.eml", "First message", false));
                File.Move(Path.Combine(h.Output, "a1.msg"), Path.Combine(h.Root, "m1.msg"));
                Convert(h, 2, Path.Combine(h.Root, "m1.msg"));

                string eml = File.ReadAllText(Path.Combine(h.Output, "m1.eml"));
                Assert.Contains("Subject: First message", eml);
                Assert.Contains(Mail.Body("First message"), eml);
            }
        }

        [Fact]
        public void SavingType3_WritesHtmlWithTheHeaderTableForMode8AndMhtmlForMode7()
        {
            using (var h = new FormHarness())
            {
                string source = h.AddMessage("a1.eml", "First message", true);
                // Both runs use one source. Mode 8 writes a1_html.html with the header table and
                // mode 7 writes a1_Mhtml.eml, so each file is checked separately.
                h.Set("selectedMode", 8);
                Convert(h, 3, source);
                h.Set("selectedMode", 7);
                Convert(h, 3, source);

                string html = File.ReadAllText(Path.Combine(h.Output, "a1_html.html"));
                Assert.Contains("<strong>Subject</strong></td><td bgcolor=\"#ffffff\" width=\"\">First message", html);
                Assert.Contains("<strong>Attachments</strong></td><td bgcolor=\"#ffffff\" width=\"\">" + Mail.Attachment, html);
                Assert.Contains(Mail.Body("First message"), html);
                // A Temp_0.msg must not be left in the output folder after the HTML run.
                Assert.False(File.Exists(Path.Combine(h.Output, "Temp_0.msg")));

                string mhtml = File.ReadAllText(Path.Combine(h.Output, "a1_Mhtml.eml"));
                Assert.Contains("multipart/related", mhtml);
                Assert.Contains(Mail.Body("First message"), mhtml);
            }
        }

        [Fact]
        public void SavingType4_WritesOneMboxHoldingBothMessages()
        {
            using (var h = new FormHarness())
            {
                // Both calls write to out.mbox in the output folder. The writer stays open in
                // mboxWriter until it is disposed below, so the lines are read only after that.
                Convert(h, 4, h.AddMessage("a1.eml", "First message", false), 0);
                Convert(h, 4, h.AddMessage("a2.eml", "From the second", false), 1);
                ((System.IDisposable)h.Get("mboxWriter")).Dispose();

                string[] lines = File.ReadAllLines(Path.Combine(h.Output, "out.mbox"));
                // Each message begins with a From line built from the sender's address, so two
                // such lines mean two messages.
                Assert.Equal(2, lines.Count(l => l.StartsWith("From alice@example.com ")));
                Assert.Contains("Subject: From the second", lines);
            }
        }

        [Fact]
        public void SavingType6_WritesTheTiffAndTheAttachmentBesideIt()
        {
            using (var h = new FormHarness())
            {
                Convert(h, 6, h.AddMessage("a1.eml", "First message", true));

                // The page must start with the little-endian TIFF marker II*. The attachment is
                // expected in a folder named as the output path followed by #1310.
                byte[] page = File.ReadAllBytes(Path.Combine(h.Output, "a1_withAtttachments.tif"));
                Assert.Equal("II*", Encoding.ASCII.GetString(page, 0, 3));
                Assert.Equal(Mail.AttachmentText, File.ReadAllText(Path.Combine(h.Output + "#1310", Mail.Attachment)));
            }
        }

        [Fact]
        public void SavingType5_WritesAPdfWithTheTextAndTheAttachmentEmbedded()
        {
            using (var h = new FormHarness())
            {
                // An earlier file in the output folder that has the attachment's name stays.
                File.WriteAllText(Path.Combine(h.Output, Mail.Attachment), "earlier file");
                Convert(h, 5, h.AddMessage("a1.eml", "First message", true));

                string pdf = Path.Combine(h.Output, "a1.pdf");
                // pdftotext must be found on the PATH. With - as its last argument it prints the
                // text to standard output, which is read here.
                var text = Process.Start(new ProcessStartInfo("pdftotext", "\"" + pdf + "\" -") { UseShellExecute = false, RedirectStandardOutput = true });
                Assert.Contains(Mail.Body("First message"), text.StandardOutput.ReadToEnd());
                // Code page 28591 maps each byte to one char, so the raw PDF bytes can be searched
                // as text.
                string raw = Encoding.GetEncoding(28591).GetString(File.ReadAllBytes(pdf));
                Assert.Contains("/EmbeddedFile", raw);
                Assert.Contains(Mail.Attachment, raw);
                // The embedded file's size entry must equal the attachment text's length, 23
                // characters.
                Assert.Contains("<</Size " + Mail.AttachmentText.Length + ">>", raw);
                Assert.Equal("earlier file", File.ReadAllText(Path.Combine(h.Output, Mail.Attachment)));
            }
        }

        [Fact]
        public void SavingTypes7And8_WriteAWorkbookAndAnRtfHoldingTheSubject()
        {
            using (var h = new FormHarness())
            {
                string source = h.AddMessage("a1.eml", "First message", false);
                // Types 7 and 8 convert through officeConverter, which is set to a UseOffice
                // instance before either run.
                h.Set("officeConverter", new SautinSoft.UseOffice());
                Convert(h, 7, source);
                Convert(h, 8, source);

                // The workbook is a zip archive. Its first sheet part must hold the subject as
                // cell text.
                using (ZipArchive workbook = ZipFile.OpenRead(Path.Combine(h.Output, "a1.xlsx")))
                using (var sheet = new StreamReader(workbook.GetEntry("xl/worksheets/sheet1.xml").Open()))
                    Assert.Contains("First message", sheet.ReadToEnd());
                string rtf = File.ReadAllText(Path.Combine(h.Output, "a1.rtf"));
                Assert.StartsWith("{\\rtf1", rtf);
                Assert.Contains("First message", rtf);
            }
        }

        [Fact]
        public void TryUncompressGzip_UnpacksAGzipSourceAndLeavesAPlainOneAlone()
        {
            using (var h = new FormHarness())
            {
                string plain = h.AddMessage("a1.eml", "First message", false);
                string packed = plain + ".gz";
                using (var gzip = new GZipStream(File.Create(packed), CompressionMode.Compress))
                    gzip.Write(File.ReadAllBytes(plain), 0, (int)new FileInfo(plain).Length);
                // TryUncompressGzip needs blChilkatSuccess set and a GzipTool, so the test sets
                // both directly on the form.
                h.Form.blChilkatSuccess = true;
                h.Form.GzipTool = new Chilkat.Gzip();

                // For a gzip source, blCompress turns true and the unpacked text is written to the
                // temp folder under #793. The plain source then sets blCompress back to false.
                h.Call("TryUncompressGzip", packed);
                Assert.True(h.Form.blCompress);
                Assert.Equal(File.ReadAllText(plain), File.ReadAllText(Path.GetTempPath() + "#793"));

                h.Call("TryUncompressGzip", plain);
                Assert.False(h.Form.blCompress);
            }
        }
    }
}
