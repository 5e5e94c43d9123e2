/*
 * Runs the conversion wizard's main window. At load it resets the controls, proposes a
 * time-stamped output folder on the desktop, and trims the mode list when the professional edition
 * is off. BuildMessageFileName turns an exported message's subject, sender, date, source file or
 * index into a file name according to fileNameStyle. ImportMboxFiles opens a Notes session and
 * walks srcMboxFiles in order. Each time a file's first-level folder under strSourceDirectory
 * changes, it creates a new Notes database from a template, then hands every file with its
 * relative folder path to ReadFolderStructure. srcMboxFiles and strSourceDirectory must be filled
 * before the import starts, and cancelRequested and blDemo decide how far the loop goes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using Aspose.Email.Outlook.Pst;
using Aspose.Email.Formats.Mbox;

namespace QuadeRio
{

    /// <summary>
    /// Main window of the conversion wizard.
    /// </summary>
    public partial class frmMainControl : System.Windows.Forms.Form
    {
        /// <summary>
        /// Created and initialised at the start of ImportMboxFiles and set back to null once the
        /// file loop ends.
        /// </summary>
        Domino.NotesSession notesSession = null;
        Domino.NotesDatabase spareDatabase = null;
        /// <summary>
        /// Notes database that the current first-level folder's files go into; it is replaced each
        /// time that folder name changes during an import.
        /// </summary>
        Domino.NotesDatabase targetDatabase = null;
        /// <summary>
        /// Set to null before and after an import run.
        /// </summary>
        Domino.NotesDatabase sourceDatabase = null;

        /// <summary>
        /// When false, InitializeUiState removes nine entries from the mode list at load.
        /// </summary>
        public bool blProfessionalEd = false;
        public bool blNsfURL = false;
        Aspose.Email.Outlook.Pst.PersonalStorage OutputStorage;

        public bool blCompress = false;
        public bool blChilkatSuccess = false;
        public Chilkat.Gzip GzipTool;

        Aspose.Email.Formats.Mbox.MboxrdStorageWriter mboxWriter;
        SautinSoft.UseOffice officeConverter;

        public List<string> ListSelectedPath;

        public string strApplicationTitle;
        public string strMessageBoxCaption;
        string pendingMessage;
        /// <summary>
        /// When true, the import stops after 25 files and shows an extra message after the result.
        /// </summary>
        public bool blDemo = false;
        /// <summary>
        /// Checked before each file in the import loop; once set, no further files start and the
        /// result message reports cancellation.
        /// </summary>
        bool cancelRequested = false;
        Thread worker;  // for start and stop activity

        string tempPath;
        /// <summary>
        /// Selects one of the layouts 0 to 10 in BuildMessageFileName; any other value gives an
        /// empty file name.
        /// </summary>
        int fileNameStyle = 0;
        int selectedMode = 0;

        /// <summary>
        /// Root folder of the mailbox files. The import skips exactly one character after its
        /// length to reach the first-level folder name, so it must not end with a separator.
        /// </summary>
        public string strSourceDirectory;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ProgressBar mainProgressBar;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.TextBox outputPathBox;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private System.Windows.Forms.RadioButton optionRadioButton;
        private System.Windows.Forms.TextBox sourcePathBox;
        private System.Windows.Forms.Label outputLabel;
        private System.Windows.Forms.Label sourceLabel;
        private System.Windows.Forms.Button browseButton;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
        private System.Windows.Forms.Label statusLabel;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Label countLabel;
        private System.Windows.Forms.Label titleLabel;
        private System.Windows.Forms.DataGridView fileGrid;
        private System.Windows.Forms.GroupBox optionsGroup;
        private System.Windows.Forms.PictureBox logoPictureBox;
        private System.Windows.Forms.PictureBox bannerPictureBox;
        private System.Windows.Forms.Button upgradeButton;
        private System.Windows.Forms.ComboBox formatComboBox;
        private System.Windows.Forms.ComboBox modeComboBox;
        private System.Windows.Forms.Label formatLabel;
        private System.Windows.Forms.Label folderLabel;
        private System.Windows.Forms.Button startButton;
        private System.Windows.Forms.Label versionLabel;
        private System.Windows.Forms.PictureBox iconPictureBox;
        private System.Windows.Forms.CheckBox splitPstCheckBox;
        private System.Windows.Forms.Button browseButton2;

        /// <summary>
        /// Set once per first-level folder from the output folder, the folder name and the database
        /// name.
        /// </summary>
        string nsfPath = string.Empty;
        string lastDetail = string.Empty;
        string currentFolderName = string.Empty;
        string outputKind = string.Empty;

        /// <summary>
        /// Full paths of the source mailbox files, all expected under strSourceDirectory and read
        /// with ToString. Files of the same first-level folder should be adjacent, because a new
        /// database is created whenever consecutive entries differ in that folder.
        /// </summary>
        public ArrayList srcMboxFiles = new ArrayList();
        public string GlobalFolderName = string.Empty;
        ArrayList folderList = new ArrayList();

        int currentLevel = 1;
        ArrayList skippedFiles = new ArrayList();

        #region Initialization
        /// <summary>
        /// Constructor
        /// </summary>
        public frmMainControl()
        {
            //
            // required for windows form designer support
            //
            InitializeComponent();

            this.FormClosing += new FormClosingEventHandler(frmMainControl_FormClosing);
        }

        /// <summary>
        /// Pads the window title on the left so that it appears centred in the caption bar.
        /// </summary>
        private void CenterTitleText()
        {
            // The left offset is half the form width minus half the trimmed title width. The
            // padding string from resource 1 is repeated until its total width reaches that
            // offset. With Width 600, a title 200 wide and a padding unit 5 wide, xPos is 200. The
            // loop runs for u = 0 to 190 and adds 39 units to the first one, 40 in all.
            Graphics graphics = CreateGraphics();
            // Width / 2 is integer division before the float conversion, so an odd width drops the
            // half pixel.
            float width = Width / 2;
            SizeF size = graphics.MeasureString(this.Text.Trim(), this.Font);

            double xPos = width - size.Width / 2;

            size = graphics.MeasureString(ResourceStrings.LocalizedStrings.GetString(1), this.Font);
            double areaWidth = size.Width;
            // Disposed only after both measurements, which need it.
            graphics.Dispose();

            string unitOfLength = ResourceStrings.LocalizedStrings.GetString(1);

            for (double u = 0; u + areaWidth < xPos; u += areaWidth)
                unitOfLength += ResourceStrings.LocalizedStrings.GetString(1);

            this.Text = unitOfLength + this.Text.Trim();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // components holds the designer-created components and is disposed only on an explicit
            // Dispose, not from a finalizer.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Form Load

        /// <summary>
        /// Sets the controls to their starting state when the form loads.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnFormLoad(object sender, System.EventArgs e)
        {
            // The controls must be in their default state before FinishStartup runs.
            InitializeUiState();
            FinishStartup();
        }

        private bool InitializeUiState()
        {
            if (blDemo)
                upgradeButton.Visible = false;
            else
            {
                upgradeButton.Visible = true;
                logoPictureBox.Enabled = false;
            }

            // Naming style, format and mode all go back to their first entry. SelectedIndex 0
            // throws ArgumentOutOfRangeException if a combo box has no items.
            fileNameStyle = 0;
            formatComboBox.SelectedIndex = 0;
            modeComboBox.SelectedIndex = 0;
            selectedMode = 0;

            formatComboBox.Enabled = false;
            // The save dialog starts on the desktop, while the text box is replaced below with a
            // time-stamped folder inside it.
            outputPathBox.Text = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);

            saveFileDialog.InitialDirectory = outputPathBox.Text;
            outputKind = ResourceStrings.LocalizedStrings.GetString(4);

            // The suggested output folder is the desktop, resource 54 and the current time
            // formatted with the pattern in resource 21. Each load can therefore propose a new
            // folder, down to that pattern's resolution.
            string timeStamp = DateTime.Now.ToString(ResourceStrings.LocalizedStrings.GetString(21));
            string outputFolder = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            outputFolder += ResourceStrings.LocalizedStrings.GetString(54) + timeStamp;
            outputPathBox.Text = outputFolder;
            outputKind = ResourceStrings.LocalizedStrings.GetString(4);

            // Removing index 4 nine times deletes the original entries 4 to 12, because each
            // removal shifts the next entry down. The list must hold at least 13 items or RemoveAt
            // throws, and entries 0 to 3 remain.
            if (!blProfessionalEd)
            {
                modeComboBox.Items.RemoveAt(4);
                modeComboBox.Items.RemoveAt(4);
                modeComboBox.Items.RemoveAt(4);
                modeComboBox.Items.RemoveAt(4);
                modeComboBox.Items.RemoveAt(4);
                modeComboBox.Items.RemoveAt(4);
                modeComboBox.Items.RemoveAt(4);
                modeComboBox.Items.RemoveAt(4);
                modeComboBox.Items.RemoveAt(4);
            }

            // Always returns true.
            return true;
        }


        #endregion


        #region message file name
        /// <summary>
        /// Builds the file name of an exported message from its subject, sender and date,
        /// following the selected naming style.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="index"></param>
        /// <param name="sourceFile"></param>
        /// <returns></returns>
        string BuildMessageFileName(Aspose.Email.Mail.MailMessage message, int index, string sourceFile)
        {
            // Every part defaults to empty, so a failure in any of the guarded blocks below leaves
            // that part empty instead of ending the method.
            String strPath =string.Empty;
            String strSubj=string.Empty;
            String strFrom=string.Empty;
            String strDay=string.Empty;
            String strMon=string.Empty;
            String strYear=string.Empty;
            String strHour=string.Empty;
            String strMin=string.Empty;
            String strSec=string.Empty;
            String strUser=string.Empty;

            try
            {
                // A null or empty subject leaves strSubj empty.
                if (null != message.Subject)
                {
                    if (0 < message.Subject.Length)
                    {
                        strSubj = message.Subject;

                        // Replace invalid characters with underscores.
                        strSubj = strSubj.Replace(':', '_');
                        strSubj = strSubj.Replace('*', '_');
                        strSubj = strSubj.Replace('?', '_');
                        strSubj = strSubj.Replace('>', '_');
                        strSubj = strSubj.Replace('<', '_');
                        strSubj = strSubj.Replace('|', '_');
                        strSubj = strSubj.Replace('"', '_');
                        strSubj = strSubj.Replace('\\', '_');
                        strSubj = strSubj.Replace('/', '_');
                        strSubj = strSubj.Replace('\t', '_');
                        strSubj = strSubj.Replace('\n', '_');
                    }
                }
            }
            catch
            {
            }
            // A null From makes ToString throw; the catch leaves strFrom empty.
            try
            {
                // The sender text is trimmed and then gets the same character replacements as the
                // subject.
                if (0 < message.From.ToString().Length)
                {
                    strFrom = message.From.ToString();
                    strFrom = strFrom.Trim();
                    strFrom = strFrom.Replace(':', '_');
                    strFrom = strFrom.Replace('*', '_');
                    strFrom = strFrom.Replace('?', '_');
                    strFrom = strFrom.Replace('>', '_');
                    strFrom = strFrom.Replace('<', '_');
                    strFrom = strFrom.Replace('|', '_');
                    strFrom = strFrom.Replace('"', '_');
                    strFrom = strFrom.Replace('\\', '_');
                    strFrom = strFrom.Replace('/', '_');
                    strFrom = strFrom.Replace('\t', '_');
                    strFrom = strFrom.Replace('\n', '_');
                }
            }
            catch
            {
            }

            // Date parts are not zero-padded, so 5 March gives day "5" and month "3".
            try
            {
                strDay = message.Date.Day.ToString();
                strMon = message.Date.Month.ToString();
                strYear = message.Date.Year.ToString();

                strHour = message.Date.Hour.ToString();
                strMin = message.Date.Minute.ToString();
                strSec = message.Date.Second.ToString();

            }
            catch
            {
            }
            // Style 0 ignores the message and uses the source file name without its extension:
            // "C:\in\box.mbx" gives "box". A path with no backslash gives an empty name, and a
            // name with no dot is kept whole.
            if(0 == fileNameStyle)
            {
                strUser = string.Empty;
                int pos = sourceFile.LastIndexOf('\\');

                if (-1 != pos)
                {
                    strUser = sourceFile.Substring(pos+1);
                    
                    // The last dot is used, so "a.b.mbx" gives "a.b".
                    pos = strUser.LastIndexOf('.');

                    if (-1 != pos)
                    {
                        strUser = strUser.Substring(0, pos);
                    }
                }
                strPath = strUser;
            }
            else if(1 == fileNameStyle)
            {
                // Styles 1 to 9 join the same parts in different orders, with the separators held
                // in resources 75 and 78, plus resource 1 in style 5.
                strPath = strSubj + ResourceStrings.LocalizedStrings.GetString(75) + strDay + ResourceStrings.LocalizedStrings.GetString(78) + strMon + ResourceStrings.LocalizedStrings.GetString(78) + strYear;
            }
            else if(2 == fileNameStyle)
            {
                strPath = strFrom + ResourceStrings.LocalizedStrings.GetString(75) + strSubj + ResourceStrings.LocalizedStrings.GetString(75) + strYear + ResourceStrings.LocalizedStrings.GetString(78) + strMon + ResourceStrings.LocalizedStrings.GetString(78) + strDay;
            }
            else if(3 == fileNameStyle)
            {
                strPath = strFrom + ResourceStrings.LocalizedStrings.GetString(75) +  strSubj + ResourceStrings.LocalizedStrings.GetString(75) + strDay + ResourceStrings.LocalizedStrings.GetString(78) + strMon + ResourceStrings.LocalizedStrings.GetString(78) + strYear;
            }
            else if(4 == fileNameStyle)
            {
                strPath = strDay + ResourceStrings.LocalizedStrings.GetString(78) + strMon + ResourceStrings.LocalizedStrings.GetString(78) + strYear + ResourceStrings.LocalizedStrings.GetString(75) + strFrom + ResourceStrings.LocalizedStrings.GetString(75) + strSubj;
            }
            else if(5 == fileNameStyle)
            {
                strPath = strYear + ResourceStrings.LocalizedStrings.GetString(78) + strMon + ResourceStrings.LocalizedStrings.GetString(78) + strDay + ResourceStrings.LocalizedStrings.GetString(1) + strHour + ResourceStrings.LocalizedStrings.GetString(75) + strMin + ResourceStrings.LocalizedStrings.GetString(75) + strSec + ResourceStrings.LocalizedStrings.GetString(75) + strFrom + ResourceStrings.LocalizedStrings.GetString(75) + strSubj;
            }
            else if (6 == fileNameStyle)
            {
                // Hour and minute are joined with no separator and no padding, so 9:05 gives "95".
                strPath = strYear + ResourceStrings.LocalizedStrings.GetString(78) + strMon + ResourceStrings.LocalizedStrings.GetString(78) + strDay + ResourceStrings.LocalizedStrings.GetString(78) + strHour + strMin;
            }
            else if(7 == fileNameStyle)
            {
                strPath = strFrom + ResourceStrings.LocalizedStrings.GetString(75) + strYear + ResourceStrings.LocalizedStrings.GetString(78) + strMon + ResourceStrings.LocalizedStrings.GetString(78) + strDay + ResourceStrings.LocalizedStrings.GetString(78) + strHour + strMin;
            }
            else if(8 == fileNameStyle)
            {
                strPath = strMon + ResourceStrings.LocalizedStrings.GetString(78) + strDay + ResourceStrings.LocalizedStrings.GetString(78) + strYear + ResourceStrings.LocalizedStrings.GetString(75) + strSubj + ResourceStrings.LocalizedStrings.GetString(75) + strFrom;
            }
            else if(9 == fileNameStyle)
            {
                strPath = strYear + ResourceStrings.LocalizedStrings.GetString(78) + strMon + ResourceStrings.LocalizedStrings.GetString(78) + strDay + ResourceStrings.LocalizedStrings.GetString(75) + strFrom + ResourceStrings.LocalizedStrings.GetString(75) + strSubj;
            }
            else if (10 == fileNameStyle)
            {
                // Style 10 uses only the index passed by the caller.
                strPath = index.ToString();
            }

            // The name has neither folder nor extension; the caller supplies them.
            return strPath;
        }


        #endregion

        #region Mbox file import

        /// <summary>
        /// Opens a Notes session, creates one Notes database per first-level source folder from a mail template
        /// and hands every source mailbox file on to ReadFolderStructure. At the end the result is shown
        /// and the output folder is opened.
        /// </summary>
        private void ImportMboxFiles()
        {
            try
            {
                string strSearchDirectory = string.Empty;
                string strNotesVersion = string.Empty;
                try
                {
                    updateConvertingProgress(-1);

                    // Any failure while opening the session or reading its version, including a
                    // cleaned version shorter than three characters, shows message 104, re-enables
                    // the buttons and returns before any file is read.
                    notesSession = new Domino.NotesSessionClass();
                    notesSession.Initialize("");
                    strNotesVersion = notesSession.NotesVersion;
                    strNotesVersion = strNotesVersion.Replace(ResourceStrings.LocalizedStrings.GetString(81), "");

                    // The first three characters of the cleaned version, with two resource strings
                    // removed, become the part of the template path built below.
                    strSearchDirectory = strNotesVersion.Substring(0, 3);

                    if (0 < strSearchDirectory.Length)
                    {
                        strSearchDirectory = strSearchDirectory.Replace(ResourceStrings.LocalizedStrings.GetString(98), "");
                        strSearchDirectory = strSearchDirectory.Replace(ResourceStrings.LocalizedStrings.GetString(101), "");
                    }
                }
                catch
                {
                    string sMsg = ResourceStrings.LocalizedStrings.GetString(104);

                    TopMostMessageBox.Show(sMsg, strMessageBoxCaption, MessageBoxButtons.OK);

                    EnableButtonsAfterRun();

                    return;
                }

                bool _levelFound = false;
                string oldsubFolder1 = string.Empty;
                string strSubF1 = string.Empty;

                // Starts at the source directory length and is moved to the separator that follows
                // the first-level folder.
                int levelOneFolderEnd = strSourceDirectory.Length;

                try
                {
                    // The search starts one past the source directory length, which skips the
                    // separator that follows it. For source "C:\in" and file
                    // "C:\in\Alice\box.mbx", pos is 11, the first-level folder is "Alice" and
                    // levelOneFolderEnd becomes 11. An empty list throws here, is caught, and
                    // leaves the folder name empty.
                    int pos = srcMboxFiles[0].ToString().IndexOf('\\', levelOneFolderEnd + 1);
                    if (-1 != pos)
                    {
                        oldsubFolder1 = srcMboxFiles[0].ToString().Substring(levelOneFolderEnd + 1, (pos - levelOneFolderEnd - 1));
                        levelOneFolderEnd = pos;
                    }
                }
                catch { }

                blNsfURL = true;
                sourceDatabase = null;
                targetDatabase = null;

                for (int u = 0; u < srcMboxFiles.Count; u++)
                {
                    if (cancelRequested || (blDemo && (u >= 25)))   // demo version converts at most 25 files
                        break;

                    try
                    {
                        // Recomputed for every file. A file lying directly in strSourceDirectory
                        // has no further separator, so oldsubFolder1 keeps the previous file's
                        // folder and levelOneFolderEnd stays at the source length.
                        if (!_levelFound)
                        {
                            levelOneFolderEnd = strSourceDirectory.Length;
                            int levelPos = srcMboxFiles[u].ToString().IndexOf('\\', levelOneFolderEnd + 1);
                            if (-1 != levelPos)
                            {
                                oldsubFolder1 = srcMboxFiles[u].ToString().Substring(levelOneFolderEnd + 1, (levelPos - levelOneFolderEnd - 1));
                                levelOneFolderEnd = levelPos;
                            }
                        }
                    }
                    catch { }

                    if (!_levelFound)
                    {
                        try
                        {
                            // A database is created only when the first-level folder differs from
                            // the last one handled. The first "Alice" file creates one, later
                            // "Alice" files reuse it, and a "Bob" file creates the next. An empty
                            // folder name on the first file creates none, because both strings
                            // start empty.
                            if (oldsubFolder1 != strSubF1)
                            {
                                strSubF1 = oldsubFolder1;
                                string strDbName = string.Empty;
                                // When the source directory contains a backslash, the database
                                // name is the folder directly holding the file, so
                                // "C:\in\Alice\Inbox\box.mbx" gives "Inbox".
                                int namePos = srcMboxFiles[u].ToString().LastIndexOf('\\');
                                if (-1 != namePos)
                                    strDbName = srcMboxFiles[u].ToString().Substring(namePos + 1);

                                namePos = strSourceDirectory.LastIndexOf('\\');
                                if (-1 != namePos)
                                {
                                    namePos = srcMboxFiles[u].ToString().LastIndexOf('\\');
                                    if (-1 != namePos)
                                    {
                                        strDbName = srcMboxFiles[u].ToString().Substring(0, namePos);
                                        namePos = strDbName.LastIndexOf('\\');
                                        if (-1 != namePos)
                                            strDbName = strDbName.Substring(namePos + 1);
                                    }
                                }
                                else
                                    strDbName = srcMboxFiles[u].ToString().Substring(namePos + 1);

                                // Cleared first, so a failed creation below leaves it null instead
                                // of pointing at the previous folder's database. strSubF1 is
                                // already updated, so later files of the same folder do not retry
                                // the creation.
                                targetDatabase = null;
                                // nsfPath and the new database's file share the output folder,
                                // first-level folder and database name, but take their endings
                                // from different resources, 255 and 276.
                                nsfPath = outputPathBox.Text + ResourceStrings.LocalizedStrings.GetString(252) + oldsubFolder1 + ResourceStrings.LocalizedStrings.GetString(75) + strDbName + ResourceStrings.LocalizedStrings.GetString(255);
                                string strTargetFile = outputPathBox.Text + ResourceStrings.LocalizedStrings.GetString(252) + oldsubFolder1 + ResourceStrings.LocalizedStrings.GetString(75) + strDbName + ResourceStrings.LocalizedStrings.GetString(276);
                                // The template path is resource 285, the version characters
                                // derived above and resource 294.
                                string strTemplateFile = ResourceStrings.LocalizedStrings.GetString(285) + strSearchDirectory + ResourceStrings.LocalizedStrings.GetString(294);
                                Domino.NotesDatabase templateDatabase = notesSession.GetDatabase("", strTemplateFile, true);
                                targetDatabase = templateDatabase.CreateFromTemplate("", strTargetFile, true, 0);
                                // Gives the name in resource 303 reader access to the new
                                // database.
                                targetDatabase.GrantAccess(ResourceStrings.LocalizedStrings.GetString(303), Domino.ACLLEVEL.ACLLEVEL_READER);
                            }
                        }
                        catch { }
                    }

                    // This is the file's path below the first-level folder, minus the file name.
                    // With levelOneFolderEnd 11, "C:\in\Alice\Inbox\box.mbx" gives "Inbox". A
                    // file directly inside the first-level folder has no separator left, so the
                    // file name itself stays.
                    string _FolderPathIdentification = srcMboxFiles[u].ToString().Substring(levelOneFolderEnd + 1);
                    int folderPos = _FolderPathIdentification.LastIndexOf('\\');

                    if (-1 != folderPos)
                    {
                        _FolderPathIdentification = _FolderPathIdentification.Substring(0, folderPos);
                    }

                    // Every file is passed on with its index, full path and relative folder, even
                    // when no database could be created for its folder.
                    ReadFolderStructure(u, 10, null, "", srcMboxFiles[u].ToString(), _FolderPathIdentification);
                }

                try
                {
                    // Clearing these fields keeps later code from using this run's session or
                    // databases.
                    sourceDatabase = null; targetDatabase = null;
                    notesSession = null; 
                }
                catch (Exception)
                {
                }

                string msg;

                // Report the result.
                if (cancelRequested)
                    msg = ResourceStrings.LocalizedStrings.GetString(318);
                else
                    msg = ResourceStrings.LocalizedStrings.GetString(357);

                string pstPath = outputPathBox.Text.Trim();
                msg = msg + ResourceStrings.LocalizedStrings.GetString(426) + pstPath;
                string s1 = outputPathBox.Text;

                // Buttons are re-enabled before the message boxes, which block until the user
                // dismisses them.
                EnableButtonsAfterRun();

                TopMostMessageBox.Show(msg, strMessageBoxCaption);

                // Demo runs get a second message after the result.
                if (blDemo)
                {
                    msg = ResourceStrings.LocalizedStrings.GetString(493);
                    TopMostMessageBox.Show(msg, strMessageBoxCaption);
                }

                // The output folder is opened with the program named in resource 733 only if it
                // exists.
                bool dirExists = Directory.Exists(s1);
                if (dirExists == true)
                {
                    Process.Start(ResourceStrings.LocalizedStrings.GetString(733), s1);
                }
                try
                {
                    // A failure to start the completion target is ignored, so it cannot turn a
                    // finished run into an error message.
                    Process.Start(GetCompletionTarget(outputPathBox.Text.Trim()));
                }
                catch
                {

                }
            }

            catch (Exception msgex)
            {
                // Any failure not caught further in shows its message and re-enables the buttons,
                // so the form can be used again.
                MessageBox.Show(msgex.Message);
                EnableButtonsAfterRun();
            }
        }

        #endregion

    }
}
