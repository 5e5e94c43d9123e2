using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Text;
using System.Windows.Forms;
using Aspose.Email.Formats;
using Aspose.Email.Mail;
using Aspose.Email.Mime;
using Aspose.Email.Outlook;
using Aspose.Email.Outlook.Pst;
using Aspose.Email.Formats.Mbox;
using NReco.PdfGenerator;
using iTextSharp.text.pdf;
using iTextSharp.text;

namespace QuadeRio
{
    #region "Main class"

    public partial class frmMainControl : System.Windows.Forms.Form
    {
        #region  "Browsing the MaildirX or NSF folder"

        #region  "Reading folders structure"

        ///--------------------------------------------------------------------------------
        /// <summary>
        ///     Reading the folder and subfolders structure.</summary>
        /// <param name="num">
        ///     Message ID</param>
        /// <param name="iSavingType">
        ///     Destination type</param>
        /// <param name="folderInfo_Write">
        ///     Temporary PST folders for loading messages</param>
        /// <param name="folderPath">
        ///     Current folder path</param>
        /// <param name="strTreePath">
        ///     Current folder tree path for creating a folder structure for Outlook PST file</param>
        /// <param name="strCurrentFolder">
        ///     Current folder name for creating a folder structure for Lotus Notes NSF file</param>
        ///--------------------------------------------------------------------------------
        public void ReadFolderStructure(int num, int iSavingType, Aspose.Email.Outlook.Pst.FolderInfo folderInfo_Write, string folderPath, string strTreePath, string strCurrentFolder)
        {
            // Catch-all for the whole conversion of one message. The method returns nothing, so
            // the caller cannot tell a converted message from a skipped one. Any partial output
            // already written, such as a temporary file in folderPath, stays where it is.
            try
            {
                // Path shortening runs in its own try so that a failure here, for example a null
                // strTreePath, never stops the conversion. In that case tempPath keeps whatever
                // value an earlier call left in it.
                try
                {
                    // Common - If the file path is too long, it can bring the exception of overflowing buffer, so I limited the length for 40 finally. 

                    int iSubs = strTreePath.LastIndexOf('\\');


                    // A tree path with no backslash has no parent part, so tempPath is left
                    // untouched for this message.
                    if (iSubs != -1)
                    {
                        // Keeps only the parent part of the source path, dropping the message file
                        // name after the last backslash.
                        string strFTreePath = strTreePath.Substring(0, iSubs);

                        // The cap is 40 characters before the prefix is added. A 52-character
                        // parent loses its first 12 characters, and after "..\" is added the
                        // stored value is 43 characters long.
                        if (strFTreePath.Length > 40)
                        {
                            // Remove(0, Length - 40) keeps the rightmost 40 characters, so the
                            // deepest folder names, which identify the location best, survive the
                            // cut.
                            strFTreePath = strFTreePath.Remove(0, strFTreePath.Length - 40);
                            strFTreePath = ("..\\") + strFTreePath;
                        }

                        // tempPath is a form field rather than a local, so the shortened value
                        // outlives this call and is visible to other members of the form.
                        tempPath = strFTreePath;
                    }
                }
                catch
                {
                }


                // The MBOX writer is prepared before the message is loaded. A switch to a new
                // .mbox file therefore happens even when the message that triggered it later fails
                // to load.
                if (iSavingType == 4)  //MBOX
                {
                    // Starts empty, so a folderPath without any backslash yields the file name
                    // ".mbox" directly under folderPath.
                    string strcFolderName = string.Empty;
                    // The last segment of the destination folder becomes the MBOX file's base
                    // name.
                    int strcsubs = folderPath.LastIndexOf('\\');

                    if (strcsubs != -1)
                        strcFolderName = folderPath.Substring(strcsubs + 1);

                    // For folderPath "D:\Out\Inbox" this gives "D:\Out\Inbox\Inbox.mbox", so each
                    // destination folder collects its messages in one file named after itself.
                    string strcfileName = folderPath + "\\" + strcFolderName + ".mbox";

                    // Consecutive messages bound for the same folder reuse the open writer. A new
                    // writer is created only on the first MBOX message or when the computed file
                    // name differs from the one in mboxFileName.
                    if (mboxWriter == null || strcfileName != mboxFileName)
                    {
                        // The previous writer is disposed before being replaced, which finishes
                        // the earlier folder's file before another one is opened.
                        if (mboxWriter != null)
                        {
                            mboxWriter.Dispose();
                            // Clearing the field right after Dispose means a failure in the
                            // constructor below leaves mboxWriter null rather than pointing at a
                            // disposed writer, and the next call then tries to create one again.
                            mboxWriter = null;
                        }

                        // The new writer and its file name are kept in fields so later calls can
                        // reuse them. This method never disposes the last writer it opens, so that
                        // writer stays open in mboxWriter after the call returns.
                        mboxWriter = new Aspose.Email.Formats.Mbox.MboxrdStorageWriter(strcfileName, false);
                        // mboxFileName is updated only after the constructor succeeds, so the
                        // comparison above always refers to the file of the writer actually held.
                        mboxFileName = strcfileName;
                    }
                }



                //Progress count
                try
                {
                    // Progress is reported before the message is loaded, so every attempted
                    // message advances the count, including ones that later fail and are skipped.
                    updateConvertingProgress(num);

                    // The source message path is loaded as is unless the decompression step below
                    // provides a replacement.
                    string strNew = strTreePath;

                    //Using Mbox Style, it becomes uncompressed.
                    try
                    {
                        // blCompress is read right after TryUncompressGzip. When it is true and a
                        // file named Temp.eml exists in the system temp folder, that file is
                        // loaded instead of the original. Any failure in this step is ignored, and
                        // the original path is used.
                        TryUncompressGzip(strNew);

                        if (blCompress == true)
                        {
                            // GetTempPath already ends with a separator, so adding "\Temp.eml"
                            // produces a doubled backslash, which Windows path handling accepts.
                            string strTemp = Path.GetTempPath();
                            strTemp += "\\Temp.eml";

                            // The existence check guards against loading a missing file when the
                            // flag is set but no decompressed copy was produced.
                            if (File.Exists(strTemp) == true)
                                strNew = strTemp;
                        }
                    }
                    catch
                    {
                    }

                    // From here on, a load or conversion failure falls through to the catch-all
                    // below, and the message produces no output.
                    MailMessage mailMessage = MailMessage.Load(strNew);
                    // This MAPI form of the raw loaded message is the one the PST branch adds and
                    // the one the Notes branch reads its subject, recipients and HTML body from.
                    MapiMessage mapiMessage = MapiMessage.FromMailMessage(mailMessage);
                    // The interpreter is chosen by the MAPI message class, so messages of
                    // different classes are turned back into a MailMessage by different
                    // interpreters.
                    MailMessageInterpretor objInterpretor = MailMessageInterpretorFactory.Instance.GetIntepretor(mapiMessage.MessageClass);
                    // mailMessage is replaced by the interpreted result, which is what every
                    // file-based branch below saves. A saving type that matches no branch loads
                    // and interprets the message but writes nothing.
                    mailMessage = objInterpretor.Interpret(mapiMessage);

                    if (iSavingType == 0) //MSG (Transform the MBOX items to MSG formatted in Outlook PST)
                    {
                        // The message goes straight into the PST folder supplied by the caller. No
                        // file name is built, so none of the naming or fallback logic used by the
                        // other branches applies here.
                        folderInfo_Write.AddMessage(mapiMessage);
                    }
                    else
                    {
                        if (iSavingType == 1) //MSG (by Plain Aspose - Localized)
                        {
                            string strNewSubject = string.Empty;
                            string strNewFilename = string.Empty;

                            // BuildMessageFileName supplies the base name from the message, its
                            // number and the source path. The MSG, HTML, EML, PDF, TIFF, RTF and
                            // Excel outputs all start from it.
                            strNewSubject = BuildMessageFileName(mailMessage, num, strTreePath);

                            // First choice is the plain base name with a .msg extension in the
                            // destination folder.
                            strNewFilename = folderPath + "\\" + strNewSubject + ".msg";

                            // If that name is taken, the message number is added: "Re_ Plan.msg"
                            // becomes "Re_ Plan_17.msg" for message 17. This second name is not
                            // checked for existence.
                            if (File.Exists(strNewFilename) == true)
                            {
                                strNewFilename = string.Empty;
                                strNewFilename = folderPath + "\\" + strNewSubject + "_" + num.ToString() + ".msg";
                            }


                            // Probes whether the chosen name can be created on disk. Invalid
                            // characters or an over-long path make File.Create throw, and the
                            // exception is swallowed so the check below decides.
                            try
                            {
                                using (System.IO.FileStream FileNew = System.IO.File.Create(strNewFilename)) { System.IO.File.Create(strNewFilename).Close(); }
                            }
                            catch
                            {
                            }

                            // A file that now exists proves the name works. It is deleted so the
                            // real save can write there. If no file exists, the bare number is
                            // used instead, for example "17.msg".
                            if (System.IO.File.Exists(strNewFilename) == true)
                                System.IO.File.Delete(strNewFilename);
                            else
                                strNewFilename = folderPath + "\\" + num.ToString() + ".msg";

                            // DefaultMsgUnicode writes a Unicode MSG, so non-ASCII subjects and
                            // bodies are kept in the saved file.
                            mailMessage.Save(strNewFilename, SaveOptions.DefaultMsgUnicode);
                        }
                        else if (iSavingType == 3) //HTML with a header table, or EML in Mhtml format
                        {
                            // Under saving type 3, selectedMode 7 switches from HTML output to an
                            // MHTML-encoded .eml. The naming steps match the MSG branch, with the
                            // suffix "_Mhtml.eml".
                            if (selectedMode == 7) //Save EML as Mhtml format
                            {
                                string strNewSubject = string.Empty;
                                string strNewFilename = string.Empty;

                                strNewSubject = BuildMessageFileName(mailMessage, num, strTreePath);

                                strNewFilename = folderPath + "\\" + strNewSubject + "_Mhtml.eml";

                                if (File.Exists(strNewFilename) == true)
                                {
                                    strNewFilename = string.Empty;
                                    strNewFilename = folderPath + "\\" + strNewSubject + "_" + num.ToString() + "_Mhtml.eml";
                                }


                                try
                                {
                                    using (System.IO.FileStream FileNew = System.IO.File.Create(strNewFilename)) { System.IO.File.Create(strNewFilename).Close(); }
                                }
                                catch
                                {
                                }

                                if (System.IO.File.Exists(strNewFilename) == true)
                                    System.IO.File.Delete(strNewFilename);
                                else
                                    strNewFilename = folderPath + "\\" + num.ToString() + "_Mhtml.eml";

                                // DefaultMhtml writes the message as MHTML while keeping the .eml
                                // extension chosen above.
                                mailMessage.Save(strNewFilename, SaveOptions.DefaultMhtml);

                                // Returns straight away so the HTML steps below are not also run
                                // for this message. Returning from inside the try does not skip
                                // the surrounding catch blocks' behaviour, since nothing follows
                                // this branch.
                                return;
                            }

                            // The interpreted message is first written as a temporary MSG in the
                            // destination folder and reloaded below. The HTML is rendered from
                            // this round-tripped copy rather than from mailMessage itself. The
                            // file name holds the message number, so parallel temp files from
                            // different messages do not share a name.
                            string strTempfile = folderPath + "\\" + "Temp_" + num.ToString() + ".msg";
                            // This save sits outside the inner try, so a failure here is handled
                            // by the outer catch and no HTML is produced.
                            mailMessage.Save(strTempfile, SaveOptions.DefaultMsgUnicode);

                            try
                            {
                                // mmNNew is the reloaded copy. Its header fields fill the table
                                // below, and it is the message whose HTML is saved.
                                MailMessage mmNNew = MailMessage.Load(strTempfile);

                                string strNewSubject = string.Empty;
                                string strNewFilename = string.Empty;

                                // The file name is built from the interpreted mailMessage, while
                                // the header table below reads from the reloaded mmNNew.
                                strNewSubject = BuildMessageFileName(mailMessage, num, strTreePath);

                                // The HTML output gets the suffix "_html.html", and a collision
                                // adds the number before it, such as "Plan_17_html.html".
                                strNewFilename = folderPath + "\\" + strNewSubject + "_html.html";

                                if (File.Exists(strNewFilename) == true)
                                {
                                    strNewFilename = string.Empty;
                                    strNewFilename = folderPath + "\\" + strNewSubject + "_" + num.ToString() + "_html.html";
                                }


                                // Same create-then-check probe as in the MSG branch, with
                                // "17_html.html" as the fallback name.
                                try
                                {
                                    using (System.IO.FileStream FileNew = System.IO.File.Create(strNewFilename)) { System.IO.File.Create(strNewFilename).Close(); }
                                }
                                catch
                                {
                                }

                                if (System.IO.File.Exists(strNewFilename) == true)
                                    System.IO.File.Delete(strNewFilename);
                                else
                                    strNewFilename = folderPath + "\\" + num.ToString() + "_html.html";

                                // Aspose renders the body as an HTML file. That file is reread and
                                // rewritten below with the header table in front.
                                mmNNew.Save(strNewFilename, SaveOptions.DefaultHtml);

                                // The temporary MSG is removed only after the HTML save succeeds.
                                // An earlier failure leaves it in the destination folder.
                                if (File.Exists(strTempfile) == true)
                                    File.Delete(strTempfile);

                                // The rendered HTML is kept as raw bytes and decoded as UTF-8 when
                                // it is joined to the header.
                                Byte[] byHtm = File.ReadAllBytes(strNewFilename);

                                // A MAPI view of the reloaded message gives access to the
                                // attachment naming properties used next.
                                MapiMessage mapiNewMessage = MapiMessage.FromMailMessage(mmNNew);

                                string strAttachmentNames = string.Empty;

                                // Collects a display list of attachment names. Attachments are not
                                // extracted in this branch, only named in the header.
                                foreach (Aspose.Email.Outlook.MapiAttachment attach in mapiNewMessage.Attachments)
                                {
                                    string strAName = string.Empty;

                                    // Name preference is LongFileName, then DisplayName, then
                                    // FileName. The first one that is not null wins, even if it is
                                    // an empty string.
                                    if (attach.LongFileName != null) strAName = attach.LongFileName;
                                    else if (attach.DisplayName != null) strAName = attach.DisplayName;
                                    else if (attach.FileName != null) strAName = attach.FileName;

                                    // Attachments with no usable name are left out of the list.
                                    if (strAName.Length > 0)
                                    {
                                        // Each name is followed by ", ", so two attachments give
                                        // "a.pdf, b.png, " with a trailing separator.
                                        strAttachmentNames += strAName;
                                        strAttachmentNames += ", ";
                                    }
                                }

                                // strSubject is reused as the buffer for the whole header table,
                                // not just the subject.
                                string strSubject = string.Empty;
                                string strSubject1 = string.Empty;

                                try
                                {
                                    // The localized subject label becomes the table's title row.
                                    strSubject1 = strLanSubject;
                                }
                                catch
                                {
                                }

                                // Opens an outer bordered table that holds an inner borderless
                                // one. The first inner row carries the bold label next to an empty
                                // Arial cell. Each header row below is appended only when its
                                // value is present, and every value except the date is
                                // HTML-encoded.
                                strSubject = "<table border=\"1\" cellpadding=\"1\" cellspacing=\"1\"><tbody><tr><td><table border=\"0\" cellpadding=\"1\" cellspacing=\"0\"><tbody><tr><td bgcolor=\"#ffffff\" width=\"60\"><strong>" + strSubject1 + "</strong></td><td bgcolor=\"#ffffff\" width=\"60\"><font face=\"Arial\"></font></td></tr>";

                                try
                                {
                                    // Each field is tested inside its own try. A null From, To or
                                    // Subject throws when ToString is called, which drops only
                                    // that row and keeps the rest of the table.
                                    if (mmNNew.Date.ToString().Length > 0)
                                        strSubject = strSubject + "<tr><td bgcolor=\"#ffffff\" width=\"60\"><strong>" + strLanSent + "</strong></td><td bgcolor=\"#ffffff\" width=\"\">" + mmNNew.Date.ToString() + "</td></tr>";
                                }
                                catch
                                {
                                }

                                try
                                {
                                    // Sender text is HTML-encoded, so angle brackets in an address
                                    // such as "Name <a@b>" show as text instead of being read as
                                    // tags.
                                    if (mmNNew.From.ToString().Length > 0)
                                        strSubject = strSubject + "<tr><td bgcolor=\"#ffffff\" width=\"60\"><strong>" + strLanFrom + "</strong></td><td bgcolor=\"#ffffff\" width=\"\">" + System.Net.WebUtility.HtmlEncode(mmNNew.From.ToString()) + "</td></tr>";
                                }
                                catch
                                {
                                }

                                try
                                {
                                    if (mmNNew.To.ToString().Length > 0)
                                        strSubject = strSubject + "<tr><td bgcolor=\"#ffffff\" width=\"60\"><strong>" + strLanTo + "</strong></td><td bgcolor=\"#ffffff\" width=\"\">" + System.Net.WebUtility.HtmlEncode(mmNNew.To.ToString()) + "</td></tr>";
                                }
                                catch
                                {
                                }

                                try
                                {
                                    // Cc and Bcc are tested by count rather than by string length,
                                    // so empty collections add no row.
                                    if (mmNNew.CC.Count > 0)
                                        strSubject = strSubject + "<tr><td bgcolor=\"#ffffff\" width=\"60\"><strong>" + strLanCc + "</strong></td><td bgcolor=\"#ffffff\" width=\"\">" + System.Net.WebUtility.HtmlEncode(mmNNew.CC.ToString()) + "</td></tr>";
                                }
                                catch
                                {
                                }

                                try
                                {
                                    if (mmNNew.Bcc.Count > 0)
                                        strSubject = strSubject + "<tr><td bgcolor=\"#ffffff\" width=\"60\"><strong>" + strLanBcc + "</strong></td><td bgcolor=\"#ffffff\" width=\"\">" + System.Net.WebUtility.HtmlEncode(mmNNew.Bcc.ToString()) + "</td></tr>";
                                }
                                catch
                                {
                                }

                                try
                                {
                                    if (mmNNew.Subject.ToString().Length > 0)
                                        strSubject = strSubject + "<tr><td bgcolor=\"#ffffff\" width=\"60\"><strong>" + strLanSubject + "</strong></td><td bgcolor=\"#ffffff\" width=\"\">" + System.Net.WebUtility.HtmlEncode(mmNNew.Subject.ToString()) + "</td></tr>";
                                }
                                catch
                                {
                                }

                                // This row is outside any try. strAttachmentNames is never null
                                // here, because it starts empty and only grows.
                                if (strAttachmentNames.Length > 0)
                                    strSubject = strSubject + "<tr><td bgcolor=\"#ffffff\" width=\"60\"><strong>" + strLanAttachments + "</strong></td><td bgcolor=\"#ffffff\" width=\"\">" + System.Net.WebUtility.HtmlEncode(strAttachmentNames) + "</td></tr>";


                                // Closes the inner table, its cell and row, then the outer table,
                                // in the reverse order of how they were opened.
                                strSubject = strSubject + "</tbody></table></td></tr></tbody></table>";


                                // The header is placed before the whole saved HTML, so the
                                // rendered body follows the table after a line break.
                                strSubject = strSubject + "<BR>";
                                strSubject = strSubject + System.Text.Encoding.UTF8.GetString(byHtm);
                                strSubject = strSubject + "<div></div>";

                                // Overwrites the HTML file with header plus body encoded as UTF-8.
                                // The final HTML output file is therefore written twice: once by
                                // Aspose and once here.
                                System.IO.File.WriteAllBytes(strNewFilename, System.Text.Encoding.UTF8.GetBytes(strSubject));
                            }
                            catch
                            {
                            }
                        }
                        else if (iSavingType == 4) //MBOX
                        {
                            // Uses the writer opened or reused at the start of this call, so the
                            // message is appended to the .mbox file of the current destination
                            // folder.
                            mboxWriter.WriteMessage(mailMessage);
                        }
                        else if (iSavingType == 5) //Single PDF First registered in Ver. 2.3 created date - 3/26/2014
                        {
                            //Bring only attachments - haven't succeed to bring the embedded images in the context to pdf. Just attachments included

                            ////1. Save the MSG
                            string strPdfTempMsgfile = folderPath + "\\" + "Temp_" + num.ToString() + ".msg";
                            // As in the HTML branch, the PDF path starts from a temporary MSG that
                            // is reloaded. This save is outside the inner try, so a failure here
                            // ends the branch through the outer catch.
                            mailMessage.Save(strPdfTempMsgfile, SaveOptions.DefaultMsgUnicode);

                            ////2. Load the MSG and Save HTML
                            try
                            {
                                // Everything from here to the end of the PDF steps runs in one
                                // try. The first unhandled failure stops the rest, including the
                                // cleanup of temporary files.
                                MailMessage pdfMailMessage = MailMessage.Load(strPdfTempMsgfile);

                                // The intermediate HTML uses a "Temp_" name in the destination
                                // folder and is deleted once the PDF is produced.
                                string strPdfNewHtmlfilename = folderPath + "\\" + "Temp_" + num.ToString() + "_html.html";
                                pdfMailMessage.Save(strPdfNewHtmlfilename, SaveOptions.DefaultHtml);

                                if (File.Exists(strPdfTempMsgfile) == true)
                                    File.Delete(strPdfTempMsgfile);

                                // The rendered HTML is kept as bytes so the header table can be
                                // placed in front of it later.
                                Byte[] byHtm = File.ReadAllBytes(strPdfNewHtmlfilename);

                                // This MAPI view serves twice: its attachment names go into the
                                // header, and later the attachments themselves are embedded into
                                // the PDF.
                                MapiMessage mapiNewMessage = MapiMessage.FromMailMessage(pdfMailMessage);

                                string strAttachmentNames = string.Empty;

                                // The same name preference as in the HTML branch, used here only
                                // for the header list.
                                foreach (Aspose.Email.Outlook.MapiAttachment attach in mapiNewMessage.Attachments)
                                {
                                    string strAName = string.Empty;

                                    if (attach.LongFileName != null) strAName = attach.LongFileName;
                                    else if (attach.DisplayName != null) strAName = attach.DisplayName;
                                    else if (attach.FileName != null) strAName = attach.FileName;

                                    if (strAName.Length > 0)
                                    {
                                        strAttachmentNames += strAName;
                                        strAttachmentNames += ", ";
                                    }
                                }

                                string strSubject = string.Empty;
                                string strSubject1 = string.Empty;
                                string strNewSubject = string.Empty;

                                try
                                {
                                    strSubject1 = strLanSubject;
                                }
                                catch
                                {
                                }

                                // Builds the same header table as the HTML branch, with field
                                // values taken from the reloaded pdfMailMessage.
                                strSubject = "<table border=\"1\" cellpadding=\"1\" cellspacing=\"1\"><tbody><tr><td><table border=\"0\" cellpadding=\"1\" cellspacing=\"0\"><tbody><tr><td bgcolor=\"#ffffff\" width=\"60\"><strong>" + strSubject1 + "</strong></td><td bgcolor=\"#ffffff\" width=\"60\"><font face=\"Arial\"></font></td></tr>";

                                try
                                {
                                    // The row is skipped only if reading Date throws, since any
                                    // formatted date has a non-zero length.
                                    if (pdfMailMessage.Date.ToString().Length > 0)
                                        strSubject = strSubject + "<tr><td bgcolor=\"#ffffff\" width=\"60\"><strong>" + strLanSent + "</strong></td><td bgcolor=\"#ffffff\" width=\"\">" + pdfMailMessage.Date.ToString() + "</td></tr>";
                                }
                                catch
                                {
                                }

                                try
                                {
                                    if (pdfMailMessage.From.ToString().Length > 0)
                                        strSubject = strSubject + "<tr><td bgcolor=\"#ffffff\" width=\"60\"><strong>" + strLanFrom + "</strong></td><td bgcolor=\"#ffffff\" width=\"\">" + System.Net.WebUtility.HtmlEncode(pdfMailMessage.From.ToString()) + "</td></tr>";
                                }
                                catch
                                {
                                }

                                try
                                {
                                    if (pdfMailMessage.To.ToString().Length > 0)
                                        strSubject = strSubject + "<tr><td bgcolor=\"#ffffff\" width=\"60\"><strong>" + strLanTo + "</strong></td><td bgcolor=\"#ffffff\" width=\"\">" + System.Net.WebUtility.HtmlEncode(pdfMailMessage.To.ToString()) + "</td></tr>";
                                }
                                catch
                                {
                                }

                                try
                                {
                                    if (pdfMailMessage.CC.Count > 0)
                                        strSubject = strSubject + "<tr><td bgcolor=\"#ffffff\" width=\"60\"><strong>" + strLanCc + "</strong></td><td bgcolor=\"#ffffff\" width=\"\">" + System.Net.WebUtility.HtmlEncode(pdfMailMessage.CC.ToString()) + "</td></tr>";
                                }
                                catch
                                {
                                }

                                try
                                {
                                    if (pdfMailMessage.Bcc.Count > 0)
                                        strSubject = strSubject + "<tr><td bgcolor=\"#ffffff\" width=\"60\"><strong>" + strLanBcc + "</strong></td><td bgcolor=\"#ffffff\" width=\"\">" + System.Net.WebUtility.HtmlEncode(pdfMailMessage.Bcc.ToString()) + "</td></tr>";
                                }
                                catch
                                {
                                }

                                try
                                {
                                    // The Subject row is HTML-encoded like the other text fields.
                                    if (pdfMailMessage.Subject.ToString().Length > 0)
                                    {
                                        strSubject = strSubject + "<tr><td bgcolor=\"#ffffff\" width=\"60\"><strong>" + strLanSubject + "</strong></td><td bgcolor=\"#ffffff\" width=\"\">" + System.Net.WebUtility.HtmlEncode(pdfMailMessage.Subject.ToString()) + "</td></tr>";

                                        strNewSubject = pdfMailMessage.Subject.ToString();
                                        strNewSubject = strNewSubject.Trim();
                                        strNewSubject = strNewSubject.Replace(':', '_');
                                        strNewSubject = strNewSubject.Replace('*', '_');
                                        strNewSubject = strNewSubject.Replace('?', '_');
                                        strNewSubject = strNewSubject.Replace('>', '_');
                                        strNewSubject = strNewSubject.Replace('<', '_');
                                        strNewSubject = strNewSubject.Replace('|', '_');
                                        strNewSubject = strNewSubject.Replace('"', '_');
                                        strNewSubject = strNewSubject.Replace('\\', '_');
                                        strNewSubject = strNewSubject.Replace('/', '_');
                                        strNewSubject = strNewSubject.Replace(((char)(9)), '_');
                                        strNewSubject = strNewSubject.Replace(((char)(10)), '_');
                                    }
                                }
                                catch
                                {
                                }

                                try
                                {
                                    if (strAttachmentNames.Length > 0)
                                        strSubject = strSubject + "<tr><td bgcolor=\"#ffffff\" width=\"60\"><strong>" + strLanAttachments + "</strong></td><td bgcolor=\"#ffffff\" width=\"\">" + System.Net.WebUtility.HtmlEncode(strAttachmentNames) + "</td></tr>";
                                }
                                catch
                                {

                                }


                                // After the table is closed, the header is joined to the body and
                                // written back over the temporary HTML. That file is the
                                // converter's input.
                                strSubject = strSubject + "</tbody></table></td></tr></tbody></table>";


                                strSubject = strSubject + "<BR>";
                                strSubject = strSubject + System.Text.Encoding.UTF8.GetString(byHtm);
                                strSubject = strSubject + "<div></div>";

                                // The temporary HTML now carries header plus body, and it is the
                                // file passed to the PDF converter below.
                                System.IO.File.WriteAllBytes(strPdfNewHtmlfilename, System.Text.Encoding.UTF8.GetBytes(strSubject));

                                //// Apply the subject to the final PDF file
                                string strFinalFilenameforPdf = string.Empty;
                                // The final PDF name follows the same base-name,
                                // numbered-collision and bare-number fallback scheme as the other
                                // outputs, with a .pdf extension.
                                strFinalFilenameforPdf = BuildMessageFileName(pdfMailMessage, num, strTreePath);

                                string strFinalPdfFilename = folderPath + "\\" + strFinalFilenameforPdf + ".pdf";

                                if (File.Exists(strFinalPdfFilename) == true)
                                {
                                    strFinalPdfFilename = string.Empty;
                                    strFinalPdfFilename = folderPath + "\\" + strFinalFilenameforPdf + "_" + num.ToString() + ".pdf";
                                }

                                try
                                {
                                    // Create-then-check probe. Afterwards strFinalPdfFilename is
                                    // either free to use or replaced by "<num>.pdf".
                                    using (System.IO.FileStream FileNew = System.IO.File.Create(strFinalPdfFilename)) { System.IO.File.Create(strFinalPdfFilename).Close(); }
                                }
                                catch
                                {
                                }

                                // Deleting the probe file is what allows the later File.Copy,
                                // which does not overwrite, to write the final PDF with
                                // attachments to this name.
                                if (System.IO.File.Exists(strFinalPdfFilename) == true)
                                    System.IO.File.Delete(strFinalPdfFilename);
                                else
                                    strFinalPdfFilename = folderPath + "\\" + num.ToString() + ".pdf";

                                //// Real saving PDF files from HTML. If no attachments
                                var htmlToPdf = new HtmlToPdfConverter();

                                // Without attachments, the converter writes straight to the final
                                // file name. With attachments, it writes to an intermediate file
                                // named from resource string 1290 in the destination folder, which
                                // is stamped with the embedded files and then copied to the final
                                // name.
                                string strSinglePdfFull = strFinalPdfFilename;

                                if (mapiNewMessage.Attachments.Count > 0)
                                    strSinglePdfFull = folderPath + "\\" + ResourceStrings.LocalizedStrings.GetString(1290) + ".pdf";

                                try
                                {
                                    // The first attempt's failure is swallowed. Success is judged
                                    // only by whether the output file exists afterwards.
                                    htmlToPdf.GeneratePdfFromFile(strPdfNewHtmlfilename, null, strSinglePdfFull);
                                }
                                catch
                                {

                                }

                                //// Retry the conversion from the temporary folder
                                if (File.Exists(strSinglePdfFull) == false)
                                {
                                    // Retry path: the HTML is copied into the system temp folder,
                                    // converted there, and the result copied back. The temp names
                                    // come from resource string 1290.
                                    String strtempDest = System.IO.Path.GetTempPath();
                                    String strtempSource = System.IO.Path.GetTempPath();

                                    strtempSource = strtempSource + ResourceStrings.LocalizedStrings.GetString(1290) + ".pdf";
                                    strtempDest = strtempDest + ResourceStrings.LocalizedStrings.GetString(1290) + "_html.html";

                                    // The copy overwrites an earlier leftover with the same temp
                                    // name. If the intermediate HTML is missing, the conversion
                                    // below runs against whatever is at the temp path.
                                    if (File.Exists(strPdfNewHtmlfilename) == true)
                                        System.IO.File.Copy(strPdfNewHtmlfilename, strtempDest, true);

                                    // This second conversion is not wrapped, so a failure here
                                    // ends the PDF branch through its catch without the cleanup
                                    // that follows.
                                    htmlToPdf.GeneratePdfFromFile(strtempDest, null, strtempSource);

                                    // The result is copied back only if the retry produced it, and
                                    // the copy overwrites anything at the target.
                                    if (File.Exists(strtempSource) == true)
                                        System.IO.File.Copy(strtempSource, strSinglePdfFull, true);

                                    // File.Delete does not throw for a path that does not exist,
                                    // so both deletes are harmless when the retry produced
                                    // nothing.
                                    System.IO.File.Delete(strtempDest);
                                    System.IO.File.Delete(strtempSource);
                                }

                                // Transfer the file path, file name and file Temp path
                                string strFinalPdfFull = "";
                                // A second fixed-name file in the destination folder, built from
                                // resource string 1299, receives the stamped copy of the PDF with
                                // embedded attachments.
                                strFinalPdfFull = folderPath + "\\" + ResourceStrings.LocalizedStrings.GetString(1299) + ".pdf";

                                //// Open the Single PDF files: use iTextSharpy
                                PdfReader pdfReader = new PdfReader(strSinglePdfFull); // Loading the PDF document
                                // The output stream is opened with FileMode.Create, so a leftover
                                // file with the same name from an earlier message is truncated and
                                // reused.
                                FileStream pdfOutputSinglePDF = new FileStream(strFinalPdfFull, FileMode.Create); //Save it for the Stirring and Merging
                                // The PdfStamper reads the converter's PDF and writes an unchanged
                                // copy of it to the stamped file, adding only what this code
                                // attaches.
                                PdfStamper document = new PdfStamper(pdfReader, pdfOutputSinglePDF); // Create the PdfStamper object
                                // The writer behind the stamper is needed to create embedded file
                                // specifications and attach them.
                                PdfWriter wri = document.Writer; // Get the PdfWriter from the PdfStamper

                                //// Attach files to PDF
                                foreach (Aspose.Email.Outlook.MapiAttachment attach in mapiNewMessage.Attachments)
                                {
                                    string strCName = string.Empty;

                                    // The attachment name follows the same preference chain as the
                                    // header list. AttachmentFileName then cuts it to its last
                                    // path component.
                                    if (attach.LongFileName != null) strCName = attach.LongFileName;
                                    else if (attach.DisplayName != null) strCName = attach.DisplayName;
                                    else if (attach.FileName != null) strCName = attach.FileName;

                                    try
                                    {
                                        if (strCName != null)
                                        {
                                            strCName = AttachmentFileName(strCName);
                                            // GetTempFileName creates a uniquely named empty file
                                            // in the temp folder, and the attachment's bytes are
                                            // saved over it.
                                            string strAttachTemp = System.IO.Path.GetTempFileName();
                                            attach.Save(strAttachTemp);
                                            // The name shown for the embedded file is the
                                            // destination folder joined with the attachment name.
                                            // The attachment is not written to that path; it
                                            // exists only inside the PDF.
                                            string AttachedFile = folderPath + "\\" + strCName;

                                            // FileEmbedded builds the embedded-file entry from the
                                            // temp file's contents, using AttachedFile as the
                                            // display name.
                                            PdfFileSpecification pfs = PdfFileSpecification.FileEmbedded(wri, strAttachTemp, AttachedFile, null); // create a file spec object
                                            // Attaches the file at document level, so it shows in
                                            // the viewer's attachment list rather than on a page.
                                            wri.AddFileAttachment(AttachedFile, pfs); // add the attachment to PDF.

                                            // The temp copy is deleted after embedding. A failure
                                            // for one attachment is swallowed and skips only that
                                            // attachment.
                                            if (File.Exists(strAttachTemp) == true)
                                                File.Delete(strAttachTemp);
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }

                                // Closing the stamper writes out the stamped PDF. The reader is
                                // closed afterwards because the stamper still reads from it while
                                // closing.
                                document.Close();
                                pdfReader.Close();

                                //// When attachments were embedded, the stamped PDF becomes the final file
                                if (File.Exists(strFinalPdfFull) == true)
                                {
                                    // When attachments are found in the original file, make the file as a final PDF file. 
                                    if (mapiNewMessage.Attachments.Count > 0)
                                    {
                                        // The intermediate PDF without attachments is discarded
                                        // before the stamped copy takes the final name.
                                        if (File.Exists(strSinglePdfFull) == true)
                                            File.Delete(strSinglePdfFull);

                                        // No overwrite flag is passed. The probe earlier deleted
                                        // anything at this name, so the copy works unless
                                        // something recreated the file in between.
                                        File.Copy(strFinalPdfFull, strFinalPdfFilename);
                                        File.Delete(strFinalPdfFull);
                                    }
                                    else
                                    {
                                        // With no attachments the stamped copy merely duplicates
                                        // the final PDF, so it is removed.
                                        if (File.Exists(strFinalPdfFull) == true)
                                            File.Delete(strFinalPdfFull);
                                    }
                                }

                                // Removes the temporary HTML only when the whole branch ran
                                // without an unhandled failure.
                                if (File.Exists(strPdfNewHtmlfilename) == true)
                                    File.Delete(strPdfNewHtmlfilename);
                            }
                            catch
                            {

                            }
                        }
                        else if (iSavingType == 6) //Printed message with extracted attachments
                        {
                            // The TIFF branch round-trips through a temporary EML rather than an
                            // MSG before rendering HTML.
                            string strMulHtmlTempfile = folderPath + "\\" + "Temp_" + num.ToString() + ".eml";
                            mailMessage.Save(strMulHtmlTempfile, SaveOptions.DefaultEml);

                            try
                            {
                                // mulHtmlMailMessage is both the source of the header fields and
                                // the message finally printed to TIFF.
                                MailMessage mulHtmlMailMessage = MailMessage.Load(strMulHtmlTempfile);
                                string strMulNewHtmlfilename = folderPath + "\\" + "Temp_" + num.ToString() + "_html.html";
                                
                                mulHtmlMailMessage.Save(strMulNewHtmlfilename, SaveOptions.DefaultHtml);

                                if (File.Exists(strMulHtmlTempfile) == true)
                                    File.Delete(strMulHtmlTempfile);

                                // The rendered HTML bytes are kept so the header table can be
                                // prepended before printing.
                                Byte[] byHtm = File.ReadAllBytes(strMulNewHtmlfilename);

                                MapiMessage mapiNewMessage = MapiMessage.FromMailMessage(mulHtmlMailMessage);
                                string strNewSubject = string.Empty;

                                string strAttachmentNames = string.Empty;

                                // Unlike the HTML and PDF branches, each attachment is also
                                // written to disk here, next to the printed image.
                                foreach (Aspose.Email.Outlook.MapiAttachment attach in mapiNewMessage.Attachments)
                                {
                                    string strAName = string.Empty;

                                    if (attach.LongFileName != null) strAName = attach.LongFileName;
                                    else if (attach.DisplayName != null) strAName = attach.DisplayName;
                                    else if (attach.FileName != null) strAName = attach.FileName;

                                    // Names are cut to their last path component, so an attachment
                                    // named "..\x\a.txt" is saved as "a.txt" inside the attachment
                                    // folder.
                                    strAName = AttachmentFileName(strAName);

                                    // Resource string 1310 is appended directly to folderPath with
                                    // no separator added, and the folder is created on first use.
                                    string strAttachFolder = folderPath + ResourceStrings.LocalizedStrings.GetString(1310);

                                    if (!Directory.Exists(strAttachFolder))
                                        Directory.CreateDirectory(strAttachFolder);

                                    string strAttachFile = strAttachFolder + "\\" + strAName;

                                    // On a name clash the message number is put in front: "a.txt"
                                    // becomes "17_a.txt" for message 17. The prefixed name is not
                                    // checked again before saving.
                                    if (File.Exists(strAttachFile) == true)
                                    {
                                        strAName = num.ToString() + "_" + strAName;
                                        strAttachFile = strAttachFolder + "\\" + strAName;
                                    }

                                    // The save is outside any per-attachment try, so one failing
                                    // attachment ends the whole TIFF branch through its catch.
                                    attach.Save(strAttachFile);

                                    // The header lists the names exactly as saved, including any
                                    // number prefix.
                                    if (strAName.Length > 0)
                                    {
                                        strAttachmentNames += strAName;
                                        strAttachmentNames += ", ";
                                    }
                                }


                                string strSubject = string.Empty;
                                string strSubject1 = string.Empty;

                                try
                                {
                                    strSubject1 = strLanSubject;
                                }
                                catch
                                {
                                }

                                // Same header table as the HTML branch, filled from the reloaded
                                // message.
                                strSubject = "<table border=\"1\" cellpadding=\"1\" cellspacing=\"1\"><tbody><tr><td><table border=\"0\" cellpadding=\"1\" cellspacing=\"0\"><tbody><tr><td bgcolor=\"#ffffff\" width=\"60\"><strong>" + strSubject1 + "</strong></td><td bgcolor=\"#ffffff\" width=\"60\"><font face=\"Arial\"></font></td></tr>";

                                try
                                {
                                    if (mulHtmlMailMessage.Date.ToString().Length > 0)
                                        strSubject = strSubject + "<tr><td bgcolor=\"#ffffff\" width=\"60\"><strong>" + strLanSent + "</strong></td><td bgcolor=\"#ffffff\" width=\"\">" + mulHtmlMailMessage.Date.ToString() + "</td></tr>";
                                }
                                catch
                                {
                                }

                                try
                                {
                                    if (mulHtmlMailMessage.From.ToString().Length > 0)
                                        strSubject = strSubject + "<tr><td bgcolor=\"#ffffff\" width=\"60\"><strong>" + strLanFrom + "</strong></td><td bgcolor=\"#ffffff\" width=\"\">" + System.Net.WebUtility.HtmlEncode(mulHtmlMailMessage.From.ToString()) + "</td></tr>";
                                }
                                catch
                                {
                                }

                                try
                                {
                                    if (mulHtmlMailMessage.To.ToString().Length > 0)
                                        strSubject = strSubject + "<tr><td bgcolor=\"#ffffff\" width=\"60\"><strong>" + strLanTo + "</strong></td><td bgcolor=\"#ffffff\" width=\"\">" + System.Net.WebUtility.HtmlEncode(mulHtmlMailMessage.To.ToString()) + "</td></tr>";
                                }
                                catch
                                {
                                }

                                try
                                {
                                    if (mulHtmlMailMessage.CC.Count > 0)
                                        strSubject = strSubject + "<tr><td bgcolor=\"#ffffff\" width=\"60\"><strong>" + strLanCc + "</strong></td><td bgcolor=\"#ffffff\" width=\"\">" + System.Net.WebUtility.HtmlEncode(mulHtmlMailMessage.CC.ToString()) + "</td></tr>";
                                }
                                catch
                                {
                                }
                                try
                                {
                                    if (mulHtmlMailMessage.Bcc.Count > 0)
                                        strSubject = strSubject + "<tr><td bgcolor=\"#ffffff\" width=\"60\"><strong>" + strLanBcc + "</strong></td><td bgcolor=\"#ffffff\" width=\"\">" + System.Net.WebUtility.HtmlEncode(mulHtmlMailMessage.Bcc.ToString()) + "</td></tr>";
                                }
                                catch
                                {
                                }

                                try
                                {
                                    if (mulHtmlMailMessage.Subject.ToString().Length > 0)
                                    {
                                        strSubject = strSubject + "<tr><td bgcolor=\"#ffffff\" width=\"60\"><strong>" + strLanSubject + "</strong></td><td bgcolor=\"#ffffff\" width=\"\">" + System.Net.WebUtility.HtmlEncode(mulHtmlMailMessage.Subject.ToString()) + "</td></tr>";

                                        strNewSubject = mulHtmlMailMessage.Subject.ToString();
                                        strNewSubject = strNewSubject.Trim();
                                        strNewSubject = strNewSubject.Replace(':', '_');
                                        strNewSubject = strNewSubject.Replace('*', '_');
                                        strNewSubject = strNewSubject.Replace('?', '_');
                                        strNewSubject = strNewSubject.Replace('>', '_');
                                        strNewSubject = strNewSubject.Replace('<', '_');
                                        strNewSubject = strNewSubject.Replace('|', '_');
                                        strNewSubject = strNewSubject.Replace('"', '_');
                                        strNewSubject = strNewSubject.Replace('\\', '_');
                                        strNewSubject = strNewSubject.Replace('/', '_');
                                        strNewSubject = strNewSubject.Replace(((char)(9)), '_');
                                        strNewSubject = strNewSubject.Replace(((char)(10)), '_');
                                    }
                                }
                                catch
                                {
                                }

                                try
                                {
                                    if (strAttachmentNames.Length > 0)
                                        strSubject = strSubject + "<tr><td bgcolor=\"#ffffff\" width=\"60\"><strong>" + strLanAttachments + "</strong></td><td bgcolor=\"#ffffff\" width=\"\">" + System.Net.WebUtility.HtmlEncode(strAttachmentNames) + "</td></tr>";
                                }
                                catch
                                {
                                }


                                strSubject = strSubject + "</tbody></table></td></tr></tbody></table>";


                                strSubject = strSubject + "<BR>";
                                strSubject = strSubject + System.Text.Encoding.UTF8.GetString(byHtm);
                                strSubject = strSubject + "<div></div>";

                                // The combined header and body is set as the message's HTML body,
                                // so the printer renders the header table as part of the message.
                                mulHtmlMailMessage.HtmlBody = strSubject;

                                // This rewrite of the temporary HTML is only kept until the file
                                // is deleted after printing.
                                System.IO.File.WriteAllBytes(strMulNewHtmlfilename, System.Text.Encoding.UTF8.GetBytes(strSubject));

                                string strNewMulHtmlSubject = string.Empty;
                                string strNewMulHtmlFilename = string.Empty;

                                // The TIFF name uses the suffix "_withAtttachments.tif". A
                                // collision adds the number, and the probe fallback is the bare
                                // "<num>.tif".
                                strNewMulHtmlSubject = BuildMessageFileName(mulHtmlMailMessage, num, strTreePath);
                                strNewMulHtmlFilename = folderPath + "\\" + strNewMulHtmlSubject + "_withAtttachments.tif";

                                if (File.Exists(strNewMulHtmlFilename) == true)
                                {
                                    strNewMulHtmlFilename = string.Empty;
                                    strNewMulHtmlFilename = folderPath + "\\" + strNewMulHtmlSubject + "_" + num.ToString() + "_withAtttachments.tif";
                                }

                                try
                                {
                                    // Same create-then-check probe as the other file outputs.
                                    using (System.IO.FileStream FileNew = System.IO.File.Create(strNewMulHtmlFilename)) { System.IO.File.Create(strNewMulHtmlFilename).Close(); }
                                }
                                catch
                                {
                                }

                                if (System.IO.File.Exists(strNewMulHtmlFilename) == true)
                                    System.IO.File.Delete(strNewMulHtmlFilename);
                                else
                                    strNewMulHtmlFilename = folderPath + "\\" + num.ToString() + ".tif";

                                // MailPrinter renders the message, with its replaced HTML body, to
                                // a TIFF image. With FormattingFlags set to None, no optional
                                // formatting flags are switched on.
                                Aspose.Email.Printing.MailPrinter mailPrinter = new Aspose.Email.Printing.MailPrinter();
                                mailPrinter.FormattingFlags = Aspose.Email.Printing.MessageFormattingFlags.None;
                                mailPrinter.Print(mulHtmlMailMessage, strNewMulHtmlFilename, Aspose.Email.Printing.PrintFormat.Tiff);

                                // Removes the temporary HTML after printing. The extracted
                                // attachments stay in the attachment folder.
                                if (File.Exists(strMulNewHtmlfilename) == true)
                                    File.Delete(strMulNewHtmlfilename);
                            }
                            catch
                            {
                            }
                        }
                        else if (iSavingType == 2) //EML (by Only Aspose - Localized first)
                        {
                            // EML output. selectedMode 3 switches to MHTML content and adds
                            // "_MHTML" to the base name before the extension is added.
                            string strNewSubject1 = string.Empty;
                            string strNewFilename1 = string.Empty;

                            strNewSubject1 = BuildMessageFileName(mailMessage, num, strTreePath);
                            // Because the suffix is added to the base name, the collision name
                            // becomes "Plan_MHTML_17.eml". The probe fallback "17.eml" has no
                            // suffix.
                            if (selectedMode == 3) strNewSubject1 += "_MHTML";

                            strNewFilename1 = folderPath + "\\" + strNewSubject1 + ".eml";

                            if (File.Exists(strNewFilename1) == true)
                            {
                                strNewFilename1 = string.Empty;
                                strNewFilename1 = folderPath + "\\" + strNewSubject1 + "_" + num.ToString() + ".eml";
                            }


                            try
                            {
                                // Create-then-check probe. The name is kept only if a file could
                                // actually be created there.
                                using (System.IO.FileStream FileNew = System.IO.File.Create(strNewFilename1)) { System.IO.File.Create(strNewFilename1).Close(); }
                            }
                            catch
                            {
                            }

                            if (System.IO.File.Exists(strNewFilename1) == true)
                                System.IO.File.Delete(strNewFilename1);
                            else
                                strNewFilename1 = folderPath + "\\" + num.ToString() + ".eml";

                            // The same selectedMode test picks the save format, so the "_MHTML"
                            // name and the MHTML content always go together.
                            mailMessage.Save(strNewFilename1, selectedMode == 3 ? SaveOptions.DefaultMhtml : SaveOptions.DefaultEml);
                        }
                        else if (iSavingType == 10) //Lotus Notes NSF document
                        {
                            // Lotus Notes import. The intermediate files go to the system temp
                            // folder rather than the destination folder, since the output is a
                            // document in targetDatabase, not a file.
                            String strTempFolder = System.IO.Path.GetTempPath();
                            // GetTempPath already ends with a separator, so this path has a
                            // doubled backslash, which Windows accepts.
                            String strTempNewMsg = strTempFolder + "\\" + "Temp_" + num.ToString() + ".msg";

                            // This save is outside the inner try, so a failure ends the branch
                            // without creating a Notes document.
                            mailMessage.Save(strTempNewMsg, SaveOptions.DefaultMsgUnicode);

                            try
                            {
                                MailMessage mailNewMessageHtm = MailMessage.Load(strTempNewMsg);
                                // The HTML file name joins the temp folder, resource string 1360
                                // and the message number.
                                String strTempNewHtml = strTempFolder + ResourceStrings.LocalizedStrings.GetString(1360) + num.ToString() + "_html.html";

                                mailNewMessageHtm.Save(strTempNewHtml, SaveOptions.DefaultHtml);

                                // The Notes document is built only if the HTML rendering produced
                                // a file. Otherwise the temporary MSG is left in the temp folder.
                                if (File.Exists(strTempNewHtml) == true)
                                {
                                    try
                                    {
                                        // listTempFiles tracks files written to disk that must
                                        // later be embedded or deleted.
                                        System.Collections.ArrayList listTempFiles = new System.Collections.ArrayList();
                                        // Resource string 1367 is appended directly to the temp
                                        // path, and the folder is created when missing.
                                        string strResourceFolder = System.IO.Path.GetTempPath() + ResourceStrings.LocalizedStrings.GetString(1367);

                                        if (!Directory.Exists(strResourceFolder))
                                            Directory.CreateDirectory(strResourceFolder);

                                        //// Save the embedded images to the temporary folder
                                        foreach (LinkedResource res in mailMessage.LinkedResources)
                                        {
                                            try
                                            {
                                                string strResName = AttachmentFileName(res.ContentType.Name);
                                                // The folder string and the file name are
                                                // concatenated with no separator, so the resource
                                                // string has to end in a path separator for the file
                                                // to land inside that folder.
                                                res.Save(strResourceFolder + strResName);
                                                listTempFiles.Add(strResourceFolder + strResName);
                                            }
                                            catch
                                            {
                                            }
                                        }

                                        // The document is created in the target database held in a
                                        // form field, and the text stream comes from the shared
                                        // Notes session.
                                        Domino.NotesDocument notesDocument = targetDatabase.CreateDocument();
                                        Domino.NotesStream notesStream = notesSession.CreateStream();

                                        // The MAPI message's own HTML body is used when it has
                                        // one. Otherwise the text of the rendered HTML file is
                                        // written, decoded as UTF-8.
                                        if (mapiMessage.BodyHtml.Length == 0)
                                        {
                                            Byte[] byHtm = File.ReadAllBytes(strTempNewHtml);
                                            string strHtmlBody = System.Text.Encoding.UTF8.GetString(byHtm);
                                            // EOL_NONE writes the text without adding line
                                            // endings.
                                            notesStream.WriteText(strHtmlBody, Domino.EOL_TYPE.EOL_NONE);
                                        }
                                        else
                                        {
                                            notesStream.WriteText(mapiMessage.BodyHtml, Domino.EOL_TYPE.EOL_NONE);
                                        }

                                        // Creates a MIME entity on the document and fills it from
                                        // the stream with 8-bit identity encoding, so the text is
                                        // stored without a transfer encoding. The item name and
                                        // content type come from resource strings.
                                        notesDocument.CreateMIMEEntity(ResourceStrings.LocalizedStrings.GetString(1376)).SetContentFromText(notesStream, ResourceStrings.LocalizedStrings.GetString(1385), Domino.MIME_ENCODING.ENC_IDENTITY_8BIT);
                                        // Sets one fixed item from a pair of resource strings
                                        // before the message-specific fields.
                                        notesDocument.ReplaceItemValue(ResourceStrings.LocalizedStrings.GetString(1432), ResourceStrings.LocalizedStrings.GetString(1441));

                                        // Each header item is written in its own try, so a failing
                                        // field such as a null address is skipped while the other
                                        // items are still set.
                                        try
                                        {
                                            notesDocument.ReplaceItemValue(ResourceStrings.LocalizedStrings.GetString(1450), mapiMessage.Subject);
                                        }
                                        catch
                                        {
                                        }

                                        try
                                        {
                                            // To, Cc and Bcc come from the MAPI display strings,
                                            // not from the address collections.
                                            notesDocument.ReplaceItemValue(ResourceStrings.LocalizedStrings.GetString(1465), mapiMessage.DisplayTo);
                                        }
                                        catch
                                        {
                                        }

                                        try
                                        {
                                            notesDocument.ReplaceItemValue(ResourceStrings.LocalizedStrings.GetString(1478), mapiMessage.DisplayCc);
                                        }
                                        catch
                                        {
                                        }

                                        try
                                        {
                                            notesDocument.ReplaceItemValue(ResourceStrings.LocalizedStrings.GetString(1491), mapiMessage.DisplayBcc);
                                        }
                                        catch
                                        {
                                        }

                                        try
                                        {
                                            // The sender comes from the reloaded copy, while the
                                            // date below comes from the interpreted message.
                                            notesDocument.ReplaceItemValue(ResourceStrings.LocalizedStrings.GetString(1514), mailNewMessageHtm.From.ToString());
                                        }
                                        catch
                                        {
                                        }

                                        try
                                        {
                                            notesDocument.ReplaceItemValue(ResourceStrings.LocalizedStrings.GetString(1523), mailMessage.Date);
                                        }
                                        catch
                                        {
                                        }

                                        // One rich text item, named by resource string 1544,
                                        // receives every embedded file, both inline resources and
                                        // attachments.
                                        Domino.NotesRichTextItem richTextItem = notesDocument.CreateRichTextItem(ResourceStrings.LocalizedStrings.GetString(1544));

                                        foreach (string strResFile in listTempFiles)
                                        {
                                            try
                                            {
                                                // Each saved inline resource is embedded as a file
                                                // attachment. An empty class string is passed, as
                                                // Notes expects for attachments.
                                                richTextItem.EmbedObject(Domino.EMBED_TYPE.EMBED_ATTACHMENT, "", strResFile, ResourceStrings.LocalizedStrings.GetString(1544));
                                            }
                                            catch
                                            {
                                            }
                                        }

                                        // After Clear the list holds only the attachment files
                                        // added below. The inline-resource files written earlier
                                        // are no longer tracked and are not removed by the
                                        // per-file loop.
                                        listTempFiles.Clear();

                                        //// Attach files to the Notes document
                                        foreach (Aspose.Email.Mail.Attachment attach in mailMessage.Attachments)
                                        {
                                            try
                                            {
                                                string strAttachFile = strResourceFolder + AttachmentFileName(attach.Name);
                                                attach.Save(strAttachFile);
                                                listTempFiles.Add(strAttachFile);
                                                richTextItem.EmbedObject(Domino.EMBED_TYPE.EMBED_ATTACHMENT, "", strAttachFile, ResourceStrings.LocalizedStrings.GetString(1544));
                                            }
                                            catch
                                            {
                                            }
                                        }

                                        // NotesDocument.Save(force, createResponse, markRead):
                                        // forced, created as a response, not marked read.
                                        notesDocument.Save(true, true, false);
                                        // Files the saved document into the folder named by
                                        // strCurrentFolder. Passing true creates that folder when
                                        // it does not exist.
                                        notesDocument.PutInFolder(strCurrentFolder, true);

                                        // Deletes the temporary attachment copies one by one. A
                                        // file that cannot be deleted is left behind without
                                        // stopping the loop.
                                        foreach (string strTempFile in listTempFiles)
                                        {
                                            try
                                            {
                                                File.Delete(strTempFile);
                                            }
                                            catch
                                            {
                                            }
                                        }

                                        try
                                        {
                                            // Removes a temp subfolder named by resource string
                                            // 1565, recursively. Any failure is ignored.
                                            string strTempResourceFolder = System.IO.Path.GetTempPath() + ResourceStrings.LocalizedStrings.GetString(1565);
                                            Directory.Delete(strTempResourceFolder, true);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    catch
                                    {
                                    }

                                    // These deletes run only when the rendered HTML existed, and
                                    // even if building the Notes document failed inside the inner
                                    // try.
                                    File.Delete(strTempNewHtml);
                                    File.Delete(strTempNewMsg);
                                }
                            }
                            catch
                            {
                            }
                        }
                        else if (iSavingType == 9) //EML (plain)
                        {
                            // Plain EML output. It uses the same naming and probe steps as the MSG
                            // branch, always saves as EML, and ignores selectedMode.
                            string strNewSubject1 = string.Empty;
                            string strNewFilename1 = string.Empty;
                            
                            strNewSubject1 = BuildMessageFileName(mailMessage, num, strTreePath);
                            
                            strNewFilename1 = folderPath + "\\" + strNewSubject1 + ".eml";

                            if (File.Exists(strNewFilename1) == true)
                            {
                                strNewFilename1 = string.Empty;
                                strNewFilename1 = folderPath + "\\" + strNewSubject1 + "_" + num.ToString() + ".eml";
                            }


                            try
                            {
                                // The probe decides between the subject-based name and the bare
                                // "<num>.eml".
                                using (System.IO.FileStream FileNew = System.IO.File.Create(strNewFilename1)) { System.IO.File.Create(strNewFilename1).Close(); }
                            }
                            catch
                            {
                            }

                            if (System.IO.File.Exists(strNewFilename1) == true)
                                System.IO.File.Delete(strNewFilename1);
                            else
                                strNewFilename1 = folderPath + "\\" + num.ToString() + ".eml";

                            // Saved from the interpreted message, which is the same source the
                            // other file outputs use.
                            mailMessage.Save(strNewFilename1, SaveOptions.DefaultEml);
                        }
                        else if (iSavingType == 8) //RTF (From Single Html)
                        {
                            // RTF output. The steps match the TIFF branch up to the combined HTML
                            // file, which is then handed to the office converter.
                            string strMulHtmlTempfileNew = folderPath + "\\" + "Temp_" + num.ToString() + ".eml";
                            mailMessage.Save(strMulHtmlTempfileNew, SaveOptions.DefaultEml);

                            try
                            {
                                // The round-tripped copy supplies the header fields and the
                                // attachments that are extracted to disk.
                                MailMessage mulHtmlMailMessageNew = MailMessage.Load(strMulHtmlTempfileNew);
                                string strMulNewHtmlfilenameNew = folderPath + "\\" + "Temp_" + num.ToString() + "_html.html";

                                mulHtmlMailMessageNew.Save(strMulNewHtmlfilenameNew, SaveOptions.DefaultHtml);

                                if (File.Exists(strMulHtmlTempfileNew) == true)
                                    File.Delete(strMulHtmlTempfileNew);

                                Byte[] byHtmNew = File.ReadAllBytes(strMulNewHtmlfilenameNew);

                                MapiMessage mapiNewMessageNew = MapiMessage.FromMailMessage(mulHtmlMailMessageNew);
                                string strNewSubjectNew = string.Empty;

                                string strAttachmentNames = string.Empty;

                                foreach (Aspose.Email.Outlook.MapiAttachment attach in mapiNewMessageNew.Attachments)
                                {
                                    string strAName = string.Empty;

                                    if (attach.LongFileName != null) strAName = attach.LongFileName;
                                    else if (attach.DisplayName != null) strAName = attach.DisplayName;
                                    else if (attach.FileName != null) strAName = attach.FileName;

                                    // Attachment names are reduced to the last path component, as
                                    // in the TIFF branch.
                                    strAName = AttachmentFileName(strAName);

                                    // The same attachment folder as the TIFF branch, formed by
                                    // appending resource string 1310 straight onto folderPath.
                                    string strAttachFolder = folderPath + ResourceStrings.LocalizedStrings.GetString(1310);

                                    if (!Directory.Exists(strAttachFolder))
                                        Directory.CreateDirectory(strAttachFolder);

                                    string strAttachFile = strAttachFolder + "\\" + strAName;

                                    // A clashing name gets the message number in front, and the
                                    // header later shows that prefixed name.
                                    if (File.Exists(strAttachFile) == true)
                                    {
                                        strAName = num.ToString() + "_" + strAName;
                                        strAttachFile = strAttachFolder + "\\" + strAName;
                                    }

                                    // As in the TIFF branch, this save has no try of its own, so a
                                    // failure ends the whole RTF conversion for this message.
                                    attach.Save(strAttachFile);

                                    if (strAName.Length > 0)
                                    {
                                        strAttachmentNames += strAName;
                                        strAttachmentNames += ", ";
                                    }
                                }


                                string strSubject = string.Empty;
                                string strSubject1 = string.Empty;

                                try
                                {
                                    strSubject1 = strLanSubject;
                                }
                                catch
                                {
                                }

                                // The header table matches the other HTML-based outputs, with
                                // values read from the reloaded copy.
                                strSubject = "<table border=\"1\" cellpadding=\"1\" cellspacing=\"1\"><tbody><tr><td><table border=\"0\" cellpadding=\"1\" cellspacing=\"0\"><tbody><tr><td bgcolor=\"#ffffff\" width=\"60\"><strong>" + strSubject1 + "</strong></td><td bgcolor=\"#ffffff\" width=\"60\"><font face=\"Arial\"></font></td></tr>";

                                try
                                {
                                    if (mulHtmlMailMessageNew.Date.ToString().Length > 0)
                                        strSubject = strSubject + "<tr><td bgcolor=\"#ffffff\" width=\"60\"><strong>" + strLanSent + "</strong></td><td bgcolor=\"#ffffff\" width=\"\">" + mulHtmlMailMessageNew.Date.ToString() + "</td></tr>";
                                }
                                catch
                                {
                                }

                                try
                                {
                                    if (mulHtmlMailMessageNew.From.ToString().Length > 0)
                                        strSubject = strSubject + "<tr><td bgcolor=\"#ffffff\" width=\"60\"><strong>" + strLanFrom + "</strong></td><td bgcolor=\"#ffffff\" width=\"\">" + System.Net.WebUtility.HtmlEncode(mulHtmlMailMessageNew.From.ToString()) + "</td></tr>";
                                }
                                catch
                                {
                                }

                                try
                                {
                                    if (mulHtmlMailMessageNew.To.ToString().Length > 0)
                                        strSubject = strSubject + "<tr><td bgcolor=\"#ffffff\" width=\"60\"><strong>" + strLanTo + "</strong></td><td bgcolor=\"#ffffff\" width=\"\">" + System.Net.WebUtility.HtmlEncode(mulHtmlMailMessageNew.To.ToString()) + "</td></tr>";
                                }
                                catch
                                {
                                }

                                try
                                {
                                    if (mulHtmlMailMessageNew.CC.Count > 0)
                                        strSubject = strSubject + "<tr><td bgcolor=\"#ffffff\" width=\"60\"><strong>" + strLanCc + "</strong></td><td bgcolor=\"#ffffff\" width=\"\">" + System.Net.WebUtility.HtmlEncode(mulHtmlMailMessageNew.CC.ToString()) + "</td></tr>";
                                }
                                catch
                                {
                                }
                                try
                                {
                                    if (mulHtmlMailMessageNew.Bcc.Count > 0)
                                        strSubject = strSubject + "<tr><td bgcolor=\"#ffffff\" width=\"60\"><strong>" + strLanBcc + "</strong></td><td bgcolor=\"#ffffff\" width=\"\">" + System.Net.WebUtility.HtmlEncode(mulHtmlMailMessageNew.Bcc.ToString()) + "</td></tr>";
                                }
                                catch
                                {
                                }

                                try
                                {
                                    if (mulHtmlMailMessageNew.Subject.ToString().Length > 0)
                                    {
                                        strSubject = strSubject + "<tr><td bgcolor=\"#ffffff\" width=\"60\"><strong>" + strLanSubject + "</strong></td><td bgcolor=\"#ffffff\" width=\"\">" + System.Net.WebUtility.HtmlEncode(mulHtmlMailMessageNew.Subject.ToString()) + "</td></tr>";

                                        strNewSubjectNew = mulHtmlMailMessageNew.Subject.ToString();
                                        strNewSubjectNew = strNewSubjectNew.Trim();
                                        strNewSubjectNew = strNewSubjectNew.Replace(':', '_');
                                        strNewSubjectNew = strNewSubjectNew.Replace('*', '_');
                                        strNewSubjectNew = strNewSubjectNew.Replace('?', '_');
                                        strNewSubjectNew = strNewSubjectNew.Replace('>', '_');
                                        strNewSubjectNew = strNewSubjectNew.Replace('<', '_');
                                        strNewSubjectNew = strNewSubjectNew.Replace('|', '_');
                                        strNewSubjectNew = strNewSubjectNew.Replace('"', '_');
                                        strNewSubjectNew = strNewSubjectNew.Replace('\\', '_');
                                        strNewSubjectNew = strNewSubjectNew.Replace('/', '_');
                                        strNewSubjectNew = strNewSubjectNew.Replace(((char)(9)), '_');
                                        strNewSubjectNew = strNewSubjectNew.Replace(((char)(10)), '_');
                                    }
                                }
                                catch
                                {
                                }

                                try
                                {
                                    if (strAttachmentNames.Length > 0)
                                        strSubject = strSubject + "<tr><td bgcolor=\"#ffffff\" width=\"60\"><strong>" + strLanAttachments + "</strong></td><td bgcolor=\"#ffffff\" width=\"\">" + System.Net.WebUtility.HtmlEncode(strAttachmentNames) + "</td></tr>";
                                }
                                catch
                                {
                                }


                                strSubject = strSubject + "</tbody></table></td></tr></tbody></table>";


                                strSubject = strSubject + "<BR>";
                                strSubject = strSubject + System.Text.Encoding.UTF8.GetString(byHtmNew);
                                strSubject = strSubject + "<div></div>";

                                // HtmlBody is updated as well, but the RTF is produced from the
                                // file written next.
                                mulHtmlMailMessageNew.HtmlBody = strSubject;

                                // The rewritten temporary HTML, with header plus body, is the
                                // converter's input.
                                System.IO.File.WriteAllBytes(strMulNewHtmlfilenameNew, System.Text.Encoding.UTF8.GetBytes(strSubject));

                                //// Apply the subject to the final RTF file
                                string strFinalFilenameforRtf = string.Empty;
                                // The final RTF name follows the shared scheme: base name, then
                                // "_<num>" on a clash, then "<num>.rtf" when the probe fails.
                                strFinalFilenameforRtf = BuildMessageFileName(mulHtmlMailMessageNew, num, strTreePath);

                                string strFinalRtfFilename = folderPath + "\\" + strFinalFilenameforRtf + ".rtf";

                                if (File.Exists(strFinalRtfFilename) == true)
                                {
                                    strFinalRtfFilename = string.Empty;
                                    strFinalRtfFilename = folderPath + "\\" + strFinalFilenameforRtf + "_" + num.ToString() + ".rtf";
                                }

                                try
                                {
                                    // Create-then-check probe as for the other outputs.
                                    using (System.IO.FileStream FileNew = System.IO.File.Create(strFinalRtfFilename)) { System.IO.File.Create(strFinalRtfFilename).Close(); }
                                }
                                catch
                                {
                                }

                                if (System.IO.File.Exists(strFinalRtfFilename) == true)
                                    System.IO.File.Delete(strFinalRtfFilename);
                                else
                                    strFinalRtfFilename = folderPath + "\\" + num.ToString() + ".rtf";

                                // officeConverter is a form field shared with the Excel branch,
                                // and it converts the combined HTML file to RTF at the chosen
                                // name.
                                officeConverter.ConvertFile(strMulNewHtmlfilenameNew, strFinalRtfFilename, SautinSoft.UseOffice.eDirection.HTML_to_RTF);

                                // The temporary HTML is removed only if the conversion call
                                // returned without throwing.
                                if (File.Exists(strMulNewHtmlfilenameNew) == true)
                                    File.Delete(strMulNewHtmlfilenameNew);
                            }
                            catch
                            {
                            }
                        }
                        else if (iSavingType == 7) //Excel (from HTML)
                        {
                            // Excel output. The preparation matches the RTF branch step for step:
                            // temporary EML, reload, rendered HTML, extracted attachments and
                            // header table.
                            string strMulHtmlTempfileNew = folderPath + "\\" + "Temp_" + num.ToString() + ".eml";
                            mailMessage.Save(strMulHtmlTempfileNew, SaveOptions.DefaultEml);

                            try
                            {
                                // The reloaded copy feeds the header table and the attachment
                                // extraction.
                                MailMessage mulHtmlMailMessageNew = MailMessage.Load(strMulHtmlTempfileNew);
                                string strMulNewHtmlfilenameNew = folderPath + "\\" + "Temp_" + num.ToString() + "_html.html";

                                mulHtmlMailMessageNew.Save(strMulNewHtmlfilenameNew, SaveOptions.DefaultHtml);

                                if (File.Exists(strMulHtmlTempfileNew) == true)
                                    File.Delete(strMulHtmlTempfileNew);

                                Byte[] byHtmNew = File.ReadAllBytes(strMulNewHtmlfilenameNew);

                                MapiMessage mapiNewMessageNew = MapiMessage.FromMailMessage(mulHtmlMailMessageNew);
                                string strNewSubjectNew = string.Empty;

                                string strAttachmentNames = string.Empty;

                                foreach (Aspose.Email.Outlook.MapiAttachment attach in mapiNewMessageNew.Attachments)
                                {
                                    string strAName = string.Empty;

                                    if (attach.LongFileName != null) strAName = attach.LongFileName;
                                    else if (attach.DisplayName != null) strAName = attach.DisplayName;
                                    else if (attach.FileName != null) strAName = attach.FileName;

                                    // Attachment names are cut to their last path component before
                                    // saving.
                                    strAName = AttachmentFileName(strAName);

                                    // Resource string 1310 is appended straight onto folderPath,
                                    // giving the same attachment folder as the TIFF and RTF
                                    // branches.
                                    string strAttachFolder = folderPath + ResourceStrings.LocalizedStrings.GetString(1310);

                                    if (!Directory.Exists(strAttachFolder))
                                        Directory.CreateDirectory(strAttachFolder);

                                    string strAttachFile = strAttachFolder + "\\" + strAName;

                                    // A clashing name gets the message number in front, for
                                    // example "17_a.txt".
                                    if (File.Exists(strAttachFile) == true)
                                    {
                                        strAName = num.ToString() + "_" + strAName;
                                        strAttachFile = strAttachFolder + "\\" + strAName;
                                    }

                                    // A failing save ends the whole Excel branch, since there is
                                    // no per-attachment try.
                                    attach.Save(strAttachFile);

                                    if (strAName.Length > 0)
                                    {
                                        strAttachmentNames += strAName;
                                        strAttachmentNames += ", ";
                                    }
                                }


                                string strSubject = string.Empty;
                                string strSubject1 = string.Empty;

                                try
                                {
                                    strSubject1 = strLanSubject;
                                }
                                catch
                                {
                                }

                                // The header table matches the other HTML-based outputs, with
                                // values read from the reloaded copy.
                                strSubject = "<table border=\"1\" cellpadding=\"1\" cellspacing=\"1\"><tbody><tr><td><table border=\"0\" cellpadding=\"1\" cellspacing=\"0\"><tbody><tr><td bgcolor=\"#ffffff\" width=\"60\"><strong>" + strSubject1 + "</strong></td><td bgcolor=\"#ffffff\" width=\"60\"><font face=\"Arial\"></font></td></tr>";

                                try
                                {
                                    if (mulHtmlMailMessageNew.Date.ToString().Length > 0)
                                        strSubject = strSubject + "<tr><td bgcolor=\"#ffffff\" width=\"60\"><strong>" + strLanSent + "</strong></td><td bgcolor=\"#ffffff\" width=\"\">" + mulHtmlMailMessageNew.Date.ToString() + "</td></tr>";
                                }
                                catch
                                {
                                }

                                try
                                {
                                    if (mulHtmlMailMessageNew.From.ToString().Length > 0)
                                        strSubject = strSubject + "<tr><td bgcolor=\"#ffffff\" width=\"60\"><strong>" + strLanFrom + "</strong></td><td bgcolor=\"#ffffff\" width=\"\">" + System.Net.WebUtility.HtmlEncode(mulHtmlMailMessageNew.From.ToString()) + "</td></tr>";
                                }
                                catch
                                {
                                }

                                try
                                {
                                    if (mulHtmlMailMessageNew.To.ToString().Length > 0)
                                        strSubject = strSubject + "<tr><td bgcolor=\"#ffffff\" width=\"60\"><strong>" + strLanTo + "</strong></td><td bgcolor=\"#ffffff\" width=\"\">" + System.Net.WebUtility.HtmlEncode(mulHtmlMailMessageNew.To.ToString()) + "</td></tr>";
                                }
                                catch
                                {
                                }

                                try
                                {
                                    if (mulHtmlMailMessageNew.CC.Count > 0)
                                        strSubject = strSubject + "<tr><td bgcolor=\"#ffffff\" width=\"60\"><strong>" + strLanCc + "</strong></td><td bgcolor=\"#ffffff\" width=\"\">" + System.Net.WebUtility.HtmlEncode(mulHtmlMailMessageNew.CC.ToString()) + "</td></tr>";
                                }
                                catch
                                {
                                }
                                try
                                {
                                    if (mulHtmlMailMessageNew.Bcc.Count > 0)
                                        strSubject = strSubject + "<tr><td bgcolor=\"#ffffff\" width=\"60\"><strong>" + strLanBcc + "</strong></td><td bgcolor=\"#ffffff\" width=\"\">" + System.Net.WebUtility.HtmlEncode(mulHtmlMailMessageNew.Bcc.ToString()) + "</td></tr>";
                                }
                                catch
                                {
                                }

                                try
                                {
                                    if (mulHtmlMailMessageNew.Subject.ToString().Length > 0)
                                    {
                                        strSubject = strSubject + "<tr><td bgcolor=\"#ffffff\" width=\"60\"><strong>" + strLanSubject + "</strong></td><td bgcolor=\"#ffffff\" width=\"\">" + System.Net.WebUtility.HtmlEncode(mulHtmlMailMessageNew.Subject.ToString()) + "</td></tr>";

                                        strNewSubjectNew = mulHtmlMailMessageNew.Subject.ToString();
                                        strNewSubjectNew = strNewSubjectNew.Trim();
                                        strNewSubjectNew = strNewSubjectNew.Replace(':', '_');
                                        strNewSubjectNew = strNewSubjectNew.Replace('*', '_');
                                        strNewSubjectNew = strNewSubjectNew.Replace('?', '_');
                                        strNewSubjectNew = strNewSubjectNew.Replace('>', '_');
                                        strNewSubjectNew = strNewSubjectNew.Replace('<', '_');
                                        strNewSubjectNew = strNewSubjectNew.Replace('|', '_');
                                        strNewSubjectNew = strNewSubjectNew.Replace('"', '_');
                                        strNewSubjectNew = strNewSubjectNew.Replace('\\', '_');
                                        strNewSubjectNew = strNewSubjectNew.Replace('/', '_');
                                        strNewSubjectNew = strNewSubjectNew.Replace(((char)(9)), '_');
                                        strNewSubjectNew = strNewSubjectNew.Replace(((char)(10)), '_');
                                    }
                                }
                                catch
                                {
                                }

                                try
                                {
                                    if (strAttachmentNames.Length > 0)
                                        strSubject = strSubject + "<tr><td bgcolor=\"#ffffff\" width=\"60\"><strong>" + strLanAttachments + "</strong></td><td bgcolor=\"#ffffff\" width=\"\">" + System.Net.WebUtility.HtmlEncode(strAttachmentNames) + "</td></tr>";
                                }
                                catch
                                {
                                }


                                strSubject = strSubject + "</tbody></table></td></tr></tbody></table>";


                                strSubject = strSubject + "<BR>";
                                strSubject = strSubject + System.Text.Encoding.UTF8.GetString(byHtmNew);
                                strSubject = strSubject + "<div></div>";

                                mulHtmlMailMessageNew.HtmlBody = strSubject;

                                // The temporary HTML with the header in front becomes the
                                // spreadsheet converter's input.
                                System.IO.File.WriteAllBytes(strMulNewHtmlfilenameNew, System.Text.Encoding.UTF8.GetBytes(strSubject));

                                //// Apply the subject to the final Excel file
                                string strFinalFilenameforExcel = string.Empty;
                                // The final name follows the shared scheme, with the extension
                                // .xlsx.
                                strFinalFilenameforExcel = BuildMessageFileName(mulHtmlMailMessageNew, num, strTreePath);

                                string strFinalExcelFilename = folderPath + "\\" + strFinalFilenameforExcel + ".xlsx";

                                if (File.Exists(strFinalExcelFilename) == true)
                                {
                                    strFinalExcelFilename = string.Empty;
                                    strFinalExcelFilename = folderPath + "\\" + strFinalFilenameforExcel + "_" + num.ToString() + ".xlsx";
                                }

                                try
                                {
                                    // Create-then-check probe, with "<num>.xlsx" as the fallback
                                    // name.
                                    using (System.IO.FileStream FileNew = System.IO.File.Create(strFinalExcelFilename)) { System.IO.File.Create(strFinalExcelFilename).Close(); }
                                }
                                catch
                                {
                                }

                                // The probe file is deleted so the converter writes to an empty
                                // name.
                                if (System.IO.File.Exists(strFinalExcelFilename) == true)
                                    System.IO.File.Delete(strFinalExcelFilename);
                                else
                                    strFinalExcelFilename = folderPath + "\\" + num.ToString() + ".xlsx";

                                //// Real saving Excel files from HTML.
                                int t1 = officeConverter.ConvertFile(strMulNewHtmlfilenameNew, strFinalExcelFilename, SautinSoft.UseOffice.eDirection.HTML_to_XLS);

                                // The temporary HTML is deleted after the HTML-to-spreadsheet
                                // conversion. Extracted attachments stay in the attachment folder.
                                if (File.Exists(strMulNewHtmlfilenameNew) == true)
                                    File.Delete(strMulNewHtmlfilenameNew);
                            }
                            catch
                            {
                            }
                        }
                    }
                }
                catch
                {
                }
            }
            catch
            {
            }
        }

        /// <summary>
        ///     Returns the last component of an attachment name, dropping any folder parts.</summary>
        private static string AttachmentFileName(string name)
        {
            // Null or empty names are returned unchanged, so callers that concatenate the result
            // get the bare folder path for an unnamed attachment.
            if (string.IsNullOrEmpty(name))
                return name;

            // Backslash, slash and colon all count as separators, so "C:\docs\a.txt", "x/y/a.txt"
            // and "C:a.txt" all reduce to "a.txt".
            int idx = name.LastIndexOfAny(new char[] { '\\', '/', ':' });
            // A name ending in a separator, such as "dir\", reduces to an empty string.
            string strName = idx >= 0 ? name.Substring(idx + 1) : name;

            // A bare "." or ".." would refer to the folder itself or its parent once joined to a
            // path, so the dots become underscores, giving "_" or "__".
            if (strName == "." || strName == "..")
                strName = strName.Replace('.', '_');

            return strName;
        }

        #endregion
        #endregion
    }

    #endregion
}
