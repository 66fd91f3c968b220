/*
 * Shows a dialog that lets the user pick one profile from a dictionary the caller supplies. The
 * caller sets Profiles before the form is displayed. When the form is shown, FillComponent builds
 * the drop-down list from the dictionary values and selects the first entry. Ok looks up the
 * selected item's ValueMember in that same dictionary and stores the matching profile in
 * DefaultProfile. Cancel clears DefaultProfile, and both buttons close the form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SybeVan
{
    public class FrmDefaultProfile : BaseForm
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblDefaultProfile;
        private System.Windows.Forms.ComboBox comboBoxDefaultProfile;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        /// <summary>
        /// Set by the caller through Profiles and must be non-null by the time the form is shown,
        /// because FillComponent enumerates it and btnOk_Click indexes into it.
        /// </summary>
        private Dictionary<string, EsyTouchProfile> m_profiles = null;
        /// <summary>
        /// Stays null unless Ok is pressed while an item is selected, and Cancel resets it to null,
        /// so callers treat null as no choice made.
        /// </summary>
        private EsyTouchProfile m_defaultProfile = null;
        
        public Dictionary<string, EsyTouchProfile> Profiles
        {
            set{ m_profiles = value;}
        }
        public EsyTouchProfile DefaultProfile
        {
            get { return m_defaultProfile; }
        }

        private void MakeComponentAccessible()
        {
            // The combo box shows no caption of its own, so it borrows the label's text as both
            // its accessible description and its accessible name.
            comboBoxDefaultProfile.AccessibleDescription = lblDefaultProfile.Text;
            comboBoxDefaultProfile.AccessibleName = comboBoxDefaultProfile.AccessibleDescription;
        }

        #region Dispose tout va bien !!!!
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        #region Code généré par le Concepteur Windows Form
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmDefaultProfile));
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.comboBoxDefaultProfile = new System.Windows.Forms.ComboBox();
            this.lblDefaultProfile = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // comboBoxDefaultProfile
            // 
            resources.ApplyResources(this.comboBoxDefaultProfile, "comboBoxDefaultProfile");
            this.comboBoxDefaultProfile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDefaultProfile.FormattingEnabled = true;
            this.comboBoxDefaultProfile.Name = "comboBoxDefaultProfile";
            // 
            // lblDefaultProfile
            // 
            resources.ApplyResources(this.lblDefaultProfile, "lblDefaultProfile");
            this.lblDefaultProfile.Name = "lblDefaultProfile";
            // 
            // FrmDefaultProfile
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.comboBoxDefaultProfile);
            this.Controls.Add(this.lblDefaultProfile);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmDefaultProfile";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.FrmDefaultProfile_Load);
            this.Shown += new System.EventHandler(this.FrmDefaultProfile_Shown);
            this.ResumeLayout(false);
        }
        #endregion
        #region Constructeur
        public FrmDefaultProfile()
        {
            // InitializeComponent must run first, because Translate and MakeComponentAccessible
            // work on the controls it creates. MakeComponentAccessible copies the label text as it
            // stands after Translate.
            this.InitializeComponent();
            this.Translate();
            this.MakeComponentAccessible();
        }

        private void FrmDefaultProfile_Load(object sender, EventArgs e)
        {
            this.BaseOnLoad();
            // Sets the accessible name again after BaseOnLoad, using the label text as it is at
            // load time.
            this.comboBoxDefaultProfile.AccessibleName = this.lblDefaultProfile.Text;
        }
        #endregion
        private void FrmDefaultProfile_Shown(object sender, EventArgs e)
        {
            // The list is filled on Shown rather than in the constructor, so a Profiles value set
            // between construction and display is the one used.
            FillComponent();
        }
        #region Methodes générales

        #region Remplissage des ComboBox
        /// <summary>
        /// Rempli la combobox avec les profiles de M_profiles
        /// </summary>
        private void FillComponent()
        {
            // Each item is the object that ToDisplayProfile returns. These strings name the item
            // properties the combo box uses for display and for value.
            comboBoxDefaultProfile.DisplayMember = "DisplayMember";
            comboBoxDefaultProfile.ValueMember = "ValueMember";

            // BeginUpdate and EndUpdate stop the control from redrawing once for every added item.
            comboBoxDefaultProfile.BeginUpdate();
            foreach (KeyValuePair<String, SybeVan.EsyTouchProfile> kvp in m_profiles)
            {
                comboBoxDefaultProfile.Items.Add(kvp.Value.ToDisplayProfile());
            }
            comboBoxDefaultProfile.EndUpdate();
            // With an empty dictionary nothing gets selected, which leaves SelectedItem null for
            // btnOk_Click.
            if (comboBoxDefaultProfile.Items.Count > 0)
            {
                comboBoxDefaultProfile.SelectedIndex = 0;
            }
            comboBoxDefaultProfile.Focus();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // The item's ValueMember must be a key of m_profiles, or the dictionary indexer throws
            // KeyNotFoundException.
            DisplayProfile dp = comboBoxDefaultProfile.SelectedItem as DisplayProfile;
            // SelectedItem is null when there were no profiles; Ok (or Enter, since Ok is the
            // AcceptButton) then closes with no choice made.
            if (dp != null) m_defaultProfile = m_profiles[dp.ValueMember];
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Pressing Escape also reaches this handler, because btnCancel is the form's
            // CancelButton.
            m_defaultProfile = null;
            this.Close();
        }
        #endregion
        #endregion
    }
}
