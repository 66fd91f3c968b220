/*
 * Dialog that creates or edits a profile's process name and rotor sensitivity. The parameterless
 * constructor starts a new profile, and the other one edits a new object built from the given
 * profile. The caller sets Profiles and, if needed, ModelName before showing it. Shown fills the
 * process list and then shows the profile. OK validates, may replace an existing profile of the
 * same process after asking, writes the fields back and sets DialogResult. Any other close leaves
 * EsyTouchProfile null, so the caller reads that property after the dialog ends.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace SybeVan
{
    public partial class FrmEsyTouchProfile : BaseForm
    {
        /// <summary>
        /// Working profile returned to the caller, or null once the dialog is cancelled or closed
        /// without OK.
        /// </summary>
        private EsyTouchProfile m_esyTouchProfile;
        /// <summary>
        /// Existing profiles keyed by process name, used to detect conflicts and changed when one
        /// is replaced.
        /// </summary>
        private Dictionary<string, EsyTouchProfile> m_profiles;
        /// <summary>
        /// A non-empty value switches the dialog into model mode: the model field is shown, and the
        /// process name must be a real one not already in Profiles.
        /// </summary>
        private string m_modelName = string.Empty;

        // Message ------------------------------------------------------- Start

        // Message User -->

        private readonly string p_msgUser_profileEverExist;
        /// <summary>
        /// Built on demand in checkEsyTouchProfile from the two label texts.
        /// </summary>
        private string p_msgUser_errorProfileEverExit;

        // Message User <--

        // Message ------------------------------------------------------- End

        // Optient Text -------------------------------------------------- Start

        private readonly string p_none;

        // Optient Text -------------------------------------------------- End

        // private Variable ---------------------------------------------- Start

        private readonly bool p_isNew;
        /// <summary>
        /// Process name at the start of an edit, compared in btnOk_Click to tell a rename from
        /// keeping the same profile.
        /// </summary>
        private string oldProcessName;
        /// <summary>
        /// Static, so executables picked with Find Application stay listed for every later instance
        /// of the form while the program runs.
        /// </summary>
        private static List<string> p_EXEFileEverOpen = new List<string>();

        // private Variable ---------------------------------------------- End

        /// <summary>
        /// Get EsyTouchProfile for Outside with thair apply Methode
        /// </summary>
        public EsyTouchProfile EsyTouchProfile
        {
            // Read after the dialog closes and null unless it ended with OK.
            get { return m_esyTouchProfile; }
        }

        /// <summary>
        /// Write-only, and Shown reads it, so set it before showing the form.
        /// </summary>
        public string ModelName
        {
            set { m_modelName = value; }
        }

        /// <summary>
        /// Must be set before OK is pressed, because checkEsyTouchProfile and btnOk_Click look up
        /// keys in it.
        /// </summary>
        public Dictionary<string, EsyTouchProfile> Profiles
        {
            get { return m_profiles; }
            set { m_profiles = value; }
        }


        public FrmEsyTouchProfile()
        {
            InitializeComponent();
            Translate();
            this.AccessibilityComponent();

            // Message ------------------------------------------------------- Start

            p_msgUser_profileEverExist = TranslateString("p_msgUser_profileEverExist");

            // Message ------------------------------------------------------- End

            // Optient Text -------------------------------------------------- Start

            p_none = TranslateString("p_none");

            // Optient Text -------------------------------------------------- End

            txtModelProfileNeme.Text = p_none;
            // The model name controls stay hidden for a new profile, and FrmEsyTouchProfile_Shown
            // shows the profile using the current ModelName value.
            lblModelProfileNeme.Visible = false;
            txtModelProfileNeme.Visible = false;
            p_isNew = true;
            m_esyTouchProfile = new EsyTouchProfile();
        }

        public FrmEsyTouchProfile(EsyTouchProfile esyTouchProfile)
        {
            InitializeComponent();
            Translate();
            this.AccessibilityComponent();

            // Message ------------------------------------------------------- Start

            p_msgUser_profileEverExist = TranslateString("p_msgUser_profileEverExist");

            // Message ------------------------------------------------------- End

            // Optient Text -------------------------------------------------- Start

            p_none = TranslateString("p_none");

            // Optient Text -------------------------------------------------- End
            txtModelProfileNeme.Text = p_none;
            if (m_modelName != string.Empty)
            {
                p_isNew = true;
            }
            else
            {
                p_isNew = false;
            }

            // All edits go to this new object, so nothing is changed through the caller's argument
            // before OK.
            m_esyTouchProfile = new EsyTouchProfile(esyTouchProfile);
            oldProcessName = m_esyTouchProfile.ProcessName;
        }

        /// <summary>
        /// FillComponent must run first: it selects index 0, which sets the combo text, and
        /// showEsyTouchProfileOnForm then overwrites that text with the profile's process name.
        /// </summary>
        private void FrmEsyTouchProfile_Shown(object sender, EventArgs e)
        {
            FillComponent();
            showEsyTouchProfileOnForm();

            // A profile without a process has its process selection locked, but in model mode the
            // else branch below re-enables the combo box.
            if (m_esyTouchProfile.ProcessName == EsyTouchProfile.NoProcessName)
            {
                comboBoxProcessName.Enabled = false;
                btnFindApplication.Enabled = false;
            }

            if (m_modelName == null || m_modelName == string.Empty)
            {
                comboBoxProcessName.Focus();
                lblModelProfileNeme.Visible = false;
                txtModelProfileNeme.Visible = false;
            }
            else
            {
                txtModelProfileNeme.Focus();
                comboBoxProcessName.Enabled = true;
            }
        }

        /// <summary>
        /// In model mode a NoProcessName value is cleared, so the user must pick a real process,
        /// which checkEsyTouchProfile then requires.
        /// </summary>
        private void showEsyTouchProfileOnForm()
        {
            comboBoxProcessName.Text = m_esyTouchProfile.ProcessName;
            txtRotorSensibility.Text = m_esyTouchProfile.RotorSensibility.ToString();
            if (m_modelName != null && m_modelName != string.Empty)
            {
                txtModelProfileNeme.Text = m_modelName;

                if (m_esyTouchProfile.ProcessName == EsyTouchProfile.NoProcessName)
                {
                    comboBoxProcessName.Text = string.Empty;
                }
            }
            else
            {
                txtModelProfileNeme.Text = p_none;
            }
            
        }

        /// <summary>
        /// Returns false after warning the user and focusing the faulty field. Checks run in order:
        /// sensitivity, empty name, NoProcessName, then a model-mode duplicate.
        /// </summary>
        private bool checkEsyTouchProfile()
        {
            #region Test RotorSensibility
            
            int tmp;
            try
            {
                // int.Parse throws FormatException on "abc" and OverflowException above
                // int.MaxValue, and "0" is thrown on purpose. All of these reach the same warning,
                // so the accepted range is 1 to 2147483647.
                tmp = int.Parse(txtRotorSensibility.Text);
                if (tmp < 1)
                {
                    throw new OverflowException("The Minimum value for Rotor Sensibility is 1");
                }
            }
            catch (Exception)
            {
                string msg = TranslateString("rotorSensibilityIsNotValide");
                MessageBox.Show(msg + " " + (int.MaxValue).ToString(), Application.ProductName,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtRotorSensibility.Focus();

                return false;
            }
            #endregion

            #region Test ProcessName

            if (comboBoxProcessName.Text.Length == 0)
            {
                string msg = TranslateString("entrerAProcessName");
                MessageBox.Show(msg, Text,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                comboBoxProcessName.Focus();

                return false;
            }

            // NoProcessName is accepted only when the profile already had it and no model name is
            // set.
            if (comboBoxProcessName.Text == EsyTouchProfile.NoProcessName)
            {
                if (m_esyTouchProfile.ProcessName != EsyTouchProfile.NoProcessName
                    || m_modelName != string.Empty)
                {
                    string msg = TranslateString("processNameIsNotValide");
                    MessageBox.Show(msg, Application.ProductName,
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);

                    return false;
                }
            }

            // In model mode an existing process name is refused outright here, before btnOk_Click
            // could offer to overwrite it.
            if (m_modelName != string.Empty && m_profiles.ContainsKey(comboBoxProcessName.Text))
            {
                p_msgUser_errorProfileEverExit = TranslateString("p_msgUser_errorProfileEverExit");
                // The two placeholders get the process and model label texts with their colons
                // removed.
                p_msgUser_errorProfileEverExit = string.Format(p_msgUser_errorProfileEverExit
                    , lblProcessName.Text.Replace(":", string.Empty), lblModelProfileNeme.Text.Replace(":", string.Empty));
                MessageBox.Show(p_msgUser_errorProfileEverExit, Application.ProductName,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                comboBoxProcessName.Focus();

                return false;
            }
            #endregion

            return true;
        }

        /// <summary>
        /// Runs only after checkEsyTouchProfile accepted the sensitivity text, so Parse gets a
        /// value from 1 up. The profile's Name is kept equal to its process name.
        /// </summary>
        private void updateEsyTouchProfileFromForm()
        {

            m_esyTouchProfile.ProcessName = comboBoxProcessName.Text;
            m_esyTouchProfile.Name = m_esyTouchProfile.ProcessName;

            m_esyTouchProfile.RotorSensibility = Int32.Parse(txtRotorSensibility.Text);
        }

        /// <summary>
        /// Remembered executables come first, then running windowed process names. AddRange does
        /// not remove names that appear in both lists.
        /// </summary>
        private void FillComponent()
        {
            comboBoxProcessName.BeginUpdate();
            comboBoxProcessName.Items.AddRange(p_EXEFileEverOpen.ToArray());
            string[] arrayProcesses = ProcessTool.CurrentProcess.GetAllWindowsProcessName;
            comboBoxProcessName.Items.AddRange(arrayProcesses);
            comboBoxProcessName.EndUpdate();

            if (comboBoxProcessName.Items.Count >= 0)
            {
                comboBoxProcessName.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Sets accessible names for the text fields and combo box from their labels.
        /// </summary>
        private void FrmEsyTouchProfile_Load(object sender, EventArgs e)
        {
            BaseOnLoad();
            SetAccessibleNameToTextBox(txtModelProfileNeme, lblModelProfileNeme);
            SetAccessibleNameToTextBox(txtRotorSensibility, lblRotorSensibility);
            SetAccessibleNameToControl(comboBoxProcessName, lblProcessName);
            SetAccessibleNameToControl(txtModelProfileNeme, lblModelProfileNeme);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Clears the result before closing, the same as OnFormClosing does for any close
            // without OK.
            m_esyTouchProfile = null;
            Close();
        }

        /// <summary>
        /// Closing the window other than by OK is a Cancel.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Also covers Escape, through CancelButton, and the window's close box, so the caller
            // only needs to test EsyTouchProfile for null.
            if (DialogResult != DialogResult.OK) m_esyTouchProfile = null;
            base.OnFormClosing(e);
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (!checkEsyTouchProfile())
            {
                return;
            }

            if (m_profiles.ContainsKey(comboBoxProcessName.Text))
            {
                // The only case without a prompt is editing with no model name and the process
                // name unchanged, so the match is the profile itself. For example, "calc" kept as
                // "calc" saves directly, but "calc" renamed to an existing "notepad" asks first.
                if ((!p_isNew
                    && oldProcessName != comboBoxProcessName.Text)
                    || p_isNew
                    || m_modelName != string.Empty)
                {
                    string msg = comboBoxProcessName.Text + " " + p_msgUser_profileEverExist;
                    DialogResult dlg = MessageBox.Show(msg, Application.ProductName,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (dlg == DialogResult.No)
                    {
                        comboBoxProcessName.Focus();
                        return;
                    }
                    else
                    {
                        // On Yes the profile already stored under that name is removed from the
                        // user profile store and from Profiles, so the edited profile can take its
                        // key.
                        EsyTouchProfile etp = m_profiles[comboBoxProcessName.Text];
                        XMLSaver.XEsyTouchProfile xEsyTouchProfile = new XMLSaver.XEsyTouchProfile(XMLSaver.XAccessManager.GetUserProfilesXAccess());
                        xEsyTouchProfile.Remove(etp, true);
                        m_profiles.Remove(etp.ProcessName);
                        etp = null;
                    }
                }
            }
            // Copies the fields only after any conflicting profile has been removed.
            updateEsyTouchProfileFromForm();

            // Setting DialogResult closes a modal dialog, and OnFormClosing then keeps the profile
            // because the result is OK.
            DialogResult = DialogResult.OK;
        }

        private void txtModelProfileNeme_TextChanged(object sender, EventArgs e)
        {
            // The field's accessible name and description become the label text followed by the
            // current value.
            txtModelProfileNeme.AccessibleDescription
                = lblModelProfileNeme.Text + " " + txtModelProfileNeme.Text;
            txtModelProfileNeme.AccessibleName = txtModelProfileNeme.AccessibleDescription;
        }

        private void openFileDialogEXE_FileOk(object sender, CancelEventArgs e)
        {

        }

        private void btnFindApplication_Click(object sender, EventArgs e)
        {
            // Opens in the folder named by the ProgramFiles environment variable.
            openFileDialogEXE.InitialDirectory = Environment.GetEnvironmentVariable("ProgramFiles");
            if (openFileDialogEXE.ShowDialog() != DialogResult.Cancel && openFileDialogEXE.FileName.Length > 0)
            {
                // Reduces the chosen executable path to a process name, adds it once to the shared
                // list and once to the combo box, and selects it.
                string process = ProcessTool.GetProcessNameFromEXE.GetProcessName(openFileDialogEXE.FileName);
                if (!p_EXEFileEverOpen.Contains(process)) p_EXEFileEverOpen.Add(process);

                if (!comboBoxProcessName.Items.Contains(process)) comboBoxProcessName.Items.Add(process);
                comboBoxProcessName.SelectedItem = process;
            }
        }
    }
}
