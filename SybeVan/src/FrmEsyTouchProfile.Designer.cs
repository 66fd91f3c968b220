namespace SybeVan
{
    partial class FrmEsyTouchProfile
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmEsyTouchProfile));
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnFindApplication = new System.Windows.Forms.Button();
            this.comboBoxProcessName = new System.Windows.Forms.ComboBox();
            this.lblProcessName = new System.Windows.Forms.Label();
            this.lblModelProfileNeme = new System.Windows.Forms.Label();
            this.openFileDialogEXE = new System.Windows.Forms.OpenFileDialog();
            this.txtRotorSensibility = new System.Windows.Forms.TextBox();
            this.lblRotorSensibility = new System.Windows.Forms.Label();
            this.txtModelProfileNeme = new System.Windows.Forms.TextBox();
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
            // btnFindApplication
            // 
            resources.ApplyResources(this.btnFindApplication, "btnFindApplication");
            this.btnFindApplication.Name = "btnFindApplication";
            this.btnFindApplication.UseVisualStyleBackColor = true;
            this.btnFindApplication.Click += new System.EventHandler(this.btnFindApplication_Click);
            // 
            // comboBoxProcessName
            // 
            resources.ApplyResources(this.comboBoxProcessName, "comboBoxProcessName");
            this.comboBoxProcessName.FormattingEnabled = true;
            this.comboBoxProcessName.Name = "comboBoxProcessName";
            // 
            // lblProcessName
            // 
            resources.ApplyResources(this.lblProcessName, "lblProcessName");
            this.lblProcessName.Name = "lblProcessName";
            // 
            // lblModelProfileNeme
            // 
            resources.ApplyResources(this.lblModelProfileNeme, "lblModelProfileNeme");
            this.lblModelProfileNeme.Name = "lblModelProfileNeme";
            // 
            // openFileDialogEXE
            // 
            this.openFileDialogEXE.DefaultExt = "exe";
            resources.ApplyResources(this.openFileDialogEXE, "openFileDialogEXE");
            this.openFileDialogEXE.FileOk += new System.ComponentModel.CancelEventHandler(this.openFileDialogEXE_FileOk);
            // 
            // txtRotorSensibility
            // 
            resources.ApplyResources(this.txtRotorSensibility, "txtRotorSensibility");
            this.txtRotorSensibility.Name = "txtRotorSensibility";
            // 
            // lblRotorSensibility
            // 
            resources.ApplyResources(this.lblRotorSensibility, "lblRotorSensibility");
            this.lblRotorSensibility.Name = "lblRotorSensibility";
            // 
            // txtModelProfileNeme
            // 
            resources.ApplyResources(this.txtModelProfileNeme, "txtModelProfileNeme");
            this.txtModelProfileNeme.Name = "txtModelProfileNeme";
            this.txtModelProfileNeme.ReadOnly = true;
            this.txtModelProfileNeme.TextChanged += new System.EventHandler(this.txtModelProfileNeme_TextChanged);
            // 
            // FrmEsyTouchProfile
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.lblRotorSensibility);
            this.Controls.Add(this.txtRotorSensibility);
            this.Controls.Add(this.lblModelProfileNeme);
            this.Controls.Add(this.txtModelProfileNeme);
            this.Controls.Add(this.btnFindApplication);
            this.Controls.Add(this.comboBoxProcessName);
            this.Controls.Add(this.lblProcessName);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Name = "FrmEsyTouchProfile";
            this.Load += new System.EventHandler(this.FrmEsyTouchProfile_Load);
            this.Shown += new System.EventHandler(this.FrmEsyTouchProfile_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnFindApplication;
        private System.Windows.Forms.ComboBox comboBoxProcessName;
        private System.Windows.Forms.Label lblProcessName;
        private System.Windows.Forms.Label lblModelProfileNeme;
        private System.Windows.Forms.OpenFileDialog openFileDialogEXE;
        private System.Windows.Forms.TextBox txtRotorSensibility;
        private System.Windows.Forms.Label lblRotorSensibility;
        private System.Windows.Forms.TextBox txtModelProfileNeme;
    }
}
