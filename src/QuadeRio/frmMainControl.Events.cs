/*
 * Handles the main form's controls for choosing an export mode, picking an output location and
 * starting or cancelling the job. The mode combo box sets selectedMode and outputKind and proposes
 * a timestamped default path, and Browse replaces that path through a folder or save dialog. Start
 * reads those two fields, picks a worker method by mode and runs it on a new thread. While a job
 * runs, Start instead pauses that thread to ask whether to cancel. The worker field and the two
 * mode fields are shared state that all three handlers read or write.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;


namespace QuadeRio
{
    public partial class frmMainControl : System.Windows.Forms.Form
    {
        public delegate void CloseDelegate();

        private delegate void WorkerDoneDelegate();
        private delegate void ProgressReportDelegate(int Total);

        /// <summary>
        /// Resets the output path on every mode change. Index 1 means a single PST file (outputKind
        /// "S"); every other index means a folder (outputKind "D"). selectedMode keeps the index
        /// for OnStartClick and OnBrowseClick.
        /// </summary>
        private void OnModeChanged(object sender, EventArgs e)
        {
            outputPathBox.Text = "";
            selectedMode = modeComboBox.SelectedIndex;
            // Mode 1 proposes a desktop file named Outlook_ plus a timestamp (day, month, year,
            // then 12-hour clock time with four fractional-second digits) and .pst. The same base
            // name seeds the save dialog.
            if (selectedMode == 1)
            {
                splitPstCheckBox.Enabled = true;
                formatComboBox.Enabled = false;
                outputPathBox.Text = System.Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                saveFileDialog.InitialDirectory = outputPathBox.Text;
                outputKind = "S";
                string strExportFile = DateTime.Now.ToString("ddMMyyyy-hhmmssffff");
                string sFileType = "Outlook_" + strExportFile;
                saveFileDialog.FileName = sFileType;
                outputPathBox.Text = outputPathBox.Text + @"\" + sFileType + ".pst";
            }
            else
            {
                splitPstCheckBox.Enabled = false;
                // Modes 0 and 6 also disable the format box, in addition to mode 1.
                if (selectedMode == 0 || selectedMode == 6)
                    formatComboBox.Enabled = false;
                else
                    formatComboBox.Enabled = true;
                string strExportFile = DateTime.Now.ToString("ddMMyyyy-hhmmssffff");
                string strDir = System.Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                // The folder is only named here; OnStartClick creates it if it does not yet exist
                // when the job starts.
                strDir = strDir + @"\Export_" + strExportFile;
                outputPathBox.Text = strDir;
                outputKind = "D";
            }
        }
        private void OnCellContentClick(object sender, DataGridViewCellEventArgs e)
        {
        }


        private void OnStartClick(object sender, EventArgs e)
        {
            try
            {
                // The button caption doubles as the running-state flag. Once a worker has started
                // it reads Cancel, so the next click is a cancel request rather than a new start.
                if (startButton.Text == "Cancel")
                {
                    if (worker != null)
                    {
                        // The worker is paused while the confirmation dialog is open and resumed
                        // afterwards whatever the answer, so that thread does no work while the
                        // question is pending.
                        worker.Suspend();
                    }

                    string Message = "Are you sure you want to stop migrating Microsoft Outlook folders to Lotus Notes or Domino mail files?";
                    MessageBoxButtons buttons = MessageBoxButtons.YesNo;
                    DialogResult result = MessageBox.Show(Message, strMessageBoxCaption, buttons, MessageBoxIcon.Question);
                    if (result == DialogResult.Yes)
                    {
                        cancelRequested = true;
                    }
                    else
                    {
                        // Answering No clears cancelRequested again, so an earlier Yes is
                        // withdrawn by a later No.
                        cancelRequested = false;
                    }

                    if (worker != null)
                        worker.Resume();
                }
                else
                {
                    // The progress maximum is set from the mailbox count before the empty check;
                    // with zero files the method stops after the warning.
                    progressBar.Maximum = srcMboxFiles.Count;
                    if (srcMboxFiles.Count == 0)
                    {
                        string Message = "There are no Mailboxes to migrate...";
                        MessageBoxButtons buttons = MessageBoxButtons.OK;
                        System.Windows.Forms.MessageBox.Show(Message, strMessageBoxCaption, buttons, MessageBoxIcon.Exclamation);
                        return;
                    }
                    // A path made only of whitespace counts as missing and leads to the warning
                    // below.
                    if (outputPathBox.Text.Trim() != string.Empty)
                    {
                        if (outputKind == "D")
                        {
                            if (!Directory.Exists(outputPathBox.Text))
                            {
                                Directory.CreateDirectory(outputPathBox.Text);
                            }
                            // Each mode index maps to one worker method: modes 3 and 4 share the
                            // EML export, and 7 and 8 share the HTML export. Mode 1 has no entry
                            // in this chain.
                            if (selectedMode == 0)
                                worker = new Thread(ImportMboxFiles);
                            else if (selectedMode == 3 || selectedMode == 4)
                                worker = new Thread(ExportMboxesAsEml);
                            else if (selectedMode == 2)
                                worker = new Thread(ExportMboxesAsMsg);
                            else if (selectedMode == 5)
                                worker = new Thread(ExportMboxesAsPdf);
                            else if (selectedMode == 6)
                                worker = new Thread(ExportMboxesAsMbox);
                            else if (selectedMode == 7 || selectedMode == 8)
                                worker = new Thread(ExportMboxesAsHtml);
                            else if (selectedMode == 9)
                                worker = new Thread(ExportMboxesAsTiff);
                            else if (selectedMode == 10)
                                worker = new Thread(ExportMboxesAsExcel);
                            else if (selectedMode == 11)
                                worker = new Thread(ExportMboxesAsRtf);
                            else if (selectedMode == 12)
                                worker = new Thread(ArchiveExportToTarGz);
                            // The mode, format and browse controls are locked while the worker
                            // runs.
                            if (worker != null)
                            { 

                                startButton.Text = "Cancel";
                                browseButton2.Enabled = false;
                                formatComboBox.Enabled = false;
                                modeComboBox.Enabled = false;
                            }
                            worker.Start();
                        } 
                        else if (outputKind == "S")
                        {
                            // Single-file output always uses ExportMboxesToPst, whatever the mode.
                            worker = new Thread(ExportMboxesToPst);
                            if (worker != null)
                            {
                                startButton.Text = "Cancel";
                                formatComboBox.Enabled = false;
                                modeComboBox.Enabled = false;
                            }
                            worker.Start();                            
                        }                        
                    }
                    else
                    {
                        string Message = "No Directory to export yet!";
                        MessageBoxButtons buttons = MessageBoxButtons.OK;
                        System.Windows.Forms.MessageBox.Show(Message, strMessageBoxCaption, buttons, MessageBoxIcon.Exclamation);
                        return;
                    }
                }

            }
            catch (Exception ex)
            {
                // Any exception from the dialogs, directory creation or thread start is shown in
                // full, stack trace included, and the click then ends.
                System.Windows.Forms.MessageBox.Show(ex.ToString());
            }
        }

        private delegate void ProgressTotalDelegate(int Total);
        private delegate void ProgressCountDelegate(int Total);

        private void OnBrowseClick(object sender, EventArgs e)
        {
            // Every mode except 1 asks for a parent folder and at once creates a fresh Export_
            // timestamp subfolder inside it. Cancelling leaves the path box empty, because it is
            // cleared first.
            if (selectedMode != 1)
            {
                outputPathBox.Text = string.Empty;
                folderBrowserDialog.SelectedPath = string.Empty;
                if (folderBrowserDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                {
                    return;
                }
                string strExportFile = DateTime.Now.ToString("ddMMyyyy-hhmmssffff");
                string strDir = folderBrowserDialog.SelectedPath;
                strDir = strDir + @"\Export_" + strExportFile;
                Directory.CreateDirectory(strDir);
                outputPathBox.Text = strDir;
                outputKind = "D";
            }
            else
            {
                // Mode 1 offers a save dialog seeded with a new Outlook_ timestamp name. If it is
                // cancelled, the earlier path and outputKind are kept.
                string strExportFile = DateTime.Now.ToString("ddMMyyyy-hhmmssffff");
                string sFileType = "Outlook_" + strExportFile;
                saveFileDialog.FileName = sFileType;

                if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    outputPathBox.Text = saveFileDialog.FileName;
                    outputKind = "S";
                }
            }
        }
    }
}
