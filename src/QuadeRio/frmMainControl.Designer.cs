using System;
using System.Collections.Generic;
using Domino;
using System.Windows.Forms;


namespace QuadeRio
{
    public partial class frmMainControl : System.Windows.Forms.Form
    {
        /// <summary>
        /// Control Name strings differ from field names, so lookups by Name must use the strings.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMainControl));
            mainProgressBar = new System.Windows.Forms.ProgressBar();
            openFileDialog = new System.Windows.Forms.OpenFileDialog();
            outputPathBox = new System.Windows.Forms.TextBox();
            saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            optionRadioButton = new System.Windows.Forms.RadioButton();
            sourcePathBox = new System.Windows.Forms.TextBox();
            outputLabel = new System.Windows.Forms.Label();
            sourceLabel = new System.Windows.Forms.Label();
            browseButton = new System.Windows.Forms.Button();
            folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            statusLabel = new System.Windows.Forms.Label();
            progressBar = new System.Windows.Forms.ProgressBar();
            countLabel = new System.Windows.Forms.Label();
            titleLabel = new System.Windows.Forms.Label();
            fileGrid = new System.Windows.Forms.DataGridView();
            optionsGroup = new System.Windows.Forms.GroupBox();
            logoPictureBox = new System.Windows.Forms.PictureBox();
            bannerPictureBox = new System.Windows.Forms.PictureBox();
            upgradeButton = new System.Windows.Forms.Button();
            formatComboBox = new System.Windows.Forms.ComboBox();
            modeComboBox = new System.Windows.Forms.ComboBox();
            formatLabel = new System.Windows.Forms.Label();
            folderLabel = new System.Windows.Forms.Label();
            startButton = new System.Windows.Forms.Button();
            versionLabel = new System.Windows.Forms.Label();
            browseButton2 = new System.Windows.Forms.Button();
            iconPictureBox = new System.Windows.Forms.PictureBox();
            splitPstCheckBox = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)fileGrid).BeginInit();
            ((System.ComponentModel.ISupportInitialize)logoPictureBox).BeginInit();
            ((System.ComponentModel.ISupportInitialize)bannerPictureBox).BeginInit();
            ((System.ComponentModel.ISupportInitialize)iconPictureBox).BeginInit();
            SuspendLayout();
            // 
            // mainProgressBar
            // 
            mainProgressBar.Location = new System.Drawing.Point(569, 403);
            mainProgressBar.Name = "progressBar1";
            mainProgressBar.Size = new System.Drawing.Size(31, 9);
            mainProgressBar.TabIndex = 51;
            mainProgressBar.Visible = false;
            // 
            // openFileDialog
            // 
            openFileDialog.FileName = "openFileDialog1";
            // 
            // outputPathBox
            // 
            outputPathBox.BackColor = System.Drawing.Color.White;
            outputPathBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            outputPathBox.Location = new System.Drawing.Point(204, 127);
            outputPathBox.Name = "txtmpath";
            outputPathBox.ReadOnly = true;
            outputPathBox.Size = new System.Drawing.Size(399, 23);
            outputPathBox.TabIndex = 12;
            // 
            // saveFileDialog
            // 
            saveFileDialog.Filter = "   |*.*";
            saveFileDialog.FileOk += new System.ComponentModel.CancelEventHandler(OnSaveFileOk);
            // 
            // optionRadioButton
            // 
            optionRadioButton.Location = new System.Drawing.Point(0, 0);
            optionRadioButton.Name = "rb1";
            optionRadioButton.Size = new System.Drawing.Size(104, 24);
            optionRadioButton.TabIndex = 0;
            // 
            // sourcePathBox
            // 
            sourcePathBox.BackColor = System.Drawing.Color.White;
            sourcePathBox.Location = new System.Drawing.Point(250, 430);
            sourcePathBox.Name = "txtpass";
            sourcePathBox.ReadOnly = true;
            sourcePathBox.Size = new System.Drawing.Size(184, 20);
            sourcePathBox.TabIndex = 43;
            sourcePathBox.Visible = false;
            // 
            // outputLabel
            // 
            outputLabel.AutoSize = true;
            outputLabel.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            outputLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            outputLabel.Location = new System.Drawing.Point(225, 128);
            outputLabel.Name = "label2";
            outputLabel.Size = new System.Drawing.Size(0, 16);
            outputLabel.TabIndex = 48;
            // 
            // sourceLabel
            // 
            sourceLabel.AutoSize = true;
            sourceLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            sourceLabel.Location = new System.Drawing.Point(16, 652);
            sourceLabel.Name = "label3";
            sourceLabel.Size = new System.Drawing.Size(0, 15);
            sourceLabel.TabIndex = 47;
            // 
            // browseButton
            // 
            browseButton.Location = new System.Drawing.Point(543, 428);
            browseButton.Name = "btnbrowse";
            browseButton.Size = new System.Drawing.Size(75, 23);
            browseButton.TabIndex = 75;
            browseButton.Visible = false;
            // 
            // statusLabel
            // 
            statusLabel.AutoSize = true;
            statusLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            statusLabel.Location = new System.Drawing.Point(413, 652);
            statusLabel.Name = "label4";
            statusLabel.Size = new System.Drawing.Size(0, 16);
            statusLabel.TabIndex = 57;
            // 
            // progressBar
            // 
            progressBar.BackColor = System.Drawing.Color.Red;
            progressBar.ForeColor = System.Drawing.Color.Red;
            progressBar.Location = new System.Drawing.Point(33, 244);
            progressBar.Name = "progressBar2";
            progressBar.Size = new System.Drawing.Size(441, 10);
            progressBar.Step = 1;
            progressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            progressBar.TabIndex = 59;
            progressBar.Visible = false;
            // 
            // countLabel
            // 
            countLabel.AutoSize = true;
            countLabel.BackColor = System.Drawing.Color.Transparent;
            countLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            countLabel.ForeColor = System.Drawing.Color.Black;
            countLabel.Location = new System.Drawing.Point(406, 414);
            countLabel.Name = "label5";
            countLabel.Size = new System.Drawing.Size(100, 13);
            countLabel.TabIndex = 66;
            countLabel.Text = "Running, Please Wait ...";
            countLabel.Visible = false;
            // 
            // titleLabel
            // 
            titleLabel.AutoSize = true;
            titleLabel.BackColor = System.Drawing.Color.White;
            titleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            titleLabel.ForeColor = System.Drawing.Color.Black;
            titleLabel.Location = new System.Drawing.Point(31, 227);
            titleLabel.Name = "label37";
            titleLabel.Size = new System.Drawing.Size(225, 14);
            titleLabel.TabIndex = 67;
            titleLabel.Text = "Convert to any Domino Document";
            titleLabel.Visible = false;
            // 
            // fileGrid
            // 
            fileGrid.AllowUserToAddRows = false;
            fileGrid.BackgroundColor = System.Drawing.Color.FromArgb(224, 224, 224);
            fileGrid.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            fileGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            fileGrid.Location = new System.Drawing.Point(67, 431);
            fileGrid.Name = "dataGridView1";
            fileGrid.ReadOnly = true;
            fileGrid.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            fileGrid.RowHeadersVisible = false;
            fileGrid.RowTemplate.DefaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            fileGrid.RowTemplate.DefaultCellStyle.ForeColor = System.Drawing.Color.Green;
            fileGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            fileGrid.Size = new System.Drawing.Size(216, 10);
            fileGrid.TabIndex = 49;
            fileGrid.Visible = false;
            fileGrid.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(OnCellContentClick);
            // 
            // optionsGroup
            // 
            optionsGroup.BackColor = System.Drawing.Color.Transparent;
            optionsGroup.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            optionsGroup.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            optionsGroup.Location = new System.Drawing.Point(569, 361);
            optionsGroup.Name = "groupBox3";
            optionsGroup.Size = new System.Drawing.Size(22, 13);
            optionsGroup.TabIndex = 63;
            optionsGroup.TabStop = false;
            optionsGroup.Text = "Check Version";
            optionsGroup.Visible = false;
            // 
            // logoPictureBox
            // 
            logoPictureBox.Location = new System.Drawing.Point(0, 0);
            logoPictureBox.Name = "picy";
            logoPictureBox.Size = new System.Drawing.Size(100, 10);
            logoPictureBox.TabIndex = 92;
            logoPictureBox.TabStop = false;
            logoPictureBox.Visible = false;
            // 
            // bannerPictureBox
            // 
            bannerPictureBox.BackColor = System.Drawing.Color.Transparent;
            bannerPictureBox.Cursor = System.Windows.Forms.Cursors.Hand;
            bannerPictureBox.Location = new System.Drawing.Point(502, 361);
            bannerPictureBox.Name = "mypic";
            bannerPictureBox.Size = new System.Drawing.Size(108, 36);
            bannerPictureBox.TabIndex = 74;
            bannerPictureBox.TabStop = false;
            bannerPictureBox.Click += new System.EventHandler(OnBannerClick);
            // 
            // upgradeButton
            // 
            upgradeButton.BackColor = System.Drawing.Color.White;
            upgradeButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            upgradeButton.Enabled = false;
            upgradeButton.FlatAppearance.BorderSize = 0;
            upgradeButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            upgradeButton.ForeColor = System.Drawing.Color.White;
            upgradeButton.Location = new System.Drawing.Point(192, 403);
            upgradeButton.Margin = new System.Windows.Forms.Padding(4);
            upgradeButton.Name = "btnstart";
            upgradeButton.Size = new System.Drawing.Size(109, 38);
            upgradeButton.TabIndex = 78;
            upgradeButton.UseVisualStyleBackColor = false;
            // 
            // formatComboBox
            // 
            formatComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            formatComboBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            formatComboBox.FormattingEnabled = true;
            formatComboBox.Items.AddRange(new object[] { "Yahoo Mail", "Gmail", "1 & 1 Mail", "AOL Mail", "GMX Mail", "Live/Outlook Mail", "MicroSoft Exchange", "Zoho Mail", "FastMail", "Office 365 Mail", "Other" });
            formatComboBox.Location = new System.Drawing.Point(205, 78);
            formatComboBox.Name = "cbo_database";
            formatComboBox.Size = new System.Drawing.Size(398, 24);
            formatComboBox.TabIndex = 84;
            formatComboBox.SelectedIndexChanged += new System.EventHandler(OnFormatChanged);
            // 
            // modeComboBox
            // 
            modeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            modeComboBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            modeComboBox.FormattingEnabled = true;
            modeComboBox.Items.AddRange(new object[] { "iCloud Imap Advance", "Nessuno", "GMX Imap Advance", "Nessuno", "Live Mail Imap Advance", "Exchange Imap Advance", "Exchange Pop3 Advance", "Exchange Msgraph", "Nessuno", "Nessuno", "Nessuno", "Nessuno", "Nessuno" });
            modeComboBox.Location = new System.Drawing.Point(205, 28);
            modeComboBox.Name = "cbo_server";
            modeComboBox.Size = new System.Drawing.Size(118, 24);
            modeComboBox.TabIndex = 86;
            modeComboBox.SelectedIndexChanged += new System.EventHandler(OnModeChanged);
            // 
            // formatLabel
            // 
            formatLabel.AutoSize = true;
            formatLabel.BackColor = System.Drawing.Color.Transparent;
            formatLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            formatLabel.ForeColor = System.Drawing.Color.Black;
            formatLabel.Location = new System.Drawing.Point(14, 29);
            formatLabel.Name = "label66";
            formatLabel.Size = new System.Drawing.Size(178, 18);
            formatLabel.TabIndex = 87;
            formatLabel.Text = "Email Account Type";
            // 
            // folderLabel
            // 
            folderLabel.AutoSize = true;
            folderLabel.BackColor = System.Drawing.Color.Transparent;
            folderLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            folderLabel.ForeColor = System.Drawing.Color.Black;
            folderLabel.Location = new System.Drawing.Point(27, 77);
            folderLabel.Name = "label17";
            folderLabel.Size = new System.Drawing.Size(159, 18);
            folderLabel.TabIndex = 88;
            folderLabel.Text = "Email Service Provider";
            // 
            // startButton
            // 
            startButton.BackColor = System.Drawing.Color.RoyalBlue;
            startButton.FlatAppearance.BorderColor = System.Drawing.Color.RoyalBlue;
            startButton.FlatAppearance.BorderSize = 0;
            startButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            startButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            startButton.ForeColor = System.Drawing.Color.White;
            startButton.Location = new System.Drawing.Point(495, 231);
            startButton.Name = "button12";
            startButton.Size = new System.Drawing.Size(108, 37);
            startButton.TabIndex = 89;
            startButton.Text = "Start";
            startButton.UseVisualStyleBackColor = false;
            startButton.Click += new System.EventHandler(OnStartClick);
            // 
            // versionLabel
            // 
            versionLabel.AutoSize = true;
            versionLabel.BackColor = System.Drawing.Color.Transparent;
            versionLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            versionLabel.ForeColor = System.Drawing.Color.Black;
            versionLabel.Location = new System.Drawing.Point(45, 128);
            versionLabel.Name = "label9";
            versionLabel.Size = new System.Drawing.Size(141, 18);
            versionLabel.TabIndex = 90;
            versionLabel.Text = "Encrypted Password";
            // 
            // browseButton2
            // 
            browseButton2.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            browseButton2.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            browseButton2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            browseButton2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            browseButton2.ForeColor = System.Drawing.Color.Black;
            browseButton2.Location = new System.Drawing.Point(495, 158);
            browseButton2.Name = "btncancel";
            browseButton2.Size = new System.Drawing.Size(108, 29);
            browseButton2.TabIndex = 91;
            browseButton2.Text = "Exit";
            browseButton2.UseVisualStyleBackColor = false;
            browseButton2.Click += new System.EventHandler(OnBrowseClick);
            // 
            // iconPictureBox
            // 
            iconPictureBox.BackColor = System.Drawing.Color.White;
            iconPictureBox.Location = new System.Drawing.Point(0, 214);
            iconPictureBox.Name = "p1";
            iconPictureBox.Size = new System.Drawing.Size(639, 67);
            iconPictureBox.TabIndex = 93;
            iconPictureBox.TabStop = false;
            // 
            // splitPstCheckBox
            // 
            splitPstCheckBox.AutoSize = true;
            splitPstCheckBox.Enabled = false;
            splitPstCheckBox.Location = new System.Drawing.Point(374, 33);
            splitPstCheckBox.Name = "chk_attchment_Document";
            splitPstCheckBox.Size = new System.Drawing.Size(134, 17);
            splitPstCheckBox.TabIndex = 96;
            splitPstCheckBox.Text = "Convert Attactment";
            splitPstCheckBox.UseVisualStyleBackColor = true;
            // 
            // frmMainControl
            // 
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            BackColor = System.Drawing.Color.Khaki;
            BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            ClientSize = new System.Drawing.Size(629, 281);
            Controls.Add(splitPstCheckBox);
            Controls.Add(browseButton2);
            Controls.Add(versionLabel);
            Controls.Add(startButton);
            Controls.Add(folderLabel);
            Controls.Add(formatLabel);
            Controls.Add(modeComboBox);
            Controls.Add(formatComboBox);
            Controls.Add(upgradeButton);
            Controls.Add(bannerPictureBox);
            Controls.Add(logoPictureBox);
            Controls.Add(fileGrid);
            Controls.Add(outputPathBox);
            Controls.Add(titleLabel);
            Controls.Add(countLabel);
            Controls.Add(optionsGroup);
            Controls.Add(progressBar);
            Controls.Add(statusLabel);
            Controls.Add(mainProgressBar);
            Controls.Add(sourcePathBox);
            Controls.Add(outputLabel);
            Controls.Add(sourceLabel);
            Controls.Add(browseButton);
            Controls.Add(iconPictureBox);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            MaximizeBox = false;
            Name = "frmMainControl";
            RightToLeft = System.Windows.Forms.RightToLeft.No;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "Convert Mails From Any Account To Domino (E-Mail)";
            Load += new System.EventHandler(OnFormLoad);
            ((System.ComponentModel.ISupportInitialize)fileGrid).EndInit();
            ((System.ComponentModel.ISupportInitialize)logoPictureBox).EndInit();
            ((System.ComponentModel.ISupportInitialize)bannerPictureBox).EndInit();
            ((System.ComponentModel.ISupportInitialize)iconPictureBox).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
