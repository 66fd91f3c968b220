/*
 * Lets the user tick profiles and export them, either as one text file of their assignments or as
 * one .aml2 file each in a chosen folder. The constructor builds the layout, translates it, then
 * adds one check box per profile whose Tag carries that profile, so both export paths walk the
 * group's check boxes and read back the ticked profiles. Export dispatches on the chosen radio
 * button, and each path closes the form once it has written its output. A static regex of invalid
 * file-name characters, shared by every instance, lets GetValidFileName clean profile names before
 * they become file names.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.IO;
using System.Drawing;
using SybeVan.ProcessTool;
using SybeVan.XMLSaver;

namespace SybeVan
{
    /// <summary>
    /// Exports the profiles the user ticks, either as one text file listing their assignments or as
    /// one .aml2 file per profile in a folder.
    /// </summary>
    public class FrmExportEsyTouchAssignment : BaseForm
    {
        /// <summary>
        /// Each character that is invalid in a file name is replaced by this when the user's
        /// retyped name is still invalid.
        /// </summary>
        const string replaceInvalidFileNameCharBy = "_";

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblSelect;
        private System.Windows.Forms.CheckBox chkBoxSelectAll;
        private System.Windows.Forms.Button btnExport;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private System.Windows.Forms.GroupBox grpBoxProfileToExport;
        private System.Windows.Forms.GroupBox grpBoxExportType;
        private System.Windows.Forms.RadioButton rbtnExportProfile;
        private System.Windows.Forms.RadioButton rbtnExportAssignement;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
        /// <summary>
        /// Null when the parameterless constructor is used; InitializeCheckBox then adds no boxes,
        /// so an export has no profile to write.
        /// </summary>
        readonly private Dictionary<string, SybeVan.EsyTouchProfile> profiles;

        #region regex Invalid File Name
        /// <summary>
        /// Holds the characters from Path.GetInvalidFileNameChars as one string, kept only to build
        /// the regex below.
        /// </summary>
        static private string InvalidFileName;
        /// <summary>
        /// Shared by all instances and built lazily by the first constructor. It is a character
        /// class of the escaped invalid file-name characters.
        /// </summary>
        static private Regex containsABadCharacter;
        #endregion
        #region Dispose tout va bien !!!!
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) components.Dispose();
            }
            // The runtime check boxes live in the group's Controls collection, so base.Dispose
            // disposes them along with the designer controls.
            base.Dispose(disposing);
        }

        #endregion
        #region Code généré par le Concepteur Windows Form
        /// <summary>
        /// Only "select all" is placed in the profile group here; the profile boxes are added below
        /// it at run time by InitializeCheckBox.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmExportEsyTouchAssignment));
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.btnExport = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.chkBoxSelectAll = new System.Windows.Forms.CheckBox();
            this.lblSelect = new System.Windows.Forms.Label();
            this.grpBoxProfileToExport = new System.Windows.Forms.GroupBox();
            this.grpBoxExportType = new System.Windows.Forms.GroupBox();
            this.rbtnExportProfile = new System.Windows.Forms.RadioButton();
            this.rbtnExportAssignement = new System.Windows.Forms.RadioButton();
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.grpBoxProfileToExport.SuspendLayout();
            this.grpBoxExportType.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnExport
            // 
            resources.ApplyResources(this.btnExport, "btnExport");
            this.btnExport.Name = "btnExport";
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // chkBoxSelectAll
            // 
            resources.ApplyResources(this.chkBoxSelectAll, "chkBoxSelectAll");
            this.chkBoxSelectAll.Name = "chkBoxSelectAll";
            this.chkBoxSelectAll.UseVisualStyleBackColor = true;
            this.chkBoxSelectAll.CheckedChanged += new System.EventHandler(this.chkBoxSelectAll_CheckedChanged);
            // 
            // lblSelect
            // 
            resources.ApplyResources(this.lblSelect, "lblSelect");
            this.lblSelect.Name = "lblSelect";
            // 
            // grpBoxProfileToExport
            // 
            resources.ApplyResources(this.grpBoxProfileToExport, "grpBoxProfileToExport");
            this.grpBoxProfileToExport.Controls.Add(this.chkBoxSelectAll);
            this.grpBoxProfileToExport.Name = "grpBoxProfileToExport";
            this.grpBoxProfileToExport.TabStop = false;
            // 
            // grpBoxExportType
            // 
            resources.ApplyResources(this.grpBoxExportType, "grpBoxExportType");
            this.grpBoxExportType.Controls.Add(this.rbtnExportProfile);
            this.grpBoxExportType.Controls.Add(this.rbtnExportAssignement);
            this.grpBoxExportType.Name = "grpBoxExportType";
            this.grpBoxExportType.TabStop = false;
            // 
            // rbtnExportProfile
            // 
            resources.ApplyResources(this.rbtnExportProfile, "rbtnExportProfile");
            this.rbtnExportProfile.Name = "rbtnExportProfile";
            this.rbtnExportProfile.TabStop = true;
            this.rbtnExportProfile.UseVisualStyleBackColor = true;
            // 
            // rbtnExportAssignement
            // 
            resources.ApplyResources(this.rbtnExportAssignement, "rbtnExportAssignement");
            this.rbtnExportAssignement.Name = "rbtnExportAssignement";
            this.rbtnExportAssignement.TabStop = true;
            this.rbtnExportAssignement.UseVisualStyleBackColor = true;
            // 
            // FrmExportEsyTouchAssignment
            // 
            this.AcceptButton = this.btnExport;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.grpBoxExportType);
            this.Controls.Add(this.grpBoxProfileToExport);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnExport);
            this.Controls.Add(this.lblSelect);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmExportEsyTouchAssignment";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.FrmExportEsyTouchAssignment_Load);
            this.grpBoxProfileToExport.ResumeLayout(false);
            this.grpBoxProfileToExport.PerformLayout();
            this.grpBoxExportType.ResumeLayout(false);
            this.grpBoxExportType.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
        #region Constructeur
        public FrmExportEsyTouchAssignment()
        {
            this.profiles = null;
            this.InitializeComponent();
            this.Translate();
            // This Tag must stay null, or the export loops would try to cast it to a profile.
            this.chkBoxSelectAll.Tag = null;
            InitializeCheckBox();
            this.AccessibilityComponent();

            if (InvalidFileName == null)
                InvalidFileName = new String(Path.GetInvalidFileNameChars());

            // Regex.Escape keeps characters such as the backslash from acting as escapes inside
            // the brackets, so each invalid character matches only itself.
            if (containsABadCharacter == null)
                containsABadCharacter = new Regex("[" + Regex.Escape(InvalidFileName) + "]");
        }
        /// <summary>
        /// The dictionary is only read, to build one check box per profile.
        /// </summary>
        public FrmExportEsyTouchAssignment(ref Dictionary<string, SybeVan.EsyTouchProfile> profiles)
        {
            // The field has to be set before InitializeCheckBox, which reads it; the ref modifier
            // changes nothing because the parameter is never reassigned.
            this.profiles = profiles;
            this.InitializeComponent();
            this.Translate();
            this.chkBoxSelectAll.Tag = null;
            InitializeCheckBox();
            this.AccessibilityComponent();

            if (InvalidFileName == null)
                InvalidFileName = new String(Path.GetInvalidFileNameChars());

            if (containsABadCharacter == null)
                containsABadCharacter = new Regex("[" + Regex.Escape(InvalidFileName) + "]");
        }

        /// <summary>
        /// Adds one check box per profile under "select all", stacked 25 pixels apart, and grows
        /// the form to fit. Each box's Tag holds its profile so the export can recover it.
        /// </summary>
        private void InitializeCheckBox()
        {
            // With no profiles the form keeps its designed height and the buttons keep their
            // designed tab order.
            if (this.profiles == null || this.profiles.Count == 0)
                return;

            /* const */
            int padding = 25;
            int Y_init = 0, TabIndex;
            /* const */

            Y_init = this.chkBoxSelectAll.Location.Y;
            TabIndex = this.chkBoxSelectAll.TabIndex;

            foreach (KeyValuePair<string, SybeVan.EsyTouchProfile> kvp in profiles)
            {
                CheckBox chkBox = new CheckBox();
                // The offset grows before each box is placed, so the first profile sits one step
                // below "select all".
                Y_init += padding;
                chkBox.Name = kvp.Value.Name;
                chkBox.AutoSize = true;
                chkBox.Location = new System.Drawing.Point(chkBoxSelectAll.Location.X, Y_init);
                chkBox.Name = kvp.Value.Name;
                chkBox.Size = new System.Drawing.Size(80, 17);
                chkBox.TabIndex = 1;
                chkBox.Text = kvp.Value.Name;
                chkBox.Tag = kvp.Value;
                chkBox.UseVisualStyleBackColor = true;

                // Tab order continues on from the "select all" box, then the Export and Cancel
                // buttons come last.
                chkBox.TabIndex = TabIndex;
                grpBoxProfileToExport.Controls.Add(chkBox);
                TabIndex++;
            }

            // The growth is the stacked offset minus one padding step. For example, with 3
            // profiles, starting at Y=20, the last box sits at Y=95 and the form grows by 70
            // pixels.
            Y_init -= padding;
            this.Size = new Size(this.Size.Width, this.Size.Height + Y_init);
            this.btnExport.TabIndex = TabIndex;
            // The compound assignment stores the incremented value. For example, with "select all"
            // at tab index 0 and 3 profiles, the boxes get 0, 1 and 2 (the first shares the index
            // of "select all"), Export gets 3 and Cancel gets 4.
            this.btnCancel.TabIndex = TabIndex += 1;
        }
        #endregion

        private void FrmExportEsyTouchAssignment_Load(object sender, EventArgs e)
        {
            this.BaseOnLoad();
        }

        private void chkBoxSelectAll_CheckedChanged(object sender, EventArgs e)
        {
            foreach (Control c in this.grpBoxProfileToExport.Controls)
            {
                // Matching on the exact type picks up every check box in the group, including
                // "select all" itself, which has a null Tag.
                if (c.GetType() == this.chkBoxSelectAll.GetType())
                {
                    CheckBox chkbx = c as CheckBox;
                    // Setting "select all" to its own value raises no new CheckedChanged, because
                    // CheckBox only raises it when the value changes, so this handler does not
                    // call itself again.
                    chkbx.Checked = this.chkBoxSelectAll.Checked;
                }
            }
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            // Assignment export is tested first; if neither radio is checked, the warning below is
            // shown and the form stays open.
            if (rbtnExportAssignement.Checked)
            {
                ExportAssignment();
                return;
            }
            if (rbtnExportProfile.Checked)
            {
                ExportProfile();
                return;
            }

            MessageBox.Show("Aucun type d'Export n'a été selectioné, veuillez en choisir un", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            this.grpBoxExportType.Focus();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void ExportAssignment()
        {
            CheckBox chk;
            // Text from each ticked profile is appended in the order its box sits in the group,
            // each followed by a newline; with nothing ticked the chosen file is still created,
            // empty.
            String content = "";
            SybeVan.EsyTouchProfile profile;
            foreach (Control c in this.grpBoxProfileToExport.Controls)
            {
                if (c.GetType() == this.chkBoxSelectAll.GetType())
                {
                    chk = (CheckBox)c;
                    // The Tag test leaves out the "select all" box.
                    if (chk.Checked && chk.Tag != null)
                    {
                        profile = (SybeVan.EsyTouchProfile) chk.Tag;
                        content += profile.AssignmentWithActionToString() + System.Environment.NewLine;
                    }
                }
            }

            saveFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            string savefileDialogFilter = this.TranslateString("txt_file");
            saveFileDialog.Filter = String.Format("{0} (*.txt)|*.txt", savefileDialogFilter);
            // RestoreDirectory makes the dialog put the process's current directory back after it
            // closes, so later relative paths are unaffected.
            saveFileDialog.RestoreDirectory = true;
            string saveFileDialogTitle = this.TranslateString("saveFileDialogTitle");
            saveFileDialog.Title = Application.ProductName + " - " + saveFileDialogTitle;


            if (saveFileDialog.ShowDialog() == DialogResult.Cancel)
                return;

            // File.CreateText overwrites any existing file the user chose; the save dialog handles
            // any confirmation.
            StreamWriter tw = File.CreateText(saveFileDialog.FileName);
            tw.Write(content);
            // Close flushes the text to disk before the user is offered to open the file.
            tw.Close();

            string messageToComplete = this.TranslateString("messageAssigmentListExportTo");
            string messageToComplete2 = this.TranslateString("messageDoYouVantToDisplayIt");
            string message = messageToComplete + System.Environment.NewLine + System.Environment.NewLine + saveFileDialog.FileName + System.Environment.NewLine + messageToComplete2;
            if (DialogResult.Yes == MessageBox.Show(message, Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
            {
                LaunchProcess.launch(saveFileDialog.FileName);
            }

            this.Close();
        }
        private void ExportProfile()
        {
            // The folder dialog opens on the Elmevia\SybeVan folder under the user's documents
            // folder.
            folderBrowserDialog.SelectedPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Elmevia", "SybeVan");

            if (DialogResult.Cancel == folderBrowserDialog.ShowDialog())
                return;

            string myFolder = folderBrowserDialog.SelectedPath;

            CheckBox chkBox;

            string fileName;
            string message;
            string notExportedProfileMessage = String.Empty;

            String notExportName;
            String localeNotExportedProfile;
            String localeMessage;
            String localeOpenFolderMessage;

            foreach (Control c in grpBoxProfileToExport.Controls)
            {
                if (c.GetType() != chkBoxSelectAll.GetType())
                    continue;

                chkBox = (CheckBox)c;
                if (!chkBox.Checked
                    || chkBox.Tag == null)
                    continue;

                SybeVan.EsyTouchProfile profile = (SybeVan.EsyTouchProfile)chkBox.Tag;
                // This may prompt the user to rename the file when the profile name has characters
                // that cannot appear in a file name.
                String fileOutName = GetValidFileName(profile.Name);
                fileName = System.IO.Path.Combine(myFolder, fileOutName + ".aml2");
                // Each name that is taken is offered for replacement in turn.
                while (File.Exists(fileName))
                {
                    localeMessage = TranslateString("replaceExistingProfile");
                    message = String.Format(localeMessage, profile.Name);
                    // Yes leaves the loop with fileName still set, so the existing file is deleted
                    // and rewritten below.
                    if (DialogResult.No == MessageBox.Show(message, Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                    {
                        notExportName = TranslateString("ExportFileName");
                        notExportName = Application.ProductName + " - "+ notExportName;//NLS
                        String localeEnterAnOtherFileName = TranslateString("EnterAnOtherFileName");
                        // Choosing No offers a different name. Cancelling or entering an empty
                        // name skips only this profile.
                        if ((DialogResult.Cancel == InputDialog.ShowInputDialog(notExportName, localeEnterAnOtherFileName, ref fileOutName))
                            || fileOutName == String.Empty)
                        {
                            localeMessage = TranslateString("WontBeExported");
                            MessageBox.Show(String.Format(localeMessage, profile.Name), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            // A null fileName is how the skip reaches the continue after the loop.
                            fileName = null;
                            break;
                        }
                        // The retyped name is cleaned the same way, and the loop then tests it
                        // again, so a new name that is also taken prompts once more.
                        fileOutName = GetValidFileName(fileOutName);
                        fileName = System.IO.Path.Combine(myFolder, fileOutName + ".aml2");
                    }
                    else break;
                }
                if (fileName == null) continue;
                // Despite the variable name, this builds the list of profiles that are written,
                // with the file name shown in brackets when it differs from the profile name.
                notExportedProfileMessage += String.Format("- {0}", profile.Name);
                // For example, a profile named "Home:1" that the user leaves unchanged is saved as
                // "Home_1", giving the line "- Home:1 (Home_1)".
                if (fileOutName != profile.Name)
                { 
                    notExportedProfileMessage += String.Format(" ({0})", fileOutName);
                }
                notExportedProfileMessage += "\n";
                // The existing file is deleted first so the XML writer starts from an empty file
                // rather than adding to the old one.
                if (File.Exists(fileName))
                    File.Delete(fileName);

                // Each profile gets its own access object opened on its own file and closed before
                // the next profile is handled.
                SybeVan.XMLSaver.XEsyTouchProfile XProfileOut = new SybeVan.XMLSaver.XEsyTouchProfile(SybeVan.XMLSaver.XAccessManager.GetXAccess(fileName));
                XProfileOut.Add(profile, true);
                XProfileOut.CloseXAccess(true);
            }

            localeNotExportedProfile = TranslateString("NotExportedProfile");//NLS
            // The folder is the first format argument and the list of written profiles the second;
            // the message is shown even when every profile was skipped and the list is empty.
            message = String.Format(localeNotExportedProfile, folderBrowserDialog.SelectedPath, notExportedProfileMessage);
            if (DialogResult.Yes == MessageBox.Show(message, Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
            {
                LaunchProcess.launch(folderBrowserDialog.SelectedPath);
            }
            this.Close();
            return;
        }
        private String GetValidFileName(String fileNameToCheck)
        {
            String returnFileName;
            String OriginalFileName = fileNameToCheck;

            // A name with no invalid character is returned as it is, without any prompt.
            if (containsABadCharacter.IsMatch(OriginalFileName))
            {
                String InvalidFileNameMessage = TranslateString("InValidProfileName");
                // Despite its name, returnFileName here holds the prompt text, built from the
                // original name and the full list of invalid characters.
                returnFileName = String.Format(InvalidFileNameMessage, OriginalFileName, new String(Path.GetInvalidFileNameChars()));
                String localeTitle = TranslateString("ExportFileName");
                // The dialog result is ignored. Whatever text comes back is used, and any invalid
                // characters left in it are replaced by "_".
                InputDialog.ShowInputDialog(localeTitle, returnFileName, ref OriginalFileName);

                if (containsABadCharacter.IsMatch(OriginalFileName))
                    OriginalFileName = containsABadCharacter.Replace(OriginalFileName, replaceInvalidFileNameCharBy);
            }
            return OriginalFileName;
        }
    }
}
