/*
 * Checks the window apart from conversions: the four modes and output path after load, the .pst
 * ending added once on save, the progress label and bar, and closing while a worker runs.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace QuadeRio.Tests
{
    public class WindowTests
    {
        [Fact]
        public void Load_LeavesTheFourStandardModesAndAnOutputPath()
        {
            using (var h = new FormHarness())
            {
                h.Form.Show();
                // DoEvents lets the Load handler run before the combo box and path are read.
                Application.DoEvents();

                Assert.Equal(4, ((ComboBox)h.Get("modeComboBox")).Items.Count);
                Assert.NotEqual(string.Empty, h.Get("outputPathBox.Text"));
                h.Form.Close();
            }
        }

        [Fact]
        public void SaveFileOk_KeepsThePstEnding()
        {
            using (var h = new FormHarness())
            {
                // Calling OnSaveFileOk twice shows the .pst ending is added once and not repeated.
                h.Set("saveFileDialog.FileName", "/tmp/Outlook_1");
                h.Call("OnSaveFileOk", h.Form, new CancelEventArgs());
                Assert.Equal("/tmp/Outlook_1.pst", h.Get("saveFileDialog.FileName"));

                h.Call("OnSaveFileOk", h.Form, new CancelEventArgs());
                Assert.Equal("/tmp/Outlook_1.pst", h.Get("saveFileDialog.FileName"));
            }
        }

        [Fact]
        public void Progress_NamesTheFolderAndTheFileCount()
        {
            using (var h = new FormHarness())
            {
                h.AddMessage("a1.eml", "First message", false);
                h.AddMessage("a2.eml", "Second message", false);
                // tempPath is the folder name shown in the label. With two files queued, index 1
                // shows as 2 of 2 and sets the bar to 2.
                h.Set("tempPath", "Inbox");

                h.Call("updateConvertingProgress", 1);

                Assert.Equal("Inbox  2 of 2", h.Get("titleLabel.Text"));
                Assert.Equal(2, h.Get("progressBar.Value"));
            }
        }

        [Fact]
        public void ClosingDuringARun_EndsTheWorker()
        {
            using (var h = new FormHarness())
            using (var release = new ManualResetEvent(false))
            {
                bool finished = false;
                // The thread waits on release until the test sets it, so it is still running when
                // the form closes.
                var worker = new Thread(() => { release.WaitOne(); finished = true; });
                worker.Start();
                h.Set("worker", worker);

                h.Call("frmMainControl_FormClosing", h.Form, new FormClosingEventArgs(CloseReason.UserClosing, false));

                // The run no longer keeps the program alive, and it is not aborted, which its catch
                // would show in a box.
                Assert.True(worker.IsBackground);
                release.Set();
                // Once released, the thread must end normally within five seconds and set
                // finished.
                Assert.True(worker.Join(5000) && finished);
            }
        }
    }
}
