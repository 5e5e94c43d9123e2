/*
 * Exports a list of mailbox files under a source directory into Unicode PST stores, and detects
 * and unpacks gzip input. ExportMboxesToPst either writes everything into one store at the output
 * path or, when splitting is on, opens a new store whenever the first directory below the source
 * directory changes from one file to the next. For each file it rebuilds the file's relative
 * directories as nested PST folders and passes the deepest one to ReadFolderStructure.
 * TryUncompressGzip reports its outcome through the shared blCompress field, not through its
 * return value.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;

namespace QuadeRio
{
    public partial class frmMainControl : Form
    {
        private void ExportMboxesToPst()
        {
            try
            {
                bool isPSTMDB = false;
                string strCurrentPST = string.Empty;
                string strBase = string.Empty;
                // nIndex marks where the source directory ends inside each file path, so the
                // segment that starts right after it is the file's first subdirectory.
                int nIndex = strSourceDirectory.Length;

                int nStepIndex;
                try
                {
                    // Example: with source "C:\Mail" (length 7) and file
                    // "C:\Mail\Work\Inbox\a.mbox", the next backslash after index 8 is at 12, so
                    // strBase becomes Substring(8, 4) = "Work".
                    nStepIndex = srcMboxFiles[0].ToString().IndexOf('\\', nIndex+1);
                    if( nStepIndex != -1 ) 
                    {
                        strBase = srcMboxFiles[0].ToString().Substring(nIndex+1, nStepIndex - nIndex - 1);
                    }
                }
                catch {}

                if( this.splitPstCheckBox.Checked ) 
                {
                    // If splitting is on but the first file sits directly in the source directory,
                    // strBase stays empty and the whole run falls back to a single store.
                    if( strBase == string.Empty) isPSTMDB = true;
                }
                if ( !this.splitPstCheckBox.Checked || isPSTMDB ) 
                {
                    // In single-store mode the store is created once, before the loop, and every
                    // file is written into it.
                    OutputStorage = Aspose.Email.Outlook.Pst.PersonalStorage.Create(this.outputPathBox.Text.Trim(), Aspose.Email.Outlook.Pst.FileFormatVersion.Unicode);
                    OutputStorage.Store.ChangeDisplayName(saveFileDialog.FileName);
                }

                //iterate through all the selected directories
                for(int i = 0; i < srcMboxFiles.Count; i++)
                {
                    // Cancellation is checked once per file, and demo mode stops after the first
                    // 25 files.
                    if(cancelRequested || ( blDemo && i >= 25) ) 
                    {
                        break;
                    }
                    try
                    {
                        if ( !isPSTMDB )
                            if( this.splitPstCheckBox.Checked ) 
                            {
                                // nIndex is reset for each file because the previous iteration may
                                // have moved it past that file's base directory.
                                nIndex = strSourceDirectory.Length;

                                nStepIndex = srcMboxFiles[i].ToString().IndexOf('\\', nIndex+1);
                                if( nStepIndex != -1 ) 
                                {
                                    strBase = srcMboxFiles[i].ToString().Substring(nIndex+1, nStepIndex - nIndex - 1);
                                    // Moving nIndex past the base directory keeps that directory
                                    // out of the PST folder path, since in split mode it names the
                                    // store itself.
                                    nIndex = nStepIndex;
                                }
                            }
                    }
                    catch {}

                    Aspose.Email.Outlook.Pst.FolderInfo oFolderInfo = null;
                    int nPos = 0;
                    if( this.splitPstCheckBox.Checked && !isPSTMDB) 
                    {
                        try 
                        {
                            // A new store is opened only when the base directory differs from the
                            // previous file's, so one store collects a run of adjacent files that
                            // share a base.
                            if( strBase != strCurrentPST)
                            {
                                strCurrentPST = strBase;
                                // The current store is disposed before OutputStorage is replaced
                                // by the next one.
                                if( OutputStorage != null ) OutputStorage.Dispose();

                                // The last four characters of the output path are cut off, and the
                                // base directory name is inserted before a localized ending is
                                // appended.
                                string outputpst = this.outputPathBox.Text.Substring(0, this.outputPathBox.Text.Length-4);
                                outputpst = outputpst + ResourceStrings.LocalizedStrings.GetString(78) + strBase + ResourceStrings.LocalizedStrings.GetString(758);
                                string pstDisplayName = saveFileDialog.FileName + ResourceStrings.LocalizedStrings.GetString(78) + strBase;

                                OutputStorage = Aspose.Email.Outlook.Pst.PersonalStorage.Create(outputpst.Trim(), Aspose.Email.Outlook.Pst.FileFormatVersion.Unicode);
                                OutputStorage.Store.ChangeDisplayName(pstDisplayName);
                                oFolderInfo = OutputStorage.RootFolder;
                            }
                            else oFolderInfo = OutputStorage.RootFolder;
                        }
                        catch { throw; }
                    }
                    else 
                    {
                        //Get the last directory name in the full path
                        string strMBoxFile = string.Empty;
                        // Without splitting, every file goes under a top-level folder named after
                        // the last segment of the source directory.
                        nPos = strSourceDirectory.LastIndexOf('\\');
                        if (nPos != -1)
                        {
                            strMBoxFile = strSourceDirectory.Substring(nPos+1);
                            try 
                            {
                                oFolderInfo = OutputStorage.CreatePredefinedFolder(strMBoxFile, Aspose.Email.Outlook.Pst.StandardIpmFolder.Appointments);
                            }
                            catch 
                            {
                                // If creating that folder throws, for example on the second and
                                // later files, the existing predefined folder is reused.
                                oFolderInfo = OutputStorage.GetPredefinedFolder(Aspose.Email.Outlook.Pst.StandardIpmFolder.Appointments);
                            }
                        }
                        else
                        {
                            oFolderInfo = OutputStorage.CreatePredefinedFolder(ResourceStrings.LocalizedStrings.GetString(767), Aspose.Email.Outlook.Pst.StandardIpmFolder.Appointments);
                        }
                    }

                    // In the earlier example, the split path gives "Inbox\a.mbox" here, while
                    // without splitting nIndex is still 7 and this gives "Work\Inbox\a.mbox".
                    string strMBoxSubPath = srcMboxFiles[i].ToString().Substring(nIndex+1);
                    nPos = strSourceDirectory.LastIndexOf('\\');
                    if (nPos != -1)
                    {
                        // Each pass takes one directory segment, reuses a subfolder with that name
                        // or adds one, and steps into it; the final segment, the file name, has no
                        // backslash after it and ends the loop.
                        while( nPos != -1)
                        {
                            nPos = strMBoxSubPath.IndexOf('\\');
                            if( nPos != -1 ) {}
                            else break;
                            
                            string strFolder = strMBoxSubPath.Substring(0,nPos);
                            Aspose.Email.Outlook.Pst.FolderInfo oSubFolderInfo = oFolderInfo.GetSubFolder(strFolder);
                            if( oSubFolderInfo == null) oFolderInfo = oFolderInfo.AddSubFolder(strFolder);
                            else oFolderInfo = oSubFolderInfo;

                            strMBoxSubPath = strMBoxSubPath.Remove(0, nPos+1);
                        }
                    }

                    //Read the complete folder stucture
                    ReadFolderStructure(i, 0, oFolderInfo, "", srcMboxFiles[i].ToString(), "");
                }
                // The last open store is disposed after the loop, whether it ended normally or by
                // cancellation.
                OutputStorage.Dispose();

                string strIndication;
                if( cancelRequested == true ) 
                    strIndication = ResourceStrings.LocalizedStrings.GetString(318);
                else
                    strIndication = ResourceStrings.LocalizedStrings.GetString(357);

                string strPSTPath = this.outputPathBox.Text.Trim();
                if( this.splitPstCheckBox.Checked && !isPSTMDB) 
                {
                    // In split mode the reported path is the output path without its last four
                    // characters plus a localized suffix, because no single file has that exact
                    // name.
                    strPSTPath = strPSTPath.Substring(0, strPSTPath.Length-4);
                    strPSTPath += ResourceStrings.LocalizedStrings.GetString(778);
                }
                strIndication += ResourceStrings.LocalizedStrings.GetString(426) + strPSTPath;

                string strCurrentPath = string.Empty;
                int nCurrentPos = this.outputPathBox.Text.LastIndexOf('\\');
                if( nCurrentPos != -1 )
                {
                    strCurrentPath = this.outputPathBox.Text.Substring(0);
                    // Only the part up to and including the last backslash is kept, which gives
                    // the output file's directory.
                    strCurrentPath = strCurrentPath.Remove(nCurrentPos+1);
                }

                EnableButtonsAfterRun();

                TopMostMessageBox.Show(strIndication, strMessageBoxCaption);

                if(blDemo)
                {
                    strIndication = ResourceStrings.LocalizedStrings.GetString(493);
                    TopMostMessageBox.Show(strIndication, strMessageBoxCaption);
                }
                if( Directory.Exists (strCurrentPath))
                {
                    // The output directory is quoted so that paths with spaces reach the started
                    // process as one argument.
                    Process.Start(ResourceStrings.LocalizedStrings.GetString(733), "\"" + strCurrentPath + "\"");
                }

                try
                {
                    // Any failure when starting the completion target is ignored, since the export
                    // is already finished.
                    Process.Start(this.GetCompletionTarget(this.outputPathBox.Text.Trim()));
                }
                catch
                {
                }
            }
            catch(Exception ex) 
            {
                // On any error the open store is disposed and the buttons are enabled again so the
                // user can retry.
                if( OutputStorage != null ) OutputStorage.Dispose();
                MessageBox.Show(ex.Message);
                EnableButtonsAfterRun();
            }
        }

        //This function will uncompress a file
        private bool TryUncompressGzip(string strCompressedFile)
        {
            try
            {
                // The flag is reset first so that a result from an earlier file can't carry over
                // when this file is not checked or the check fails.
                blCompress = false;
                if(this.blChilkatSuccess == true)
                {
                    byte[] bBuffer = null;
                    FileStream oFileStream = new FileStream(strCompressedFile, FileMode.Open, FileAccess.Read);
                    BinaryReader oBinaryReader = new BinaryReader(oFileStream);
                    long nSourceFileSize = new FileInfo(strCompressedFile).Length;

                    // Files of at least 5 bytes are checked; ReadBytes returns fewer than 10 bytes
                    // on short files, but indexes 0 to 2 are always present here.
                    if(nSourceFileSize >= 5)
                    {
                        bBuffer = oBinaryReader.ReadBytes(10);
                        // 1F 8B followed by 8 is the gzip signature with the deflate method, as
                        // defined for the gzip format.
                        if(bBuffer[0] == 0x1F && bBuffer[1] == 0x8B && bBuffer[2]== 8)  // .GZ FILE
                            blCompress = true;
                    }
                    // The stream is closed before decompression, which opens the same file again.
                    oFileStream.Close();

                    if(blCompress == true)
                    {
                        string strTempDir = System.IO.Path.GetTempPath();
                        strTempDir += ResourceStrings.LocalizedStrings.GetString(793);
                        // Any file left at the temporary target path is deleted first, so the
                        // output is written to a path that no longer holds an older file.
                        if(System.IO.File.Exists(strTempDir)) File.Delete(strTempDir);
                        bool blReturn = GzipTool.UncompressFile(strCompressedFile, strTempDir);
                        // If decompression fails, the flag is cleared so that callers go on
                        // reading the original file.
                        if(!blReturn) blCompress = false;
                    }
                }
            }
            catch { blCompress = false; }
            // Always returns true, even after a failure; blCompress tells whether the file was
            // gzip and has been unpacked.
            return true;
        }
    }
}
