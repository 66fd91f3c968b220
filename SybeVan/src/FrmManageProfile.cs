/*
 * Window for managing the profiles in a dictionary passed in by the caller, keyed by process name.
 * Adding, modifying, deleting, creating from a model and importing each change that dictionary and
 * the user profiles store through XEsyTouchProfile. Where needed they also repoint the main form's
 * defaultProfile and currentProfile fields. Each action then rebuilds the list box from the
 * dictionary and restores the earlier selection, clamped to the new item count. The constructor
 * translates the window before it configures the file dialog, because the dialog's texts come from
 * TranslateString.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using SybeVan.XMLSaver;
using System.IO;

namespace SybeVan
{
    /// <summary>
    /// Main form of ManageProfile
    /// </summary>
    public class FrmManageProfile : BaseForm
    {
        #region object declaration
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox grpBoxProfile;
        private System.Windows.Forms.Button btnCreatProfileFromModel;
        /// <summary>
        /// Holds DisplayProfile items, which Commun.getProfileFromListBoxItem maps back to entries
        /// in the profiles dictionary.
        /// </summary>
        public System.Windows.Forms.ListBox lstBoxProfile;
        private System.Windows.Forms.Button btnAddNewProfile;
        private System.Windows.Forms.Button btnDeleteProfile;
        private System.Windows.Forms.Button btnModifyProfile;
        private System.Windows.Forms.GroupBox grpBoxProfileOption;
        private System.Windows.Forms.Button btnExportListAssignation;
        private System.Windows.Forms.Button btnDisplayAppDataFolter;
        private System.Windows.Forms.Button btnReturn;
        private System.Windows.Forms.Button btnImport;
        private OpenFileDialog openFileDialog;

        private ResourceManager RM;
        // key is profile's name
        private Dictionary<string, EsyTouchProfile> profiles; // shallow copy

        /// <summary>
        /// Main form whose defaultProfile and currentProfile references are replaced here when a
        /// profile they point to is replaced or removed.
        /// </summary>
        private FrmMain frmMain;
        #endregion


        #region dispose method
        /// <summary>
        /// this method is use to Dispose the form
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion 


        #region main methods

        /// <summary>
        /// this method was using to initialize component
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmManageProfile));
            this.btnReturn = new System.Windows.Forms.Button();
            this.grpBoxProfileOption = new System.Windows.Forms.GroupBox();
            this.btnExportListAssignation = new System.Windows.Forms.Button();
            this.btnDisplayAppDataFolter = new System.Windows.Forms.Button();
            this.grpBoxProfile = new System.Windows.Forms.GroupBox();
            this.btnCreatProfileFromModel = new System.Windows.Forms.Button();
            this.lstBoxProfile = new System.Windows.Forms.ListBox();
            this.btnAddNewProfile = new System.Windows.Forms.Button();
            this.btnDeleteProfile = new System.Windows.Forms.Button();
            this.btnModifyProfile = new System.Windows.Forms.Button();
            this.btnImport = new System.Windows.Forms.Button();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.grpBoxProfileOption.SuspendLayout();
            this.grpBoxProfile.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnReturn
            // 
            resources.ApplyResources(this.btnReturn, "btnReturn");
            this.btnReturn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnReturn.Name = "btnReturn";
            this.btnReturn.UseVisualStyleBackColor = true;
            // 
            // grpBoxProfileOption
            // 
            resources.ApplyResources(this.grpBoxProfileOption, "grpBoxProfileOption");
            this.grpBoxProfileOption.Controls.Add(this.btnExportListAssignation);
            this.grpBoxProfileOption.Controls.Add(this.btnDisplayAppDataFolter);
            this.grpBoxProfileOption.Name = "grpBoxProfileOption";
            this.grpBoxProfileOption.TabStop = false;
            // 
            // btnExportListAssignation
            // 
            resources.ApplyResources(this.btnExportListAssignation, "btnExportListAssignation");
            this.btnExportListAssignation.Name = "btnExportListAssignation";
            this.btnExportListAssignation.UseVisualStyleBackColor = true;
            this.btnExportListAssignation.Click += new System.EventHandler(this.btnExportListAssignation_Click);
            // 
            // btnDisplayAppDataFolter
            // 
            resources.ApplyResources(this.btnDisplayAppDataFolter, "btnDisplayAppDataFolter");
            this.btnDisplayAppDataFolter.Name = "btnDisplayAppDataFolter";
            this.btnDisplayAppDataFolter.UseVisualStyleBackColor = true;
            this.btnDisplayAppDataFolter.Click += new System.EventHandler(this.btnDisplayAppDataFolter_Click);
            // 
            // grpBoxProfile
            // 
            resources.ApplyResources(this.grpBoxProfile, "grpBoxProfile");
            this.grpBoxProfile.Controls.Add(this.btnImport);
            this.grpBoxProfile.Controls.Add(this.btnCreatProfileFromModel);
            this.grpBoxProfile.Controls.Add(this.lstBoxProfile);
            this.grpBoxProfile.Controls.Add(this.btnAddNewProfile);
            this.grpBoxProfile.Controls.Add(this.btnDeleteProfile);
            this.grpBoxProfile.Controls.Add(this.btnModifyProfile);
            this.grpBoxProfile.Name = "grpBoxProfile";
            this.grpBoxProfile.TabStop = false;

            // 
            // btnCreatProfileFromModel
            // 
            resources.ApplyResources(this.btnCreatProfileFromModel, "btnCreatProfileFromModel");
            this.btnCreatProfileFromModel.Name = "btnCreatProfileFromModel";
            this.btnCreatProfileFromModel.UseVisualStyleBackColor = true;
            this.btnCreatProfileFromModel.Click += new System.EventHandler(this.btnCreatProfileFromModel_Click);
            // 
            // lstBoxProfile
            // 
            resources.ApplyResources(this.lstBoxProfile, "lstBoxProfile");
            this.lstBoxProfile.FormattingEnabled = true;
            this.lstBoxProfile.Name = "lstBoxProfile";
            this.lstBoxProfile.DoubleClick += new System.EventHandler(this.lstBoxProfile_DoubleClick);
            this.lstBoxProfile.KeyUp += new System.Windows.Forms.KeyEventHandler(this.lstBoxProfile_KeyUp);
            // 
            // btnAddNewProfile
            // 
            resources.ApplyResources(this.btnAddNewProfile, "btnAddNewProfile");
            this.btnAddNewProfile.Name = "btnAddNewProfile";
            this.btnAddNewProfile.UseVisualStyleBackColor = true;
            this.btnAddNewProfile.Click += new System.EventHandler(this.btnAddNewProfile_Click);
            // 
            // btnDeleteProfile
            // 
            resources.ApplyResources(this.btnDeleteProfile, "btnDeleteProfile");
            this.btnDeleteProfile.Name = "btnDeleteProfile";
            this.btnDeleteProfile.UseVisualStyleBackColor = true;
            this.btnDeleteProfile.Click += new System.EventHandler(this.btnDeleteProfile_Click);
            // 
            // btnModifyProfile
            // 
            resources.ApplyResources(this.btnModifyProfile, "btnModifyProfile");
            this.btnModifyProfile.Name = "btnModifyProfile";
            this.btnModifyProfile.UseVisualStyleBackColor = true;
            this.btnModifyProfile.Click += new System.EventHandler(this.btnModifyProfile_Click);
            // 
            // btnImport
            // 
            resources.ApplyResources(this.btnImport, "btnImport");
            this.btnImport.Name = "btnImport";
            this.btnImport.UseVisualStyleBackColor = true;
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // FrmManageProfile
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnReturn;
            this.Controls.Add(this.btnReturn);
            this.Controls.Add(this.grpBoxProfileOption);
            this.Controls.Add(this.grpBoxProfile);
            
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmManageProfile";
            this.Load += new System.EventHandler(this.FrmManageProfile_Load);
            this.grpBoxProfileOption.ResumeLayout(false);
            this.grpBoxProfile.ResumeLayout(false);
            this.ResumeLayout(false);

        }


        #endregion

        #region constructors
        /// <summary>
        /// this constructor was use to initialize the form
        /// </summary>
        public FrmManageProfile(Dictionary<string,EsyTouchProfile> p_profiles,FrmMain p_frmMain)
            : base()
        {
            // Controls must exist before Translate and AccessibilityComponent walk them;
            // accessible names are copied after translation, so they hold the translated text.
            InitializeComponent();
            Translate();
            AccessibilityComponent();

            // The dictionary is the caller's own instance, so every Add and Remove below is also
            // seen by the caller.
            frmMain = p_frmMain;
            profiles = p_profiles;
            loadLstBoxProfileAndLstBoxAction();
            reloadLstBoxProfileAndLstBoxAction();
            // Runs after Translate because its filter label and title are looked up with
            // TranslateString.
            configureOpenFileDialog();
        }

        private void configureOpenFileDialog()
        {
            string messageType = TranslateString("aml2_file");
            // If the message is "Profile file", the filter becomes "Profile file
            // (*.aml2)|*.aml2|All files (*.*)|*.*".
            this.openFileDialog.Filter = string.Format("{0} (*.aml2)|*.aml2|All files (*.*)|*.*",messageType);
            this.openFileDialog.FilterIndex = 0;
            this.openFileDialog.RestoreDirectory = true;
            this.openFileDialog.AddExtension = true;
            // Multiselect lets btnImport_Click import several files from one dialog through
            // FileNames.
            this.openFileDialog.Multiselect = true;
            this.openFileDialog.CheckFileExists = true;
            string title = TranslateString("openFileDialog_Title");
            this.openFileDialog.Title = string.Format("{0} - {1}",
                System.Windows.Forms.Application.ProductName,
                title);
        }
        #endregion

        #region evenements functions

        void FrmManageProfile_Load(object sender, EventArgs e)
        {
            BaseOnLoad();
        }
        /// <summary>
        /// this method is use to add a new profile
        /// </summary>
        private void btnAddNewProfile_Click(object sender, EventArgs e)
        {
            // Saved before the dialog so the same position can be selected again after the list is
            // rebuilt.
            int selectedIndex = lstBoxProfile.SelectedIndex;

            FrmEsyTouchProfile frm = new FrmEsyTouchProfile();
            frm.Profiles = profiles;
            frm.ShowDialog();
            // A null result means the dialog was closed without producing a valid profile.
            if (frm.EsyTouchProfile == null) // is not valide display does not do nothing
            {
                return;
            }
            EsyTouchProfile newProfile = frm.EsyTouchProfile;
            // Dictionary.Add throws ArgumentException if this process name is already a key.
            profiles.Add(newProfile.ProcessName, newProfile);

            XEsyTouchProfile x = new XEsyTouchProfile(XAccessManager.GetUserProfilesXAccess());
            // The flag is true here, while the modify path passes false on every change and calls
            // Save once at the end.
            x.Add(newProfile, true);

            DisplayProfile displayProfile = newProfile.ToDisplayProfile();
            lstBoxProfile.Items.Add(displayProfile);


            // Rebuilds the whole list from the dictionary, replacing the item added just above.
            reloadLstBoxProfileAndLstBoxAction();
            // Clamp: with 3 items a saved index of 5 becomes 2, and a saved -1 (nothing selected)
            // becomes 0.
            if (selectedIndex >= lstBoxProfile.Items.Count)
            {
                selectedIndex = lstBoxProfile.Items.Count - 1;
            }
            if (selectedIndex < 0)
            {
                selectedIndex = 0;
            }
            lstBoxProfile.SelectedIndex = selectedIndex;
        }

        /// <summary>
        /// this method is calling when modify button was clicked
        /// </summary>
        private void btnModifyProfile_Click(object sender, EventArgs e)
        {
            int selectedIndex = lstBoxProfile.SelectedIndex;
            if (selectedIndex < 0)// if index is not valide
            {
                return;
             }
            // Maps the selected DisplayProfile item back to the profile object held in the
            // dictionary.
            EsyTouchProfile profile = Commun.getProfileFromListBoxItem(this.lstBoxProfile.SelectedItem, profiles);
            // The original key, kept because the edited profile may come back under a different
            // process name.
            string profileName = profile.ProcessName;

            FrmEsyTouchProfile frm = new FrmEsyTouchProfile(profile);

            frm.Profiles = profiles;
            frm.ShowDialog();
            EsyTouchProfile newProf = frm.EsyTouchProfile;
            if (newProf == null)// if user cancel or cannot create a new process return
            {
                return;
            }

            EsyTouchProfile oldProf;
            XEsyTouchProfile x = new XEsyTouchProfile(XAccessManager.GetUserProfilesXAccess());

            // name was change
            if (profileName != newProf.ProcessName && profiles.ContainsKey(newProf.ProcessName))
            {
                // Renamed onto a name another profile already uses: that other profile is dropped
                // from the dictionary and the store so the new key is free. Renaming "a" to an
                // existing "b" removes "b" and then replaces "a" with the new "b".
                oldProf = profiles[newProf.ProcessName];
                if (profiles.Remove(oldProf.ProcessName))// check if remove is done success
                {
                    // delete old value
                    x.Remove(oldProf, false);
                    oldProf = null;
                }
            }

            // The edited profile is still stored under its original key; it is compared with ==,
            // which by default compares references, against the main form's default and current
            // profiles.
            oldProf = profiles[profileName];
            // if profile is default profile or current profile 
            if (oldProf == frmMain.defaultProfile)
            {
                frmMain.defaultProfile = newProf;
            }
            if (oldProf == frmMain.currentProfile)
            {
                frmMain.currentProfile = newProf;
            }
            // replace profile
            if (profiles.Remove(oldProf.ProcessName))
            {
                x.Remove(oldProf, false);
                oldProf = null;
                profiles.Add(newProf.ProcessName, newProf);
                x.Add(newProf, false);
            }
            // One save covers every store change made by this edit.
            x.XAccess.Save();

            reloadLstBoxProfileAndLstBoxAction();

            if (selectedIndex >= lstBoxProfile.Items.Count)
            {
                selectedIndex = lstBoxProfile.Items.Count - 1;
            }
            if (selectedIndex < 0)
            {
                selectedIndex = 0;
            }
            lstBoxProfile.SelectedIndex = selectedIndex;
        }

        /// <summary>
        /// this method is using to delete a profile
        /// </summary>
        private void btnDeleteProfile_Click(object sender, EventArgs e)
        {
            int selectedIndex = lstBoxProfile.SelectedIndex;
            if (selectedIndex < 0)
            {
                return;
            }
            EsyTouchProfile profile = Commun.getProfileFromListBoxItem(this.lstBoxProfile.SelectedItem, profiles);

            // ask confirmation
            string message = string.Format( TranslateString("confirmeDeleteProfile"),profile.Name);
            // With YesNo buttons only Yes and No can come back, so everything other than No goes
            // on.
            DialogResult result = MessageBox.Show(message, System.Windows.Forms.Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (result == DialogResult.No)
            {
                return;
            }

            // if we delete default profile
            if (profile == frmMain.defaultProfile)
            {
                message = string.Format(TranslateString("deleteDefaultProfile"), profile.Name);
                result = MessageBox.Show(message, System.Windows.Forms.Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (result == DialogResult.No)
                {
                    return;
                }
            }
            // Runs whatever the answer to the warning above, so the default profile is never
            // deleted here; the user only gets the error message.
            if (profile == frmMain.defaultProfile)
            {
                message = TranslateString("cannotDeleteDefaultProfile");
                MessageBox.Show(message, System.Windows.Forms.Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return; // we cannot delete default profile
            }
            else if (frmMain.currentProfile == profile)
            {
                // If the current profile is deleted, the main form falls back to the default
                // profile.
                frmMain.currentProfile = frmMain.defaultProfile;              
            }
            // delete
            XEsyTouchProfile x = new XEsyTouchProfile(XAccessManager.GetUserProfilesXAccess());
            // Removed from the in-memory dictionary and from the store; the true flag is the same
            // one the add paths use.
            profiles.Remove(profile.ProcessName);
            x.Remove(profile, true);
            profile = null;
            reloadLstBoxProfileAndLstBoxAction();

           

            // No lower clamp here: after deleting the last item the count is 0, and an index of -1
            // clears the selection. With 3 items and the last one selected, the index goes from 2
            // to 1.
            if (selectedIndex >= lstBoxProfile.Items.Count)
            {
                selectedIndex = lstBoxProfile.Items.Count - 1;
            }
            lstBoxProfile.SelectedIndex = selectedIndex;
        }

        /// <summary>
        ///  this method is using to creat a profile from a model of profile
        /// </summary>
        private void btnCreatProfileFromModel_Click(object sender, EventArgs e)
        {
            int selectedIndex = lstBoxProfile.SelectedIndex;
            if (selectedIndex < 0)
            {
                return;
            }
            EsyTouchProfile profile = Commun.getProfileFromListBoxItem(this.lstBoxProfile.SelectedItem, profiles);
            FrmEsyTouchProfile frm = new FrmEsyTouchProfile(profile);
            frm.Profiles = profiles;
            // Tells the dialog which profile it is copying from.
            frm.ModelName = profile.Name;
            frm.ShowDialog();
            if (frm.EsyTouchProfile == null)
            {
                return;
            }
            EsyTouchProfile newProfile = frm.EsyTouchProfile;
            profiles.Add(newProfile.ProcessName, newProfile);

            XEsyTouchProfile x = new XEsyTouchProfile(XAccessManager.GetUserProfilesXAccess());
            x.Add(newProfile, true);

            DisplayProfile displayProfile = newProfile.ToDisplayProfile();
            lstBoxProfile.Items.Add(displayProfile);

            #region check if net profile is current profile
            // If the new profile's process name matches the current profile's, the main form is
            // pointed at the new instance.
            if (frmMain.currentProfile.ProcessName== newProfile.ProcessName)
            {
                frmMain.currentProfile = newProfile;
            }
            #endregion

            reloadLstBoxProfileAndLstBoxAction();

            if (selectedIndex >= lstBoxProfile.Items.Count)
            {
                selectedIndex = lstBoxProfile.Items.Count -1;
            }
            if (selectedIndex < 0)
            {
                selectedIndex = 0;
            }
            lstBoxProfile.SelectedIndex = selectedIndex;
        }

        #endregion
        #region another methods

        /// <summary>
        /// this method is using to load lstBox items and add events to them
        /// </summary>
        private void loadLstBoxProfileAndLstBoxAction()
        {
            // Names of the DisplayProfile members that the list box reads for the shown text and
            // the value.
            lstBoxProfile.DisplayMember = "DisplayMember";
            lstBoxProfile.ValueMember = "ValueMember";
            reloadLstBoxProfileAndLstBoxAction();
            try
            {
                // On an empty list this throws ArgumentOutOfRangeException; the empty catch lets
                // the form open with nothing selected.
                lstBoxProfile.SelectedIndex = 0;
            }
            catch (Exception)
            {
            }
        }

        private void reloadLstBoxProfileAndLstBoxAction()
        {
            // Items come in the dictionary's enumeration order, so positions can shift after
            // profiles are added or removed.
            this.lstBoxProfile.Items.Clear();
            lstBoxProfile.BeginUpdate();

            foreach (KeyValuePair<string, EsyTouchProfile> entry in profiles)
            {
                this.lstBoxProfile.Items.Add(entry.Value.ToDisplayProfile());
            }
            lstBoxProfile.EndUpdate();
        }

        /// <summary>
        /// this method using when user key up in lst box profile
        /// </summary>
        private void lstBoxProfile_KeyUp(object sender, KeyEventArgs e)
        {
            // Delete goes to the delete path and Enter to the modify path; both return early when
            // nothing is selected.
            if (e.KeyCode == Keys.Delete)
            {
                btnDeleteProfile_Click(sender, new EventArgs());
            }
            else if (e.KeyCode == Keys.Return)
            {
                btnModifyProfile_Click(sender, new EventArgs());
            }
        }

        /// <summary>
        /// this method using when user double click in lst box profile
        /// </summary>
        private void lstBoxProfile_DoubleClick(object sender, EventArgs e)
        {
            // Opens the edit dialog for the selected item, the same as the Modify button.
            btnModifyProfile_Click(sender, new EventArgs());
        }




        /// <summary>
        /// this methos using when user click in btnDisplayAppDataFolter
        /// 
        /// </summary>
        private void btnDisplayAppDataFolter_Click(object sender, EventArgs e)
        { 
            // Folder under the user's Personal (Documents) folder, joined with two fixed subfolder
            // names; the same path is used as the import start folder.
            string appDataPath = Path.Combine(
                        Environment.GetFolderPath(
                        Environment.SpecialFolder.Personal),
                        "Elmevia",
                        "SybeVan");

          // The launcher returns false on failure, and that is the only case in which a warning is
          // shown.
          if (!ProcessTool.LaunchProcess.launch(appDataPath))
            {
                string message = TranslateString("messageCannotOpenForlder");
                MessageBox.Show(message + " ", System.Windows.Forms.Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void btnExportListAssignation_Click(object sender, EventArgs e)
        {
            // Passed by ref, so the export window can assign a different dictionary to this form's
            // field.
            FrmExportEsyTouchAssignment frm = new FrmExportEsyTouchAssignment(ref profiles);
            frm.ShowDialog();
        }

        private void btnImport_Click(object sender, EventArgs e)
        {
            // selectedItem - save item selected index
            int selectedIndex = lstBoxProfile.SelectedIndex;
            openFileDialog.RestoreDirectory = true;
            // Starts the dialog in the same folder that btnDisplayAppDataFolter_Click opens.
            openFileDialog.InitialDirectory = Path.Combine(
                        Environment.GetFolderPath(
                        Environment.SpecialFolder.Personal),
                        "Elmevia",
                        "SybeVan");



          

            // show file open dialog to user
            if (DialogResult.Cancel == openFileDialog.ShowDialog())
            {
                return;
            }

            EsyTouchProfile newProfile = null;
            XEsyTouchProfile xNewProfile = null;

            // Collects one "- path" line for each file that was not imported, shown together at
            // the end.
            string profilesFileNotAdded = string.Empty;

            string message;
            // create XmlAcess to Add user Profile in user profiles.xml
            XEsyTouchProfile otherCurrentProfiles = new XEsyTouchProfile(XAccessManager.GetUserProfilesXAccess());

            // for all file selected in open file dialog
            foreach (string file in openFileDialog.FileNames)
            {
                // Each file is read on its own; any exception, including a false result from
                // readProfile, is caught, so one bad file does not stop the others.
                try
                {
                    // gets the profile from imported file
                    xNewProfile = new XEsyTouchProfile(XAccessManager.GetXAccess(file));
                    newProfile = new EsyTouchProfile();
                    if(!xNewProfile.readProfile(ref newProfile))// read the profile form format xml file
                        throw new Exception("xNewProfile.readProfile(ref newProfile) == false");
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Error : FrmManageProfile.btnImport_Click ex.Message = {0}", ex.Message);
                    // Records the failed file, closes its store access with true (the success path
                    // below closes with false) and moves on.
                    profilesFileNotAdded += String.Format("- {0}\n", file);
                    if (xNewProfile!= null)
                    {
                        xNewProfile.CloseXAccess(true);
                        xNewProfile=null;
                    }
                    if (newProfile != null)
                    {
                        newProfile = null;
                    }
                    continue;
                }
                // A clash is detected by process name, the dictionary key, and the user decides
                // whether the old profile is replaced.
                if (profiles.ContainsKey(newProfile.ProcessName))
                {
                    // ask to user if he want to erase profile or not
                    string translate = TranslateString("replaceExistingProfile");
                    EsyTouchProfile oldProfile = profiles[newProfile.ProcessName];
                    // The message gets the imported profile's name as {0} and the existing
                    // profile's name as {1}.
                    message = string.Format(translate,newProfile.Name,oldProfile.Name);

                    if (DialogResult.No == MessageBox.Show(message, System.Windows.Forms.Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning))
                    {
                        // do not import
                        profilesFileNotAdded += String.Format("- {0}\n", file);
                        newProfile = null; // release variable
                        xNewProfile.CloseXAccess(false);
                        xNewProfile = null;
                        continue;
                    }


                    // A replaced profile must not stay current or default; current falls back to
                    // default, and default is cleared so the import can set it: a replaced default
                    // gives way to the imported profile.
                    if (oldProfile == frmMain.currentProfile)//if command current profile is the profile that we will delete
                    {
                        frmMain.currentProfile = oldProfile == frmMain.defaultProfile ? newProfile : frmMain.defaultProfile;
                    }
                    if (oldProfile == frmMain.defaultProfile)
                    {
                        frmMain.defaultProfile = null;
                    }
                    // The old profile leaves the store and the dictionary before the new one is
                    // added under the same key, so the Add below does not throw.
                    otherCurrentProfiles.Remove(oldProfile, true);
                    profiles.Remove(oldProfile.ProcessName);
                    profiles.Remove((string)oldProfile); // remove elements
                    oldProfile = null;
                }
                profiles.Add(newProfile.ProcessName, newProfile);

                otherCurrentProfiles.Add(newProfile, true);
                // Null when the replaced profile was the default, or when there was no default;
                // the first profile imported in that state becomes the default.
                if (frmMain.defaultProfile == null)
                { // if no profile was add then active this profile
                    frmMain.defaultProfile = newProfile;
                }
                // Closes the imported file's access; the user profiles store stays open for the
                // next file.
                xNewProfile.CloseXAccess(false);
                xNewProfile = null;
            }

            // One summary message lists every skipped or failed file, so the user is not stopped
            // once per file.
            if (profilesFileNotAdded != String.Empty)
            {
                message = TranslateString("NotImportedProfile");
                message = message + "\n" + profilesFileNotAdded;
                MessageBox.Show(message, System.Windows.Forms.Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            // Rebuild, then clamp the saved index the same way as the add path: too large goes to
            // the last item and -1 goes to 0.
            reloadLstBoxProfileAndLstBoxAction();
            if (selectedIndex >= lstBoxProfile.Items.Count)
            {
                selectedIndex = lstBoxProfile.Items.Count - 1;
            }
            if (selectedIndex < 0)
            {
                selectedIndex = 0;
            }
            lstBoxProfile.SelectedIndex = selectedIndex;
        }

        #endregion
    }
}
