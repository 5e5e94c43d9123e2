/*
 * Each test starts a whole run through RunWorker or OnStartClick, then lists the files left in the
 * output tree. Converted collects matching file names from the output folder and every subfolder,
 * sorted, so the assertions do not depend on directory order or depth. The tests cover naming, PST
 * trees and splitting, per-folder mbox, MHTML and HTML, the archive mode, restarting, the demo
 * limit and cancellation.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace QuadeRio.Tests
{
    /// <summary>Whole runs, as Start begins them, and the window's state around them.</summary>
    public class RunTests
    {
        /// <summary>
        /// Only file names are kept, so the same name in two subfolders appears twice.
        /// </summary>
        static string[] Converted(FormHarness h, string pattern)
        {
            return Directory.GetFiles(h.Output, pattern, SearchOption.AllDirectories).Select(Path.GetFileName).OrderBy(n => n).ToArray();
        }

        [Fact]
        public void ChosenNamingStyle_NamesTheExportedFile()
        {
            using (var h = new FormHarness())
            {
                h.AddMessage("a1.eml", "First message", false);
                ((ComboBox)h.Get("formatComboBox")).SelectedIndex = 1;

                // formatComboBox index 1 builds the name from the subject and date parts. The
                // sample Date header is 5 March 2024.
                h.RunWorker("ExportMboxesAsEml");

                // Subject, day, month and year, joined by the program's hidden separators.
                Assert.Equal(new[] { "First message#755#783#782024.eml" }, Converted(h, "*.eml"));
            }
        }

        [Fact]
        public void Mode1_KeepsTheFolderTreeInOnePst_ThenASplitRunWritesOnePerTopFolder()
        {
            using (var h = new FormHarness())
            {
                h.AddMessage("Alice/Inbox/a1.eml", "First message", false);
                h.AddMessage("Alice/Sent/a2.eml", "Second message", false);
                h.AddMessage("Bob/Inbox/b1.eml", "From Bob", false);
                Func<string, string[]> messages = name =>
                {
                    using (ZipArchive archive = ZipFile.OpenRead(Path.Combine(h.Output, name)))
                        return archive.Entries.Select(e => e.FullName).Where(n => n.EndsWith(".msg")).OrderBy(n => n).ToArray();
                };
                // For this mode the output path names the .pst file itself, not a folder.
                h.Set("outputPathBox.Text", FormHarness.Win(Path.Combine(h.Output, "mail.pst")));

                h.RunWorker("ExportMboxesToPst");

                // Messages keep the src/user/folder tree below the source root, and numbering
                // starts again at 1 in each folder.
                Assert.Equal(new[] { "src/Alice/Inbox/1.msg", "src/Alice/Sent/1.msg", "src/Bob/Inbox/1.msg" }, messages("mail.pst"));

                // The form keeps the first run's closed storage, and the split run closes it again.
                h.Set("outputPathBox.Text", FormHarness.Win(Path.Combine(h.Output, "split.pst")));
                ((CheckBox)h.Get("splitPstCheckBox")).Checked = true;
                h.RunWorker("ExportMboxesToPst");

                // The split run writes one storage per top folder, named from split and the user.
                // Paths inside start below the user folder.
                Assert.Equal(new[] { "Inbox/1.msg", "Sent/1.msg" }, messages("split#78Alice#758"));
                Assert.Equal(new[] { "Inbox/1.msg" }, messages("split#78Bob#758"));
            }
        }

        [Fact]
        public void Mode6_WritesOneCompleteMboxPerFolder()
        {
            using (var h = new FormHarness())
            {
                h.AddMessage("Alice/Inbox/a1.eml", "First message", false);
                h.AddMessage("Alice/Inbox/a2.eml", "Second message", false);
                h.AddMessage("Bob/Sent/b1.eml", "From Bob", false);

                h.RunWorker("ExportMboxesAsMbox");

                // Each folder gets one .mbox named after it, placed in an output tree that mirrors
                // src.
                Assert.Equal(new[] { "Inbox.mbox", "Sent.mbox" }, Converted(h, "*.mbox"));
                string[] inbox = File.ReadAllLines(Path.Combine(h.Output, "src", "Alice", "Inbox", "Inbox.mbox"));
                Assert.Equal(2, inbox.Count(l => l.StartsWith("From alice@example.com ")));
                Assert.Contains("Subject: From Bob", File.ReadAllLines(Path.Combine(h.Output, "src", "Bob", "Sent", "Sent.mbox")));

                // A second run into the same folder writes each .mbox anew from its own folder.
                File.WriteAllText(Path.Combine(h.Source, "Bob", "Sent", "b1.eml"), Mail.Eml("Changed by Bob", false));
                // With Bob's message changed, the rerun must rewrite rather than append. Sent.mbox
                // then holds one Subject line and Inbox.mbox still holds two From lines.
                h.RunWorker("ExportMboxesAsMbox");

                inbox = File.ReadAllLines(Path.Combine(h.Output, "src", "Alice", "Inbox", "Inbox.mbox"));
                Assert.Equal(2, inbox.Count(l => l.StartsWith("From alice@example.com ")));
                string[] sent = File.ReadAllLines(Path.Combine(h.Output, "src", "Bob", "Sent", "Sent.mbox"));
                Assert.Equal(new[] { "Subject: Changed by Bob" }, sent.Where(l => l.StartsWith("Subject: ")));
            }
        }

        [Theory]
        [InlineData(7, "a1_Mhtml.eml")]
        [InlineData(8, "a1_html.html")]
        public void Modes7And8_WriteMhtmlOrHtml(int mode, string expected)
        {
            using (var h = new FormHarness())
            {
                h.AddMessage("Inbox/a1.eml", "First message", false);
                // selectedMode alone picks MHTML or HTML, and the pattern a1_* matches whichever
                // suffix was written.
                h.Set("selectedMode", mode);

                h.RunWorker("ExportMboxesAsHtml");

                Assert.Equal(new[] { expected }, Converted(h, "a1_*"));
            }
        }

        [Fact]
        public void Mode12_LeavesTheEmlFilesAndNoArchive()
        {
            using (var h = new FormHarness())
            {
                h.AddMessage("Inbox/a1.eml", "First message", false);

                // The converted .eml must stay in the output folder, and no .tar.gz may appear
                // under Root.
                h.RunWorker("ArchiveExportToTarGz");

                Assert.Equal(new[] { "a1.eml" }, Converted(h, "*.eml"));
                Assert.Empty(Directory.GetFiles(h.Root, "*.tar.gz"));
            }
        }

        [Fact]
        public void ARunEndsWithStartBackAndCanBeStartedAgain()
        {
            using (var h = new FormHarness())
            {
                h.AddMessage("Inbox/a1.eml", "First message", false);
                ((ComboBox)h.Get("modeComboBox")).SelectedIndex = 3;
                h.Set("outputPathBox.Text", FormHarness.Win(h.Output));

                // Two runs in a row check that the form resets: after each one the button reads
                // Start and the mode box is enabled, and the second run converts again.
                for (int run = 1; run <= 2; run++)
                {
                    // OnStartClick starts the thread kept in the worker field, and the harness
                    // then answers boxes until that thread ends.
                    h.Call("OnStartClick", h.Form, EventArgs.Empty);
                    FormHarness.AnswerBoxesUntilDone((Thread)h.Get("worker"));

                    Assert.Equal("Start", h.Get("startButton.Text"));
                    Assert.True((bool)h.Get("modeComboBox.Enabled"));
                    // Mode 3 writes each message as MHTML, with the suffix before the extension.
                    string converted = Directory.GetFiles(h.Output, "a1*", SearchOption.AllDirectories).Single();
                    Assert.Equal("a1_MHTML.eml", Path.GetFileName(converted));
                    Assert.Contains("multipart/related", File.ReadAllText(converted));
                    // The file is deleted so that Single in the next run finds only that run's
                    // file.
                    File.Delete(converted);
                }
            }
        }

        [Fact]
        public void ADemoRun_ConvertsAtMost25Files()
        {
            using (var h = new FormHarness())
            {
                // The loop writes 26 messages, m10 to m35. Two-digit numbers keep name order equal
                // to number order, so the 26th message, m35, is the one expected to be left out.
                for (int i = 10; i < 36; i++)
                    h.AddMessage("Inbox/m" + i + ".eml", "Message " + i, false);

                h.RunWorker("ExportMboxesAsEml");

                Assert.Equal(25, Converted(h, "m*").Length);
                Assert.DoesNotContain("m35.eml", Converted(h, "m*"));
            }
        }

        [Fact]
        public void ACancelledRun_LeavesTheNextRunFreeToConvert()
        {
            using (var h = new FormHarness())
            {
                h.AddMessage("Inbox/a1.eml", "First message", false);
                // Setting cancelRequested before the run makes it convert nothing. The second run
                // converting a1 shows the flag no longer stops a run.
                h.Set("cancelRequested", true);

                h.RunWorker("ExportMboxesAsMsg");
                Assert.Empty(Converted(h, "*.msg"));

                h.RunWorker("ExportMboxesAsMsg");
                Assert.Equal(new[] { "a1.msg" }, Converted(h, "*.msg"));
            }
        }
    }
}
