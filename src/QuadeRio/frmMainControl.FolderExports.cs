/*
 * Runs a batch conversion over srcMboxFiles. For each file, the code rebuilds the file's folder
 * path relative to strSourceDirectory under the folder in outputPathBox, then hands the file to
 * ReadFolderStructure with a mode number (1, 2, 5, 6, 7, 8 or 9). The methods share form state:
 * cancelRequested and blDemo are read before each file, and a demo run stops after 25 files. After
 * the loop, a result box is shown and EnableButtonsAfterRun is called. A folder then opens in
 * Explorer when it exists, and the target from GetCompletionTarget is started. Two variants keep
 * Word open through a SautinSoft.UseOffice converter for the whole loop, and one packs the output
 * folder into a .tar.gz with Chilkat and deletes the folder once the archive is written.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using Aspose.Email;

namespace QuadeRio
{
    public partial class frmMainControl : Form
    {

        /// <summary>
        /// Delegates to the shared loop in ExportMboxesAs with mode 2, so result reporting, folder
        /// opening and the closing of mboxWriter all happen there.
        /// </summary>
        private void ExportMboxesAsEml()
        {
            ExportMboxesAs(2);
        }

        /// <summary>
        /// Converts each file in srcMboxFiles with the given mode and rebuilds its folder path,
        /// relative to strSourceDirectory, under the output folder. Afterwards it reports the result
        /// and opens the folder. An exception that is not caught inside ends the run showing only
        /// its message, and the completion messages are then skipped.
        /// </summary>
        private void ExportMboxesAs(int iSavingType)
        {
            try
            {
                // s is the length of the source root. Each file path is cut at s + 1 to drop the
                // root and its separator, so every entry in srcMboxFiles must begin with
                // strSourceDirectory followed by one backslash.
                int s = strSourceDirectory.Length;

                for (int k = 0; k < srcMboxFiles.Count; k++)
                {
                    // cancelRequested is read once per file, so a cancel takes effect only before
                    // the next file is passed to ReadFolderStructure, and the result text below
                    // then reports a stop.
                    if (cancelRequested) break;
                    if (blDemo)
                    {
                        // With blDemo set, the loop breaks at k = 25, so at most indices 0 to 24
                        // reach ReadFolderStructure.
                        if (k >= 25) break;
                    }
                    string strDbName = String.Empty;
                    // strDbName is the file name without its last extension:
                    // "C:\Mail\Inbox\a.mbox" gives "a.mbox", then "a". A name with no dot is kept
                    // whole, and a path with no backslash leaves strDbName empty.
                    int index = srcMboxFiles[k].ToString().LastIndexOf('\\');
                    if (index != -1)
                    {
                        strDbName = srcMboxFiles[k].ToString().Substring(index + 1);
                        index = strDbName.LastIndexOf('.');
                        if (index != -1) strDbName = strDbName.Substring(0, index);
                    }

                    string strDestDirPath = string.Empty;
                    string strSourceDirectoryName = string.Empty;

                    // The top output folder takes the last segment of strSourceDirectory: root
                    // "C:\Mail\Inbox" with output "D:\Out" gives "D:\Out\Inbox". It is rebuilt and
                    // checked again for every file.
                    index = strSourceDirectory.LastIndexOf('\\');
                    if (index != -1)
                    {
                        strSourceDirectoryName = strSourceDirectory.Substring(index + 1);
                        strDestDirPath = strSourceDirectoryName;
                        // A failure creating this top folder is swallowed here. The
                        // CreateDirectory calls in the subfolder loop below are not guarded, so a
                        // failure there goes to the outer catch and ends the run.
                        try
                        {
                            strDestDirPath = outputPathBox.Text + '\\' + strDestDirPath;
                            if (!Directory.Exists(strDestDirPath))
                            {
                                System.IO.Directory.CreateDirectory(strDestDirPath);
                            }
                        }
                        catch
                        {
                        }



                    }
                    else
                    {
                        // With no backslash in strSourceDirectory, files go straight into the
                        // output folder and the subfolder loop below is skipped.
                        strDestDirPath = outputPathBox.Text;
                    }


                    // Relative path under the root. For example, root "C:\Mail\Inbox" (s = 13) and
                    // file "C:\Mail\Inbox\Work\2020\a.mbox" give "Work\2020\a.mbox".
                    string strDbPath = srcMboxFiles[k].ToString().Substring(s + 1);

                    // This test repeats the one above, so subfolders are added only when the top
                    // folder was. The while condition is refreshed from strDbPath on each pass,
                    // and the loop leaves through the break.
                    index = strSourceDirectory.LastIndexOf('\\');
                    if (index != -1)
                        while (index != -1)
                        {
                            // Each pass moves one directory from strDbPath onto strDestDirPath:
                            // "Work\2020\a.mbox" adds "Work", then "2020", giving
                            // "D:\Out\Inbox\Work\2020". At "a.mbox" no backslash remains, so the
                            // file name never becomes a folder.
                            index = strDbPath.IndexOf('\\');
                            if (index == -1) break;
                            string strDirName = strDbPath.Substring(0, index);
                            // Both branches append the same name; only a folder that does not
                            // exist yet is created.
                            if (!Directory.Exists(strDestDirPath + '\\' + strDirName))
                            {
                                strDestDirPath = strDestDirPath + '\\' + strDirName;
                                Directory.CreateDirectory(strDestDirPath);
                            }
                            else
                                strDestDirPath = strDestDirPath + '\\' + strDirName;
                            strDbPath = strDbPath.Remove(0, index + 1);
                        }


                    // Passes the index, the mode, a null, the destination folder built above, the
                    // full source path and an empty string; the per-file conversion happens inside
                    // ReadFolderStructure.
                    ReadFolderStructure(k, iSavingType, null, strDestDirPath, srcMboxFiles[k].ToString(), "");
                }

                // An MBOX run closes the last folder's .mbox, so that it is complete.
                if (mboxWriter != null)
                {
                    mboxWriter.Dispose();
                    mboxWriter = null;
                }


                // The cancel text replaces the completion text. The trimmed output folder is
                // appended in both cases.
                string messageBoxText = "Conversion completed.";
                if (cancelRequested) messageBoxText = "Conversion stopped by user.";

                messageBoxText += "\n\nThe converted files have been created in: " + outputPathBox.Text.Trim();
                string strDir = outputPathBox.Text;

                // Buttons are re-enabled before any message box appears.
                EnableButtonsAfterRun();


                TopMostMessageBox.Show(messageBoxText, strMessageBoxCaption);
                // The demo notice is a second box, shown only after the user closes the result
                // box.
                if (blDemo)
                {

                    messageBoxText = "Demo only converts 25 emails in the package.\n\nPlease contact Contoso Tools\nto obtain the full version.";
                    TopMostMessageBox.Show(messageBoxText, strMessageBoxCaption);
                }

                // Explorer receives the untrimmed output text and starts only if that folder
                // exists. The process start below uses the trimmed text instead.
                if (Directory.Exists(strDir))
                    System.Diagnostics.Process.Start("explorer.exe", strDir);
                // Whatever GetCompletionTarget returns for the output folder is started as a
                // process. A failure to start it is ignored here and never reaches the outer
                // catch.
                try
                {
                    System.Diagnostics.Process.Start(GetCompletionTarget(outputPathBox.Text.Trim()));
                }
                catch
                {
                }
            }
            catch (Exception e2) { MessageBox.Show(e2.Message); }
            return;
        }

        /// <summary>
        /// Same steps as ExportMboxesAs, with mode 1 passed to ReadFolderStructure.
        /// </summary>
        private void ExportMboxesAsMsg()
        {
            // The outer catch shows only the exception text. One example is an entry shorter than
            // strSourceDirectory plus one character, where the Substring below throws.
            try
            {
                // Used below as the cut point that strips the root and its backslash from each
                // file path.
                int s = strSourceDirectory.Length;


                for (int k = 0; k < srcMboxFiles.Count; k++)
                {
                    // A cancel set while a file is being converted is seen only at the top of the
                    // next pass.
                    if (cancelRequested) break;
                    if (blDemo)
                    {
                        // Demo runs stop after 25 files, counted by position in srcMboxFiles.
                        if (k >= 25) break;
                    }
                    string strDbName = String.Empty;
                    // Takes the bare file name and cuts at the last dot, so "D:\Src\Box.old.mbox"
                    // becomes "Box.old".
                    int index = srcMboxFiles[k].ToString().LastIndexOf('\\');
                    if (index != -1)
                    {
                        strDbName = srcMboxFiles[k].ToString().Substring(index + 1);
                        index = strDbName.LastIndexOf('.');
                        if (index != -1) strDbName = strDbName.Substring(0, index);
                    }

                    string strDestDirPath = string.Empty;
                    string strSourceDirectoryName = string.Empty;

                    // The top folder depends only on strSourceDirectory, so it is the same for
                    // every file, and it is created on the first pass where it is missing.
                    index = strSourceDirectory.LastIndexOf('\\');
                    if (index != -1)
                    {
                        strSourceDirectoryName = strSourceDirectory.Substring(index + 1);
                        strDestDirPath = strSourceDirectoryName;
                        try
                        {
                            strDestDirPath = outputPathBox.Text + '\\' + strDestDirPath;
                            // If the top folder cannot be created, the error is dropped and the
                            // loop continues with that path.
                            if (!Directory.Exists(strDestDirPath)) Directory.CreateDirectory(strDestDirPath);
                        }
                        catch
                        {
                        }

                    }
                    else
                    {
                        strDestDirPath = outputPathBox.Text;
                    }


                    // Throws when the entry is not longer than the root. The outer catch then ends
                    // the whole run without the result messages.
                    string strDbPath = srcMboxFiles[k].ToString().Substring(s + 1);

                    index = strSourceDirectory.LastIndexOf('\\');
                    if (index != -1)
                        while (index != -1)
                        {
                            // Example: relative path "A\B\c.mbox" appends "A" then "B". A file
                            // lying directly under the root adds no subfolder.
                            index = strDbPath.IndexOf('\\');
                            if (index == -1) break;
                            string strDirName = strDbPath.Substring(0, index);
                            if (!Directory.Exists(strDestDirPath + '\\' + strDirName))
                            {
                                strDestDirPath = strDestDirPath + '\\' + strDirName;
                                System.IO.Directory.CreateDirectory(strDestDirPath);
                            }
                            else
                                strDestDirPath = strDestDirPath + '\\' + strDirName;
                            strDbPath = strDbPath.Remove(0, index + 1);
                        }

                    // Mode 1 is the only difference from ExportMboxesAs in the loop. After the
                    // loop, no mboxWriter is closed here.
                    ReadFolderStructure(k, 1, null, strDestDirPath, srcMboxFiles[k].ToString(), "");
                }

                // Chosen after the loop, so a cancel that broke the loop shows the stop text.
                string messageBoxText = "Conversion completed.";
                if (cancelRequested) messageBoxText = "Conversion stopped by user.";

                messageBoxText += "\n\nThe converted files have been created in: " + outputPathBox.Text.Trim();
                string strDir = outputPathBox.Text;

                // Buttons come back before the result and demo boxes are shown.
                EnableButtonsAfterRun();


                TopMostMessageBox.Show(messageBoxText, strMessageBoxCaption);
                if (blDemo)
                {

                    messageBoxText = "Demo only converts 25 emails in the package.\n\nPlease contact Contoso Tools\nto obtain the full version.";
                    TopMostMessageBox.Show(messageBoxText, strMessageBoxCaption);
                }




                // Opens the output folder as typed, only when it exists.
                if (Directory.Exists(strDir))
                    System.Diagnostics.Process.Start("explorer.exe", strDir);
                try
                {
                    // Start failures are swallowed, so they never show the error box of the outer
                    // catch.
                    System.Diagnostics.Process.Start(GetCompletionTarget(outputPathBox.Text.Trim()));
                }
                catch
                {
                }

            }
            catch (Exception e2) { MessageBox.Show(e2.Message); }
            return;
        }

        /// <summary>
        /// Same steps as ExportMboxesAs, with mode 5.
        /// </summary>
        private void ExportMboxesAsPdf()
        {
            try
            {
                // Cut point for the relative path: root length, with one more character for the
                // separator.
                int s = strSourceDirectory.Length;


                for (int k = 0; k < srcMboxFiles.Count; k++)
                {
                    // Checked before the demo limit and before any path work, so a cancel skips
                    // the whole next file.
                    if (cancelRequested) break;
                    if (blDemo)
                    {
                        // The demo limit counts files, not messages: the 26th entry and every
                        // later one are skipped.
                        if (k >= 25) break;
                    }
                    string strDbName = String.Empty;
                    // The base name computed here is derived from the full path;
                    // "C:\Box\Archive.mbox" gives "Archive".
                    int index = srcMboxFiles[k].ToString().LastIndexOf('\\');
                    if (index != -1)
                    {
                        strDbName = srcMboxFiles[k].ToString().Substring(index + 1);
                        index = strDbName.LastIndexOf('.');
                        if (index != -1) strDbName = strDbName.Substring(0, index);
                    }

                    string strDestDirPath = string.Empty;
                    string strSourceDirectoryName = string.Empty;

                    // With root "E:\Data\Mail" and output "F:\Pdf", every file lands under
                    // "F:\Pdf\Mail" or a subfolder of it.
                    index = strSourceDirectory.LastIndexOf('\\');
                    if (index != -1)
                    {
                        strSourceDirectoryName = strSourceDirectory.Substring(index + 1);
                        strDestDirPath = strSourceDirectoryName;
                        try
                        {
                            strDestDirPath = outputPathBox.Text + '\\' + strDestDirPath;
                            if (!Directory.Exists(strDestDirPath))
                            {
                                System.IO.Directory.CreateDirectory(strDestDirPath);
                            }
                        }
                        catch
                        {
                        }

                    }
                    else
                    {
                        strDestDirPath = outputPathBox.Text;
                    }


                    // Example: root "E:\Data\Mail" has s = 12, so "E:\Data\Mail\2021\x.mbox"
                    // yields "2021\x.mbox".
                    string strDbPath = srcMboxFiles[k].ToString().Substring(s + 1);

                    index = strSourceDirectory.LastIndexOf('\\');
                    if (index != -1)
                        while (index != -1)
                        {
                            // "2021\x.mbox" adds "2021" to the destination, then the remainder
                            // "x.mbox" has no backslash and the loop breaks.
                            index = strDbPath.IndexOf('\\');
                            if (index == -1) break;
                            string strDirName = strDbPath.Substring(0, index);
                            if (!Directory.Exists(strDestDirPath + '\\' + strDirName))
                            {
                                strDestDirPath = strDestDirPath + '\\' + strDirName;
                                System.IO.Directory.CreateDirectory(strDestDirPath);
                            }
                            else
                                strDestDirPath = strDestDirPath + '\\' + strDirName;
                            strDbPath = strDbPath.Remove(0, index + 1);
                        }

                    // Mode 5 with the folder built for this file; ReadFolderStructure is called
                    // once per source entry.
                    ReadFolderStructure(k, 5, null, strDestDirPath, srcMboxFiles[k].ToString(), "");
                }

                string messageBoxText = "Conversion completed.";
                // The stop text replaces the completion text whenever the flag is set, even if
                // every file was already processed.
                if (cancelRequested) messageBoxText = "Conversion stopped by user.";

                messageBoxText += "\n\nThe converted files have been created in: " + outputPathBox.Text.Trim();
                string strDir = outputPathBox.Text;

                EnableButtonsAfterRun();


                TopMostMessageBox.Show(messageBoxText, strMessageBoxCaption);
                if (blDemo)
                {

                    messageBoxText = "Demo only converts 25 emails in the package.\n\nPlease contact Contoso Tools\nto obtain the full version.";
                    TopMostMessageBox.Show(messageBoxText, strMessageBoxCaption);
                }

                // Explorer is started only for an existing folder, so a missing output path skips
                // it silently.
                if (Directory.Exists(strDir))
                {
                    System.Diagnostics.Process.Start("explorer.exe", strDir);
                }

                try
                {
                    // Starts the GetCompletionTarget result for the trimmed output text; any
                    // failure is ignored.
                    System.Diagnostics.Process.Start(GetCompletionTarget(outputPathBox.Text.Trim()));
                }
                catch
                {
                }

            }
            catch (Exception e2) { MessageBox.Show(e2.Message); }
            return;
        }

        /// <summary>
        /// Same steps as ExportMboxesAs, with mode 6.
        /// </summary>
        private void ExportMboxesAsTiff()
        {
            try
            {
                // Every entry must start with this root and a backslash, or the Substring below
                // throws and the run ends in the outer catch.
                int s = strSourceDirectory.Length;


                for (int k = 0; k < srcMboxFiles.Count; k++)
                {
                    // Cancellation is polled only here, between files.
                    if (cancelRequested) break;
                    if (blDemo)
                    {
                        // Demo cap of 25 files, the same as the other export loops.
                        if (k >= 25) break;
                    }
                    string strDbName = String.Empty;
                    int index = srcMboxFiles[k].ToString().LastIndexOf('\\');
                    if (index != -1)
                    {
                        strDbName = srcMboxFiles[k].ToString().Substring(index + 1);
                        index = strDbName.LastIndexOf('.');
                        if (index != -1) strDbName = strDbName.Substring(0, index);
                    }

                    string strDestDirPath = string.Empty;
                    string strSourceDirectoryName = string.Empty;

                    // When the root has a backslash, output goes to outputPathBox.Text plus the
                    // root's last segment. Otherwise it goes straight into outputPathBox.Text.
                    index = strSourceDirectory.LastIndexOf('\\');
                    if (index != -1)
                    {
                        strSourceDirectoryName = strSourceDirectory.Substring(index + 1);
                        strDestDirPath = strSourceDirectoryName;
                        try
                        {
                            strDestDirPath = outputPathBox.Text + '\\' + strDestDirPath;
                            if (!Directory.Exists(strDestDirPath))
                            {
                                System.IO.Directory.CreateDirectory(strDestDirPath);
                            }
                        }
                        catch
                        {
                        }

                    }
                    else
                    {
                        strDestDirPath = outputPathBox.Text;
                    }


                    // Relative path of this file under the root, including its file name.
                    string strDbPath = srcMboxFiles[k].ToString().Substring(s + 1);

                    index = strSourceDirectory.LastIndexOf('\\');
                    if (index != -1)
                        while (index != -1)
                        {
                            // Each directory segment is created under the destination in turn, so
                            // nested source folders are mirrored one level at a time.
                            index = strDbPath.IndexOf('\\');
                            if (index == -1) break;
                            string strDirName = strDbPath.Substring(0, index);
                            if (!Directory.Exists(strDestDirPath + '\\' + strDirName))
                            {
                                strDestDirPath = strDestDirPath + '\\' + strDirName;
                                System.IO.Directory.CreateDirectory(strDestDirPath);
                            }
                            else
                                strDestDirPath = strDestDirPath + '\\' + strDirName;
                            strDbPath = strDbPath.Remove(0, index + 1);
                        }

                    // Mode 6 for every file in this loop.
                    ReadFolderStructure(k, 6, null, strDestDirPath, srcMboxFiles[k].ToString(), "");
                }

                string messageBoxText = "Conversion completed.";
                if (cancelRequested) messageBoxText = "Conversion stopped by user.";

                messageBoxText += "\n\nThe converted files have been created in: " + outputPathBox.Text.Trim();
                // The folder opened later comes from the raw text box value, while the message
                // shows it trimmed.
                string strDir = outputPathBox.Text;

                EnableButtonsAfterRun();


                TopMostMessageBox.Show(messageBoxText, strMessageBoxCaption);
                if (blDemo)
                {

                    messageBoxText = "Demo only converts 25 emails in the package.\n\nPlease contact Contoso Tools\nto obtain the full version.";
                    TopMostMessageBox.Show(messageBoxText, strMessageBoxCaption);
                }

                // Explorer opens the output folder only when it exists on disk.
                if (Directory.Exists(strDir))
                {
                    System.Diagnostics.Process.Start("explorer.exe", strDir);
                }

                try
                {
                    // The completion target is started last, after both message boxes are closed.
                    System.Diagnostics.Process.Start(GetCompletionTarget(outputPathBox.Text.Trim()));
                }
                catch
                {
                }

            }
            catch (Exception e2) { MessageBox.Show(e2.Message); }
            return;
        }

        private void ArchiveExportToTarGz()
        {
            try
            {


                // Root length, used to strip the root plus its separator from each source path.
                int s = strSourceDirectory.Length;


                for (int k = 0; k < srcMboxFiles.Count; k++)
                {
                    // A cancel still lets the archiving step below run on whatever was written so
                    // far.
                    if (cancelRequested) break;
                    if (blDemo)
                    {
                        // In demo mode, at most 25 files are converted before archiving.
                        if (k >= 25) break;
                    }
                    string strDbName = String.Empty;
                    int index = srcMboxFiles[k].ToString().LastIndexOf('\\');
                    if (index != -1)
                    {
                        strDbName = srcMboxFiles[k].ToString().Substring(index + 1);
                        index = strDbName.LastIndexOf('.');
                        if (index != -1) strDbName = strDbName.Substring(0, index);
                    }

                    string strDestDirPath = string.Empty;
                    string strSourceDirectoryName = string.Empty;

                    // Builds the same destination tree as the other exports, so the archive
                    // mirrors the source folder layout.
                    index = strSourceDirectory.LastIndexOf('\\');
                    if (index != -1)
                    {
                        strSourceDirectoryName = strSourceDirectory.Substring(index + 1);
                        strDestDirPath = strSourceDirectoryName;
                        try
                        {
                            strDestDirPath = outputPathBox.Text + '\\' + strDestDirPath;
                            if (!Directory.Exists(strDestDirPath))
                            {
                                System.IO.Directory.CreateDirectory(strDestDirPath);
                            }
                        }
                        catch
                        {
                        }

                    }
                    else
                    {
                        strDestDirPath = outputPathBox.Text;
                    }


                    // A source path not longer than the root makes this throw, and the outer catch
                    // then skips archiving and all messages.
                    string strDbPath = srcMboxFiles[k].ToString().Substring(s + 1);

                    index = strSourceDirectory.LastIndexOf('\\');
                    if (index != -1)
                        while (index != -1)
                        {
                            // One directory segment per pass is appended to the destination and
                            // removed from strDbPath.
                            index = strDbPath.IndexOf('\\');
                            if (index == -1) break;
                            string strDirName = strDbPath.Substring(0, index);
                            if (!Directory.Exists(strDestDirPath + '\\' + strDirName))
                            {
                                strDestDirPath = strDestDirPath + '\\' + strDirName;
                                System.IO.Directory.CreateDirectory(strDestDirPath);
                            }
                            else
                                strDestDirPath = strDestDirPath + '\\' + strDirName;
                            strDbPath = strDbPath.Remove(0, index + 1);
                        }

                    // Mode 9 writes into the output folder tree that is packed and then deleted
                    // below.
                    ReadFolderStructure(k, 9, null, strDestDirPath, srcMboxFiles[k].ToString(), "");
                }



                // These locals stay empty if the try below fails before setting them; the report
                // then falls back to the output folder if it still exists.
                string strDestDirectory = String.Empty;
                string strTarGzAbsolutePath = String.Empty;
                string strTarGzPath = String.Empty;
                string strDestDirectoryOnly = String.Empty;
                int intLastIndex;

                // Any exception while archiving is swallowed, so the result box is still shown.
                try
                {

                    // The archive packs the whole output folder, including any files already in it
                    // before this run.
                    strTarGzPath = outputPathBox.Text;
                    strDestDirectoryOnly = String.Empty;

                    // Splits "D:\Out\Mail" into strDestDirectory "D:\Out" and strDestDirectoryOnly
                    // "Mail".
                    intLastIndex = strTarGzPath.LastIndexOf('\\');

                    if (intLastIndex != -1)
                    {
                        strDestDirectoryOnly = strTarGzPath.Substring(intLastIndex + 1);
                        strDestDirectory = strTarGzPath.Substring(0, intLastIndex);
                    }


                    // Called with -1 before archiving and with -2 only after the archive is
                    // written.
                    updateConvertingProgress(-1);
                    //Tar
                    Chilkat.Tar tar = new Chilkat.Tar();
                    // If unlocking fails, nothing is archived and the converted folder is kept.
                    bool success = tar.UnlockComponent("YOUR_CHILKAT_UNLOCK_CODE");

                    if (success)
                    {
                        // Entries are written in GNU tar format.
                        tar.WriteFormat = "gnu";
                        // Adds the output folder tree as the archive's root; on failure no archive
                        // is written and the folder stays.
                        success = tar.AddDirRoot(strTarGzPath);
                        if (success)
                        {
                            // Drops everything from the last dot, so "Mail.v2" becomes "Mail" and
                            // the archive path is "D:\Out\Mail.tar.gz". The archive is written next
                            // to the folder it packs, not inside it.
                            intLastIndex = strDestDirectoryOnly.LastIndexOf('.');
                            if (intLastIndex != -1) strDestDirectoryOnly = strDestDirectoryOnly.Remove(intLastIndex, strDestDirectoryOnly.Length - intLastIndex);
                            strTarGzAbsolutePath = strDestDirectory + "\\" + strDestDirectoryOnly + ".tar.gz";
                            success = tar.WriteTarGz(strTarGzAbsolutePath);
                            if (success)
                            {
                                // The converted folder is deleted recursively only after
                                // WriteTarGz reports success, so a failed write keeps the files on
                                // disk.
                                updateConvertingProgress(-2);
                                Directory.Delete(strTarGzPath, true);
                            }

                        }
                    }
                }
                catch
                { }


                // Same result text as the other exports, but the path appended comes from the
                // archive step.
                string messageBoxText = "Conversion completed.";
                if (cancelRequested) messageBoxText = "Conversion stopped by user.";

                // Reports the archive path rather than the output folder, because a successful
                // archive removes that folder. Without an archive the folder stays, and is reported.
                if (Directory.Exists(strTarGzPath)) strTarGzAbsolutePath = strTarGzPath;
                messageBoxText += "\n\nThe converted files have been created in: " + strTarGzAbsolutePath;
                string strDir = "";
                // Derives the folder to open from the reported path: the archive's parent when the
                // archive exists, otherwise the output folder's parent.
                string strFileDir = strTarGzAbsolutePath;

                int index2 = strFileDir.LastIndexOf('\\');
                if (index2 != -1)
                {
                    // Keeps the trailing backslash, so "D:\Out\Mail.tar.gz" gives "D:\Out\". strDir
                    // is set only when the archive path contains a backslash, and Explorer opens
                    // only in that case.
                    strDir = strFileDir.Substring(0);
                    strDir = strDir.Remove(index2 + 1);
                }

                // Buttons are re-enabled before any result box is shown.
                EnableButtonsAfterRun();


                TopMostMessageBox.Show(messageBoxText, strMessageBoxCaption);
                if (blDemo)
                {

                    messageBoxText = "Demo only converts 25 emails in the package.\n\nPlease contact Contoso Tools\nto obtain the full version.";
                    TopMostMessageBox.Show(messageBoxText, strMessageBoxCaption);
                }

                // Explorer opens the parent folder, for example "D:\Out\", only when it exists.
                if (Directory.Exists(strDir))
                    System.Diagnostics.Process.Start("explorer.exe", strDir);

                try
                {
                    // GetCompletionTarget still receives the output folder text, which may name
                    // the folder deleted above.
                    System.Diagnostics.Process.Start(GetCompletionTarget(outputPathBox.Text.Trim()));
                }
                catch
                {
                }
            }
            catch (Exception e2) { MessageBox.Show(e2.Message); }
            return;
        }



        private void ExportMboxesAsExcel()
        {
            try
            {
                // A failure creating the converter or setting Serial is swallowed, and the code
                // goes on to InitWord.
                try
                {
                    officeConverter = new SautinSoft.UseOffice();

                    officeConverter.Serial = "YOUR_USEOFFICE_SERIAL";
                }
                catch
                {
                }

                // Holds the InitWord result; it stays 0 if InitWord throws.
                int intOffice = 0;

                // Exceptions from InitWord are swallowed, and the run continues to the file loop.
                try
                {


                    // Word is started once before the loop and kept open for every file. It is
                    // closed after the loop, or in the outer catch on an exception.
                    intOffice = officeConverter.InitWord();


                    // A return value of 4 shows the Word-required message and leaves the method
                    // before any file is read.
                    if (intOffice == 4)
                    {
                        string strMessage = "Microsoft Word is required for this conversion. Please try another conversion format.";
                        TopMostMessageBox.Show(strMessage, strMessageBoxCaption);
                        return;
                    }
                }
                catch
                {
                }


                // Root length for cutting relative paths, as in the other exports.
                int s = strSourceDirectory.Length;


                for (int k = 0; k < srcMboxFiles.Count; k++)
                {
                    // A cancel breaks out to the CloseWord call below, so Word is still closed.
                    if (cancelRequested) break;
                    if (blDemo)
                    {
                        // Demo runs stop after 25 files, and Word is closed afterwards.
                        if (k >= 25) break;
                    }
                    string strDbName = String.Empty;
                    int index = srcMboxFiles[k].ToString().LastIndexOf('\\');
                    if (index != -1)
                    {
                        strDbName = srcMboxFiles[k].ToString().Substring(index + 1);
                        index = strDbName.LastIndexOf('.');
                        if (index != -1) strDbName = strDbName.Substring(0, index);
                    }

                    string strDestDirPath = string.Empty;
                    string strSourceDirectoryName = string.Empty;

                    // Top folder named after the root's last segment, e.g. root "C:\Pst" with
                    // output "D:\X" gives "D:\X\Pst".
                    index = strSourceDirectory.LastIndexOf('\\');
                    if (index != -1)
                    {
                        strSourceDirectoryName = strSourceDirectory.Substring(index + 1);
                        strDestDirPath = strSourceDirectoryName;
                        try
                        {
                            strDestDirPath = outputPathBox.Text + '\\' + strDestDirPath;
                            if (!Directory.Exists(strDestDirPath))
                            {
                                System.IO.Directory.CreateDirectory(strDestDirPath);
                            }
                        }
                        catch
                        {
                        }

                    }
                    else
                    {
                        strDestDirPath = outputPathBox.Text;
                    }


                    // Requires each file path to start with strSourceDirectory plus one separator.
                    // A shorter entry ends the run, and Word is then closed in the outer catch.
                    string strDbPath = srcMboxFiles[k].ToString().Substring(s + 1);

                    // Mirrors each source subfolder under the destination before the file is
                    // passed on.
                    index = strSourceDirectory.LastIndexOf('\\');
                    if (index != -1)
                        while (index != -1)
                        {
                            index = strDbPath.IndexOf('\\');
                            if (index == -1) break;
                            string strDirName = strDbPath.Substring(0, index);
                            if (!Directory.Exists(strDestDirPath + '\\' + strDirName))
                            {
                                strDestDirPath = strDestDirPath + '\\' + strDirName;
                                System.IO.Directory.CreateDirectory(strDestDirPath);
                            }
                            else
                                strDestDirPath = strDestDirPath + '\\' + strDirName;
                            strDbPath = strDbPath.Remove(0, index + 1);
                        }

                    // Mode 7 is passed, and Word stays open across all of these calls.
                    ReadFolderStructure(k, 7, null, strDestDirPath, srcMboxFiles[k].ToString(), "");
                }

                // Reached when the loop ends or breaks. An exception inside the loop goes to the
                // outer catch, which closes Word instead. Failures closing Word are ignored so the
                // result is still reported.
                try
                {
                    officeConverter.CloseWord();
                }
                catch
                {
                }
                // Word is closed before the result box appears.
                string messageBoxText = "Conversion completed.";
                if (cancelRequested) messageBoxText = "Conversion stopped by user.";

                messageBoxText += "\n\nThe converted files have been created in: " + outputPathBox.Text.Trim();
                string strDir = outputPathBox.Text;

                // Buttons come back before the message boxes.
                EnableButtonsAfterRun();


                TopMostMessageBox.Show(messageBoxText, strMessageBoxCaption);
                if (blDemo)
                {

                    messageBoxText = "Demo only converts 25 emails in the package.\n\nPlease contact Contoso Tools\nto obtain the full version.";


                    TopMostMessageBox.Show(messageBoxText, strMessageBoxCaption);


                }

                // Opens the output folder in Explorer only when it exists.
                if (System.IO.Directory.Exists(strDir))
                {
                    System.Diagnostics.Process.Start("explorer.exe", strDir);
                }

                try
                {
                    // Start failures are ignored here, so they never reach the outer catch that
                    // closes Word.
                    System.Diagnostics.Process.Start(GetCompletionTarget(outputPathBox.Text.Trim()));
                }
                catch
                {
                }

            }
            catch (Exception e2)
            {
                // Any exception from the outer try closes Word first, ignoring close failures,
                // then shows only the exception text.
                try { officeConverter.CloseWord(); } catch { }
                MessageBox.Show(e2.Message);
            }
            return;
        }
        /// <summary>
        /// Same steps as ExportMboxesAsExcel, with mode 8 and an explicit while loop over k.
        /// </summary>
        private void ExportMboxesAsRtf()
        {
            try
            {
                // Creates a new converter for each run and assigns it to the shared
                // officeConverter field. A failure here is swallowed.
                try
                {
                    officeConverter = new SautinSoft.UseOffice();

                    officeConverter.Serial = "YOUR_USEOFFICE_SERIAL";
                }
                catch
                {
                }

                int intOffice = 0;

                try
                {


                    // Starts Word before any file is read; the same instance serves every file in
                    // the loop.
                    intOffice = officeConverter.InitWord();


                    // A return value of 4 ends the method here with a message, before the loop.
                    if (intOffice == 4)
                    {
                        string strMessage = "Microsoft Word is required for this conversion. Please try another conversion format.";
                        TopMostMessageBox.Show(strMessage, strMessageBoxCaption);
                        return;
                    }
                }
                catch
                {
                }
                // Root length; each path is cut after the root and one separator character.
                int s = strSourceDirectory.Length;
                // k is advanced only at the end of the body, so a break leaves k on the first file
                // that was not converted.
                int k = 0;

                while (k < srcMboxFiles.Count)
                {

                    // A cancel is seen only between files, and the loop then falls through to
                    // CloseWord.
                    if (cancelRequested) break;
                    if (blDemo)
                    {
                        // Demo cap: once k reaches 25, the loop stops.
                        if (k >= 25) break;
                    }
                    string strDbName = String.Empty;
                    // Base name without extension, e.g. "Inbox.mbox" gives "Inbox".
                    int index = srcMboxFiles[k].ToString().LastIndexOf('\\');
                    if (index != -1)
                    {
                        strDbName = srcMboxFiles[k].ToString().Substring(index + 1);
                        index = strDbName.LastIndexOf('.');
                        if (index != -1) strDbName = strDbName.Substring(0, index);
                    }

                    string strDestDirPath = string.Empty;
                    string strSourceDirectoryName = string.Empty;

                    index = strSourceDirectory.LastIndexOf('\\');
                    // With a backslash in the root, output goes under a folder named after its
                    // last segment; without one, it goes straight into the output folder.
                    if (index != -1)
                    {
                        strSourceDirectoryName = strSourceDirectory.Substring(index + 1);
                        strDestDirPath = strSourceDirectoryName;
                        try
                        {
                            strDestDirPath = outputPathBox.Text + '\\' + strDestDirPath;
                            if (!Directory.Exists(strDestDirPath))
                            {
                                System.IO.Directory.CreateDirectory(strDestDirPath);
                            }
                        }
                        catch
                        {
                        }
                    }
                    else
                    {
                        strDestDirPath = outputPathBox.Text;
                    }


                    // Relative path under the root. If the entry does not extend past the root,
                    // this throws and the outer catch closes Word.
                    string strDbPath = srcMboxFiles[k].ToString().Substring(s + 1);

                    index = strSourceDirectory.LastIndexOf('\\');
                    if (index != -1)
                        while (index != -1)
                        {
                            // Appends one directory per pass and creates it when missing; the file
                            // name left at the end is not used as a folder.
                            index = strDbPath.IndexOf('\\');
                            if (index == -1) break;
                            string strDirName = strDbPath.Substring(0, index);
                            if (!Directory.Exists(strDestDirPath + '\\' + strDirName))
                            {
                                strDestDirPath = strDestDirPath + '\\' + strDirName;
                                System.IO.Directory.CreateDirectory(strDestDirPath);
                            }
                            else
                                strDestDirPath = strDestDirPath + '\\' + strDirName;
                            strDbPath = strDbPath.Remove(0, index + 1);
                        }

                    // Mode 8 for this file, using the destination folder built above.
                    ReadFolderStructure(k, 8, null, strDestDirPath, srcMboxFiles[k].ToString(), "");
                    // Without this increment, the loop would convert the same file forever.
                    k++;
                }

                // Runs only if the loop finished or broke; after an exception in the loop the outer
                // catch closes Word. Close failures are ignored.
                try
                {
                    officeConverter.CloseWord();
                }
                catch
                {
                }

                // The stop text wins whenever cancelRequested is set.
                string messageBoxText = "Conversion completed.";
                if (cancelRequested) messageBoxText = "Conversion stopped by user.";
                messageBoxText += "\n\nThe converted files have been created in: " + outputPathBox.Text.Trim();
                string strDir = outputPathBox.Text;

                // Buttons are re-enabled after Word is closed and before any message box.
                EnableButtonsAfterRun();

                TopMostMessageBox.Show(messageBoxText, strMessageBoxCaption);
                if (blDemo)
                {

                    messageBoxText = "Demo only converts 25 emails in the package.\n\nPlease contact Contoso Tools\nto obtain the full version.";
                    TopMostMessageBox.Show(messageBoxText, strMessageBoxCaption);
                }

                // Explorer opens only for an existing output folder.
                if (Directory.Exists(strDir))
                {
                    System.Diagnostics.Process.Start("explorer.exe", strDir);
                }

                try
                {
                    // Failures starting the completion target are ignored.
                    System.Diagnostics.Process.Start(GetCompletionTarget(outputPathBox.Text.Trim()));
                }
                catch
                {
                }
            }
            catch (Exception e2)
            {
                // Closes Word on any exception from the outer try, ignoring close failures, then
                // shows the exception text.
                try { officeConverter.CloseWord(); } catch { }
                MessageBox.Show(e2.Message);
            }
            return;
        }


    }
}
