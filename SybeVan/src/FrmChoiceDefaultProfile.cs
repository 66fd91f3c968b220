namespace SybeVan
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using XMLSaver;

    /// <summary>
    /// choice form for default profile.
    /// </summary>
    public partial class FrmChoiceDefaultProfile : BaseForm
    {
        #region Fields

        /// <summary>
        /// all the default EsyTouchProfile.
        /// </summary>
        private Dictionary<string, EsyTouchProfile> DefaultProfiles;
         /// <summary>
        /// Chosen EsyTouchProfile.
        /// </summary>
        private EsyTouchProfile m_Chosen;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the chosen.
        /// </summary>
        /// <value>
        /// The chosen.
        /// </value>
        public EsyTouchProfile Chosen
        {
            get
            {
                return this.m_Chosen;
            }
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="FrmChoiceDefaultProfile"/> class.
        /// Form for choice a default profile.
        /// </summary>
        public FrmChoiceDefaultProfile()
        {
            this.InitializeComponent();
            this.Translate();
            this.btnShowDetail.Visible = false;

            // read all the profile from the XML file. (for default profile)
            this.DefaultProfiles = new Dictionary<string, EsyTouchProfile>();
            // Profiles are read in the constructor so that Load can already check whether any were
            // found.
            XEsyTouchProfile xEsyTouchProfile = new XEsyTouchProfile(XAccessManager.GetDefaultProfileListXAccess());
            xEsyTouchProfile.readProfiles(this.DefaultProfiles);

            this.FillComponent();

        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // If this yields null, FormClosing falls back to the default profile.
            this.m_Chosen = Commun.getProfileFromListBoxItem(this.comboProfile.SelectedItem, this.DefaultProfiles);
            this.Close();
        }

        /// <summary>
        /// fill the profiles list.
        /// </summary>
        private void FillComponent()
        {
            // display the name for each profile
            this.comboProfile.DisplayMember = "DisplayMember";
            // display the process name for each profile
            this.comboProfile.ValueMember = "ValueMember";
            this.comboProfile.BeginUpdate();
            foreach (KeyValuePair<string, EsyTouchProfile> pair in DefaultProfiles)
            {
                this.comboProfile.Items.Add(pair.Value.ToDisplayProfile());
            }
            this.comboProfile.EndUpdate();

            // Selecting the first entry means OK always has an item when the list is not empty.
            if (this.comboProfile.Items.Count > 0)
            {
                this.comboProfile.SelectedIndex = 0;
            }


            
        }

        private void FrmChoiceDefaultProfile_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Every way of closing leaves Chosen non-null: OK, Cancel, the title bar, or the
            // empty-list exit in Load.
            if (this.m_Chosen == null)
            {
                this.m_Chosen = EsyTouchProfile.GetDefault();
            }
        }

        private void FrmChoiceDefaultProfile_Load(object sender, EventArgs e)
        {
            this.BaseOnLoad();
            this.AccessibleDescription = this.lblInfo.Text;
            BaseForm.SetAccessibleNameToControl(this.comboProfile, this.lblProfile);
            // Without template profiles the dialog warns and closes, and Chosen then becomes the
            // default profile.
            if( this.DefaultProfiles.Count <1)
            {
                MessageBox.Show("La liste des modéles de profile n'a pas été trouvée !", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                this.Close();

            }
        }

        private void btnShowDetail_Click(object sender, EventArgs e)
        {

        }



    }
}
