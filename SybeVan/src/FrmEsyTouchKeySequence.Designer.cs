namespace SybeVan
{
    partial class FrmEsyTouchKeySequence
    {
        /// <summary>
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur Windows Form

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmEsyTouchKeySequence));
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.chkBoxLongPress = new System.Windows.Forms.CheckBox();
            this.txtBoxSequence = new System.Windows.Forms.TextBox();
            this.lblSequence = new System.Windows.Forms.Label();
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
            // chkBoxLongPress
            // 
            resources.ApplyResources(this.chkBoxLongPress, "chkBoxLongPress");
            this.chkBoxLongPress.Name = "chkBoxLongPress";
            this.chkBoxLongPress.UseVisualStyleBackColor = true;
            this.chkBoxLongPress.CheckedChanged += new System.EventHandler(this.chkBoxLongPress_CheckedChanged);
            // 
            // txtBoxSequence
            // 
            resources.ApplyResources(this.txtBoxSequence, "txtBoxSequence");
            this.txtBoxSequence.Name = "txtBoxSequence";
            this.txtBoxSequence.ReadOnly = true;
            this.txtBoxSequence.Enter += new System.EventHandler(this.txtBoxSequence_Enter);
            this.txtBoxSequence.Leave += new System.EventHandler(this.txtBoxSequence_Leave);
            // 
            // lblSequence
            // 
            resources.ApplyResources(this.lblSequence, "lblSequence");
            this.lblSequence.Name = "lblSequence";
            // 
            // FrmEsyTouchKeySequence
            // 
            resources.ApplyResources(this, "$this");
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.chkBoxLongPress);
            this.Controls.Add(this.txtBoxSequence);
            this.Controls.Add(this.lblSequence);
            this.Name = "FrmEsyTouchKeySequence";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmEsyTouchKeySequence_FormClosed);
            this.Load += new System.EventHandler(this.FrmEsyTouchKeySequence_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblSequence;
        private System.Windows.Forms.TextBox txtBoxSequence;
        private System.Windows.Forms.CheckBox chkBoxLongPress;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
    }
}
