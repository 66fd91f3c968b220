/*
 * Edits one EsyTouchAction in a dialog: its description, the EsyTouch key that triggers it and,
 * for keyboard actions, an ordered list of KeysSequence items shown in a list box. The
 * constructors store the action, build the controls and copy the action onto them. When the form
 * is shown with no action or with NO_KEY, a short wizard asks for the key and a first sequence.
 * The add, modify, delete, copy and move buttons edit only the list box items, while the key is
 * written onto the action at once through a separate dialog. OK writes the controls back, turning
 * anything but a mouse, load-file or pause action into a new keyboard action, and the caller then
 * reads esyTouchAction; Cancel sets that property to null.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using WinHook;

namespace SybeVan
{
	public class FrmEsyTouchAction : BaseForm
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TextBox txtBoxAxtionDescription;
		private System.Windows.Forms.Label lblActionDescription;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Label lblEsyTouchKeySequence;
		private System.Windows.Forms.TextBox txtBoxAxtionEsyTouchKey;
		private System.Windows.Forms.Button btnDetailEsyTouchKeySequence;
		private System.Windows.Forms.Label lblInfoEsyTouchKeySequence;
		private System.Windows.Forms.OpenFileDialog openFileDialog;
		private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
		private System.Windows.Forms.Button btnDeleteEsyTouchAction;
		private System.Windows.Forms.Button btnModifyEsyTouchAction;
		private System.Windows.Forms.Button btnAddNewEsyTouchAction;
		private System.Windows.Forms.ListBox lstBoxEsyTouchListAction;
		private System.Windows.Forms.Label lblEsyTouchListAction;
		private System.Windows.Forms.Button btnCopyEsyTouchAction;
		private System.Windows.Forms.Button btnMoveDownEsyTouchAction;
		private System.Windows.Forms.Button btnMoveUpEsyTouchAction;

        private readonly EsyTouchProfile parentProfile = null;
		/// <summary>
		/// Set by ShowEsyTouchActionOnForm to the edited action when it is a keyboard action,
		/// otherwise null.
		/// </summary>
		private EsyTouchKeyBoardAction keyBoardAction;
		private EsyTouchLoadFileAction loadFileAction;
		private EsyTouchMouseAction mouseAction;
		/// <summary>
		/// False only when an existing action is passed to the third constructor.
		/// </summary>
		private readonly bool p_isNew;
		private LocalWinKeyboardHook keyboardHook;
		
        /// <summary>
        /// The action being edited and the form's result: after OK it may be a new keyboard action
        /// instance rather than the one passed in, and after Cancel it is null.
        /// </summary>
        public EsyTouchAction esyTouchAction { get; set; }

	    /// <summary>
	    /// The designer container is disposed only on an explicit Dispose call, not from a
	    /// finalizer.
	    /// </summary>
	    protected override void Dispose(bool disposing)
	    {
		    if (disposing && (components != null)) {
			    components.Dispose();
		    }
		    base.Dispose(disposing);
	    }
		
		/// <summary>
		/// Text and layout come from the form's resources, keyed by each control's name. The key
		/// text box is read-only, so the key changes only through the detail dialog. btnOk is the
		/// AcceptButton, and btnCancel is the CancelButton with DialogResult.Cancel, so Esc closes
		/// the form and runs its click handler.
		/// </summary>
		void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmEsyTouchAction));
			this.txtBoxAxtionDescription = new System.Windows.Forms.TextBox();
			this.lblActionDescription = new System.Windows.Forms.Label();
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.lblEsyTouchKeySequence = new System.Windows.Forms.Label();
			this.txtBoxAxtionEsyTouchKey = new System.Windows.Forms.TextBox();
			this.btnDetailEsyTouchKeySequence = new System.Windows.Forms.Button();
			this.lblInfoEsyTouchKeySequence = new System.Windows.Forms.Label();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
			this.btnDeleteEsyTouchAction = new System.Windows.Forms.Button();
			this.btnModifyEsyTouchAction = new System.Windows.Forms.Button();
			this.btnAddNewEsyTouchAction = new System.Windows.Forms.Button();
			this.lstBoxEsyTouchListAction = new System.Windows.Forms.ListBox();
			this.lblEsyTouchListAction = new System.Windows.Forms.Label();
			this.btnCopyEsyTouchAction = new System.Windows.Forms.Button();
			this.btnMoveDownEsyTouchAction = new System.Windows.Forms.Button();
			this.btnMoveUpEsyTouchAction = new System.Windows.Forms.Button();
			this.SuspendLayout();

			resources.ApplyResources(this.txtBoxAxtionDescription, "txtBoxAxtionDescription");
			this.txtBoxAxtionDescription.Name = "txtBoxAxtionDescription";
			this.txtBoxAxtionDescription.TextChanged += new System.EventHandler(this.txtBoxAxtionDescription_TextChanged);
			resources.ApplyResources(this.lblActionDescription, "lblActionDescription");
			this.lblActionDescription.Name = "lblActionDescription";
			resources.ApplyResources(this.btnOk, "btnOk");
			this.btnOk.Name = "btnOk";
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			resources.ApplyResources(this.lblEsyTouchKeySequence, "lblEsyTouchKeySequence");
			this.lblEsyTouchKeySequence.Name = "lblEsyTouchKeySequence";
			resources.ApplyResources(this.txtBoxAxtionEsyTouchKey, "txtBoxAxtionEsyTouchKey");
			this.txtBoxAxtionEsyTouchKey.Name = "txtBoxAxtionEsyTouchKey";
			this.txtBoxAxtionEsyTouchKey.ReadOnly = true;
			this.txtBoxAxtionEsyTouchKey.TextChanged += new System.EventHandler(this.txtBoxAxtionEsyTouchKey_TextChanged);
			this.txtBoxAxtionEsyTouchKey.Enter += new System.EventHandler(this.txtBoxAxtionEsyTouchKey_Enter);
			this.txtBoxAxtionEsyTouchKey.Leave += new System.EventHandler(this.txtBoxAxtionEsyTouchKey_Leave);
			resources.ApplyResources(this.btnDetailEsyTouchKeySequence, "btnDetailEsyTouchKeySequence");
			this.btnDetailEsyTouchKeySequence.Name = "btnDetailEsyTouchKeySequence";
			this.btnDetailEsyTouchKeySequence.UseVisualStyleBackColor = true;
			this.btnDetailEsyTouchKeySequence.Click += new System.EventHandler(this.btnDetailEsyTouchKeySequence_Click);
			resources.ApplyResources(this.lblInfoEsyTouchKeySequence, "lblInfoEsyTouchKeySequence");
			this.lblInfoEsyTouchKeySequence.Name = "lblInfoEsyTouchKeySequence";
			resources.ApplyResources(this.btnDeleteEsyTouchAction, "btnDeleteEsyTouchAction");
			this.btnDeleteEsyTouchAction.Name = "btnDeleteEsyTouchAction";
			this.btnDeleteEsyTouchAction.UseVisualStyleBackColor = true;
			this.btnDeleteEsyTouchAction.Click += new System.EventHandler(this.btnDeleteEsyTouchKeyBoardAction_Click);
			resources.ApplyResources(this.btnModifyEsyTouchAction, "btnModifyEsyTouchAction");
			this.btnModifyEsyTouchAction.Name = "btnModifyEsyTouchAction";
			this.btnModifyEsyTouchAction.UseVisualStyleBackColor = true;
			this.btnModifyEsyTouchAction.Click += new System.EventHandler(this.btnModifyEsyTouchKeyBoardAction_Click);
			resources.ApplyResources(this.btnAddNewEsyTouchAction, "btnAddNewEsyTouchAction");
			this.btnAddNewEsyTouchAction.Name = "btnAddNewEsyTouchAction";
			this.btnAddNewEsyTouchAction.UseVisualStyleBackColor = true;
			this.btnAddNewEsyTouchAction.Click += new System.EventHandler(this.btnAddNewEsyTouchKeyBoardAction_Click);
			resources.ApplyResources(this.lstBoxEsyTouchListAction, "lstBoxEsyTouchListAction");
			this.lstBoxEsyTouchListAction.FormattingEnabled = true;
			this.lstBoxEsyTouchListAction.Name = "lstBoxEsyTouchListAction";
			this.lstBoxEsyTouchListAction.KeyUp += new System.Windows.Forms.KeyEventHandler(this.lstBoxEsyTouchKeyBoardAction_KeyUp);
			this.lstBoxEsyTouchListAction.SelectedIndexChanged += new System.EventHandler(this.lstBoxEsyTouchKeyBoardAction_SelectedIndexChanged);
			resources.ApplyResources(this.lblEsyTouchListAction, "lblEsyTouchListAction");
			this.lblEsyTouchListAction.Name = "lblEsyTouchListAction";
			resources.ApplyResources(this.btnCopyEsyTouchAction, "btnCopyEsyTouchAction");
			this.btnCopyEsyTouchAction.Name = "btnCopyEsyTouchAction";
			this.btnCopyEsyTouchAction.UseVisualStyleBackColor = true;
			this.btnCopyEsyTouchAction.Click += new System.EventHandler(this.btnCopyEsyTouchAction_Click);
			resources.ApplyResources(this.btnMoveDownEsyTouchAction, "btnMoveDownEsyTouchAction");
			this.btnMoveDownEsyTouchAction.Name = "btnMoveDownEsyTouchAction";
			this.btnMoveDownEsyTouchAction.UseVisualStyleBackColor = true;
			this.btnMoveDownEsyTouchAction.Click += new System.EventHandler(this.btnMoveDownEsyTouchAction_Click);
			resources.ApplyResources(this.btnMoveUpEsyTouchAction, "btnMoveUpEsyTouchAction");
			this.btnMoveUpEsyTouchAction.Name = "btnMoveUpEsyTouchAction";
			this.btnMoveUpEsyTouchAction.UseVisualStyleBackColor = true;
			this.btnMoveUpEsyTouchAction.Click += new System.EventHandler(this.btnMoveUpEsyTouchAction_Click);
			this.AcceptButton = this.btnOk;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
            this.Controls.Add(this.btnMoveDownEsyTouchAction);
			this.Controls.Add(this.btnMoveUpEsyTouchAction);
			this.Controls.Add(this.btnCopyEsyTouchAction);
			this.Controls.Add(this.btnDeleteEsyTouchAction);
			this.Controls.Add(this.btnModifyEsyTouchAction);
			this.Controls.Add(this.btnAddNewEsyTouchAction);
			this.Controls.Add(this.lstBoxEsyTouchListAction);
			this.Controls.Add(this.lblEsyTouchListAction);
			this.Controls.Add(this.lblInfoEsyTouchKeySequence);
			this.Controls.Add(this.btnDetailEsyTouchKeySequence);
			this.Controls.Add(this.txtBoxAxtionEsyTouchKey);
			this.Controls.Add(this.lblEsyTouchKeySequence);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.lblActionDescription);
			this.Controls.Add(this.txtBoxAxtionDescription);
			this.MaximizeBox = false;
			this.Name = "FrmEsyTouchAction";
			this.Load += new System.EventHandler(this.FrmEsyTouchAction_Load);
			this.Shown += new System.EventHandler(this.FrmEsyTouchAction_Shown);
			this.ResumeLayout(false);
			this.PerformLayout();
		}


		private void FillComponent() {
        }

		/// <summary>
		/// Writes into the controls, so it must run after InitializeComponent; a null action is
		/// first replaced by an empty one so its name and key can be read.
		/// </summary>
		void ShowEsyTouchActionOnForm() {
			if (esyTouchAction == null) {
				esyTouchAction = new EsyTouchAction();
			}
			txtBoxAxtionDescription.Text = esyTouchAction.Name;
			// The key is explicitly cast to string for display; the same cast is used after the
			// key dialog.
			txtBoxAxtionEsyTouchKey.Text = (string)esyTouchAction.esyTouchKey;
			// A keyboard action lists its recorded sequences; empty ones are not shown.
			keyBoardAction = esyTouchAction as EsyTouchKeyBoardAction;
			if (keyBoardAction != null) {
				this.lstBoxEsyTouchListAction.DisplayMember = "DisplayMember";
				foreach (KeysSequence seq in keyBoardAction.lstEvent) {
					if (seq.Count > 0) this.lstBoxEsyTouchListAction.Items.Add(seq);
				}
			}
        }

		
		/// <summary>
		/// A keyboard action is built anew from the listed sequences; an action of another type
		/// keeps its type. Both take the description as name and keep the chosen key.
		/// </summary>
		bool upDateEsyTouchActionFromForm() {
			int type = esyTouchAction.getEsyTouchActionType();
			// These three types keep their object and only take the new name, so the list box
			// contents are ignored for them.
			if (type == EsyTouchAction.esyTouchMouseAction || type == EsyTouchAction.esyTouchLoadFileAction
				|| type == EsyTouchAction.esyTouchPauseAction) {
				esyTouchAction.Name = txtBoxAxtionDescription.Text;
				return true;
			}
			// Any other type, including a plain EsyTouchAction made by the wizard, becomes a
			// keyboard action built from the list in its current order.
			List<KeysSequence> sequences = new List<KeysSequence>();
			foreach (KeysSequence seq in this.lstBoxEsyTouchListAction.Items) {
				sequences.Add(seq);
			}
			EsyTouchKeyBoardAction newAction = new EsyTouchKeyBoardAction(txtBoxAxtionDescription.Text, sequences);
			// The key is copied over because the constructor builds the new action only from the
			// description and the sequences.
			newAction.esyTouchKey = esyTouchAction.esyTouchKey;
			esyTouchAction = newAction;
            return true;
        }

		public FrmEsyTouchAction()
		{
            // Without an action, the Shown handler runs the wizard; ShowEsyTouchActionOnForm is
            // not called here, so the property stays null until then.
            this.esyTouchAction = null;
		    this.parentProfile = null;
			this.keyboardHook = LocalWinKeyboardHook.Instance;
			InitializeComponent();
			this.Translate();
            this.InitializeGroupBoxEnabled(false);
			this.AccessibilityComponent();
			FillComponent();
			p_isNew = true;

			lblInfoEsyTouchKeySequence.Visible = false;
			// Appends the detail button's caption with its mnemonic "&" removed, e.g. a label
			// "Press" and button "&Change" give "Press Change"; the result also becomes the key
			// box's accessible name.
			lblInfoEsyTouchKeySequence.Text = lblInfoEsyTouchKeySequence.Text + " " + btnDetailEsyTouchKeySequence.Text.Replace("&",string.Empty);
			txtBoxAxtionEsyTouchKey.AccessibleName = lblInfoEsyTouchKeySequence.Text;
		}

        public FrmEsyTouchAction(EsyTouchProfile parentProfile)
        {
            this.esyTouchAction = null;
            this.parentProfile = parentProfile;
            this.keyboardHook = LocalWinKeyboardHook.Instance;
            InitializeComponent();
            this.Translate();
            this.InitializeGroupBoxEnabled(false);
            this.AccessibilityComponent();
            FillComponent();
            p_isNew = true;
            // Called with a null action, so it creates an empty EsyTouchAction and fills the
            // fields from it.
            ShowEsyTouchActionOnForm();
            lblInfoEsyTouchKeySequence.Visible = false;
            lblInfoEsyTouchKeySequence.Text = lblInfoEsyTouchKeySequence.Text + " " + btnDetailEsyTouchKeySequence.Text.Replace("&", string.Empty);
            txtBoxAxtionEsyTouchKey.AccessibleName = lblInfoEsyTouchKeySequence.Text;
        }

		public FrmEsyTouchAction(EsyTouchAction esyTouchAction, EsyTouchProfile lstProfile_FrmMain = null)
		{
			this.esyTouchAction = esyTouchAction;
		    this.parentProfile = lstProfile_FrmMain;
			this.keyboardHook = LocalWinKeyboardHook.Instance;
			InitializeComponent();
			this.Translate();
            this.InitializeGroupBoxEnabled(false);
			this.AccessibilityComponent();
			FillComponent();
			p_isNew = false;
			ShowEsyTouchActionOnForm();
			lblInfoEsyTouchKeySequence.Visible = false;
			lblInfoEsyTouchKeySequence.Text = lblInfoEsyTouchKeySequence.Text + " " + btnDetailEsyTouchKeySequence.Text.Replace("&",string.Empty);
			txtBoxAxtionEsyTouchKey.AccessibleName = lblInfoEsyTouchKeySequence.Text;
		}

	    void InitializeGroupBoxEnabled(bool enabled) {
		}

        void FrmEsyTouchAction_Shown(object sender, EventArgs e)  {
	        // Runs the wizard for a brand-new action and also for an existing one that has no key
	        // assigned.
	        if (esyTouchAction == null || esyTouchAction.esyTouchKey == EsyTouchWin.EsyTouchKey.NO_KEY) {
				createActionWizard();
			}
		}

		/// <summary>
		/// The controls are written back first, so a key chosen below goes onto the rebuilt action.
		/// With no key, Yes opens the key dialog and returns without a DialogResult, leaving the
		/// form open for another OK; No closes with OK and no key.
		/// </summary>
		void btnOk_Click(object sender, EventArgs e)
		{
			if (!upDateEsyTouchActionFromForm()) return;
			if (esyTouchAction.esyTouchKey == EsyTouchWin.EsyTouchKey.NO_KEY) {
				string question = TranslateString("NoCombinationAssigned");
				DialogResult result = MessageBox.Show(question,Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
				if (result == DialogResult.Yes) {
					btnDetailEsyTouchKeySequence_Click(sender, e);
					return;
				}
			}
			this.DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Replaces the selected sequence with the editor's result at the same index, keeping its
		/// place in the order and the selection; nothing happens without a selection.
		/// </summary>
		void btnModifyEsyTouchKeyBoardAction_Click(object sender, EventArgs e)
		{
			int index = this.lstBoxEsyTouchListAction.SelectedIndex;
			if (index < 0) return;
			FrmKeyBoardSequence frm = new FrmKeyBoardSequence(this.lstBoxEsyTouchListAction.SelectedItem as KeysSequence);
			frm.ShowDialog();
			KeysSequence seq = frm.getSequence();
			frm.Dispose();
			if (index != -1) {
				this.lstBoxEsyTouchListAction.Items.RemoveAt(index);
				this.lstBoxEsyTouchListAction.Items.Insert(index, seq);
				this.lstBoxEsyTouchListAction.SelectedIndex = index;
			} else {
				this.lstBoxEsyTouchListAction.Items.Add(seq);
				this.lstBoxEsyTouchListAction.SelectedItem = seq;
			}
		}

		void btnDeleteEsyTouchKeyBoardAction_Click(object sender, EventArgs e)
		{
			int index = this.lstBoxEsyTouchListAction.SelectedIndex;
			if (index < 0) return;
			KeysSequence seq = this.lstBoxEsyTouchListAction.SelectedItem as KeysSequence;
			// The translated text is a format string whose {0} receives the sequence's ToString.
			// The Delete key in the list also leads here.
			string question = string.Format(TranslateString("deleteKeyboardSequence"), seq.ToString());
			
			var answer = MessageBox.Show(question, Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			if (answer == DialogResult.No) return;
			this.lstBoxEsyTouchListAction.Items.RemoveAt(index);
			seq = null;
		}

		void btnAddNewEsyTouchKeyBoardAction_Click(object sender, EventArgs e)
		{
			FrmKeyBoardSequence frm = new FrmKeyBoardSequence();
			frm.ShowDialog();
			KeysSequence seq = frm.getSequence();
			frm.Dispose();
			// An empty sequence from the editor is discarded, so the list never gains a sequence
			// with no keys.
			if (seq.Count == 0) return;
			if (this.lstBoxEsyTouchListAction.Items.Count == 0)  {
				// Sets the same DisplayMember that ShowEsyTouchActionOnForm uses, so sequences
				// added to an empty list display the same way.
				this.lstBoxEsyTouchListAction.DisplayMember = "DisplayMember";
			}
			this.lstBoxEsyTouchListAction.Items.Add(seq);
			this.lstBoxEsyTouchListAction.SelectedItem = seq;
		}

		/// <summary>
		/// Index 0 cannot move up, and -1 means nothing is selected. The selection follows the
		/// moved sequence.
		/// </summary>
		void btnMoveUpEsyTouchAction_Click(object sender, EventArgs e)
		{
			int index = this.lstBoxEsyTouchListAction.SelectedIndex;
			if (index < 1) return;
			object seq = this.lstBoxEsyTouchListAction.SelectedItem;
			this.lstBoxEsyTouchListAction.Items.RemoveAt(index);
			this.lstBoxEsyTouchListAction.Items.Insert(index - 1, seq);
			this.lstBoxEsyTouchListAction.SelectedIndex = index - 1;
		}

		void btnMoveDownEsyTouchAction_Click(object sender, EventArgs e)
		{
			int index = this.lstBoxEsyTouchListAction.SelectedIndex;
			// The last sequence cannot move down, and an empty selection is ignored.
			if (index < 0 || index + 1 >= this.lstBoxEsyTouchListAction.Items.Count) return;
			// With three items, index 2 was stopped above, since 3 >= 3; index 1 is removed and
			// reinserted at 2, and the selection follows it.
			object seq = this.lstBoxEsyTouchListAction.SelectedItem;
			this.lstBoxEsyTouchListAction.Items.RemoveAt(index);
			this.lstBoxEsyTouchListAction.Items.Insert(index + 1, seq);
			this.lstBoxEsyTouchListAction.SelectedIndex = index + 1;
		}

		/// <summary>
		/// A new sequence with the selected one's keys and duration goes right after it; the
		/// selection stays on the source.
		/// </summary>
		void btnCopyEsyTouchAction_Click(object sender, EventArgs e)
		{
			int index = this.lstBoxEsyTouchListAction.SelectedIndex;
			if (index < 0) return;
			KeysSequence seq = this.lstBoxEsyTouchListAction.SelectedItem as KeysSequence;
			// The copy is a new KeysSequence object built from the source's key list and press
			// duration.
			this.lstBoxEsyTouchListAction.Items.Insert(index + 1, new KeysSequence(seq.lstKeys, seq.PressKeysDuring));
			this.lstBoxEsyTouchListAction.SelectedIndex = index;
		}

		void btnDetailEsyTouchKeySequence_Click(object sender, EventArgs e)
		{
			if (esyTouchAction == null) {
				esyTouchAction = new EsyTouchAction();
			}
			// The dialog starts from the current key, and its newSequence is taken however the
			// dialog was closed.
			FrmEsyTouchKeySequence frm = new FrmEsyTouchKeySequence(esyTouchAction.esyTouchKey);
			frm.ShowDialog();
			esyTouchAction.esyTouchKey = frm.newSequence;
			frm.Dispose();
			txtBoxAxtionEsyTouchKey.Text = (string)esyTouchAction.esyTouchKey;
		}

        void btnCancel_Click(object sender, EventArgs e) {
            // Callers reading esyTouchAction after Cancel get null, whatever was passed in.
            esyTouchAction = null;
        }

		void txtBoxAxtionEsyTouchKey_Leave(object sender, EventArgs e)
		{
			// The hint label is visible only while the key box has focus.
			lblInfoEsyTouchKeySequence.Visible = false;
		}

		void txtBoxAxtionEsyTouchKey_Enter(object sender, EventArgs e)
		{
			lblInfoEsyTouchKeySequence.Visible = true;
		}

		void btnBeginMouseHook_Click(object sender, EventArgs e)
		{
		}

		void FrmEsyTouchAction_Load(object sender, EventArgs e)
		{
			// Accessible names are set after the base load step, from each box's neighbouring
			// label.
			BaseOnLoad();
			SetAccessibleNameToTextBox(txtBoxAxtionDescription, lblActionDescription);
			SetAccessibleNameToTextBox(txtBoxAxtionEsyTouchKey, lblEsyTouchKeySequence);
		}

		/// <summary>
		/// Order matters: the key is chosen first, then one sequence is recorded, and the
		/// description defaults to that first sequence's Description if one was added.
		/// </summary>
		void createActionWizard() {
			this.btnDetailEsyTouchKeySequence_Click(this, new EventArgs());
			this.btnAddNewEsyTouchKeyBoardAction_Click(this, new EventArgs());
			this.txtBoxAxtionDescription.Focus();
			if (this.lstBoxEsyTouchListAction.Items.Count > 0) {
				KeysSequence seq = this.lstBoxEsyTouchListAction.Items[0] as KeysSequence;
				this.txtBoxAxtionDescription.Text = seq.Description;
			}
		}

		void lstBoxEsyTouchKeyBoardAction_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Delete) {
				btnDeleteEsyTouchKeyBoardAction_Click(sender,e);
			}
		}

		void lstBoxEsyTouchKeyBoardAction_SelectedIndexChanged(object sender,EventArgs e)
		{
			changeAllKeyboardActionButtonText();
		}

		void changeAllKeyboardActionButtonText()
		{
		}

		void txtEsyTouchMouseActionX_TextChanged(object sender, EventArgs e)
		{
		}
		
		void txtEsyTouchMouseActionY_TextChanged(object sender, EventArgs e)
		{
		}
		
		void txtBoxFileToLaunch_TextChanged(object sender, EventArgs e)
		{
		}
		
		void txtBoxAxtionDescription_TextChanged(object sender, EventArgs e)
		{
			
		}
		
		void txtBoxAxtionEsyTouchKey_TextChanged(object sender, EventArgs e)
		{
			
		}

		void grpBoxEsyTouchKeyBoardAction_Enter(object sender, EventArgs e)
		{
		}
	}

	class CallActionOnEsyTouchEvent
	{
		FrmMain frmMain;
		
		public CallActionOnEsyTouchEvent()
		{
			
		}
	}
}
