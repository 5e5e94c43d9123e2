using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace QuadeRio
{
    public partial class frmMainControl : System.Windows.Forms.Form
    {
        // Labels of the header table that the HTML, PDF, TIFF, RTF and Excel exports put above
        // each message.
        string strLanSubject = "Subject";
        string strLanSent = "Sent";
        string strLanFrom = "From";
        string strLanTo = "To";
        string strLanCc = "Cc";
        string strLanBcc = "Bcc";
        string strLanAttachments = "Attachments";

        // The .mbox file that mboxWriter writes.
        string mboxFileName;

        /// <summary>
        /// The eleven entries of the list are the naming styles 0 to 10 of BuildMessageFileName.
        /// </summary>
        private void OnFormatChanged(object sender, EventArgs e)
        {
            fileNameStyle = formatComboBox.SelectedIndex;
        }

        /// <summary>
        /// Keeps the ".pst" ending that ExportMboxesToPst cuts off when it names split files.
        /// </summary>
        private void OnSaveFileOk(object sender, CancelEventArgs e)
        {
            if (!saveFileDialog.FileName.EndsWith(".pst", StringComparison.OrdinalIgnoreCase))
                saveFileDialog.FileName += ".pst";
        }

        private void OnBannerClick(object sender, EventArgs e)
        {
            string messageBoxText = "Demo only converts 25 emails in the package.\n\nPlease contact Contoso Tools\nto obtain the full version.";
            TopMostMessageBox.Show(messageBoxText, strMessageBoxCaption);
        }

        /// <summary>
        /// Closing the window during a conversion leaves the worker to end with the program, not
        /// aborted, which its catch would show in a box.
        /// </summary>
        private void frmMainControl_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (worker != null && worker.IsAlive)
                worker.IsBackground = true;
        }

        private void FinishStartup()
        {
            CenterTitleText();

            // Mono stacks some child windows against the order of Controls, which hides Start and
            // the progress display under the white band. Raising each control, from the last to
            // the first, restacks them in that order.
            for (int i = Controls.Count - 1; i >= 0; i--)
                Controls[Controls.Count - 1].BringToFront();
        }

        /// <summary>
        /// Sets the window back for the next run. Each worker calls it on its own thread before it
        /// shows the result.
        /// </summary>
        private void EnableButtonsAfterRun()
        {
            if (InvokeRequired)
            {
                Invoke(new WorkerDoneDelegate(EnableButtonsAfterRun));
                return;
            }

            startButton.Text = "Start";
            browseButton2.Enabled = true;
            modeComboBox.Enabled = true;
            formatComboBox.Enabled = selectedMode != 0 && selectedMode != 1 && selectedMode != 6;
            progressBar.Visible = false;
            titleLabel.Visible = false;
            countLabel.Visible = false;
            cancelRequested = false;
        }

        /// <summary>
        /// Shows which file of srcMboxFiles is converted; -1 shows that a run is going and -2 that
        /// the archive was written.
        /// </summary>
        private void updateConvertingProgress(int num)
        {
            if (InvokeRequired)
            {
                Invoke(new ProgressReportDelegate(updateConvertingProgress), num);
                return;
            }

            if (num >= 0)
            {
                progressBar.Visible = true;
                titleLabel.Visible = true;
                titleLabel.Text = tempPath + "  " + (num + 1) + " of " + srcMboxFiles.Count;
                progressBar.Value = num + 1;
            }
            else
            {
                countLabel.Text = num == -1 ? "Running, Please Wait ..." : "Archive written.";
                countLabel.Visible = true;
            }
        }

        /// <summary>
        /// What is opened after a run: the output path itself.
        /// </summary>
        private string GetCompletionTarget(string strOutputPath)
        {
            return strOutputPath;
        }

        private void ExportMboxesAsMbox()
        {
            ExportMboxesAs(4);
        }

        private void ExportMboxesAsHtml()
        {
            ExportMboxesAs(3);
        }
    }
}
