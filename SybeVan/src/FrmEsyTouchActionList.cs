/*
 * Provides a dialog for editing one action list: its description, its assigned key sequence, and
 * an ordered list of actions that can be added, edited, copied, deleted and reordered. Each
 * constructor makes sure a list object exists, shows it on the form, and then every handler edits
 * that same object in place. The list box is always rebuilt from the list after a change, and the
 * selection is restored afterwards. When the form is first shown, a short wizard may ask for a key
 * sequence and a keyboard sequence. The OK button may fill in the description and confirm an empty
 * list before it closes the dialog.
 */
namespace SybeVan {
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    
    
    /// <summary>
    /// Description résumée de EsyTouchActionList.
    /// </summary>
    public class FrmEsyTouchActionList : BaseForm {
        
        /// <summary>
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;

        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
        private System.Windows.Forms.Button btnDetailEsyTouchKeySequence;
        private System.Windows.Forms.Label lblInfoEsyTouchKeySequence;
        private System.Windows.Forms.TextBox txtBoxAxtionEsyTouchKey;
        private System.Windows.Forms.TextBox txtBoxAxtionDescription;
        private System.Windows.Forms.Label lblEsyTouchKeySequence;
        private System.Windows.Forms.Label lblActionDescription;
        private System.Windows.Forms.Button btnMoveDownEsyTouchAction;
        private System.Windows.Forms.Button btnMoveUpEsyTouchAction;
        private System.Windows.Forms.Button btnCopyEsyTouchAction;
        private System.Windows.Forms.Button btnDeleteEsyTouchAction;
        private System.Windows.Forms.Button btnModifyEsyTouchAction;
        private System.Windows.Forms.Button btnAddNewEsyTouchAction;
        private System.Windows.Forms.ListBox lstBoxEsyTouchListAction;
        private System.Windows.Forms.Label lblEsyTouchListAction;
        /// <summary>
        /// Profile supplied by the caller; the parameterless constructor leaves it null.
        /// </summary>
        private readonly EsyTouchProfile parentProfile;

        /// <summary>
        /// The list being edited. The constructors replace null with a new empty list, and Cancel
        /// sets it back to null before the form closes.
        /// </summary>
        public EsyTouchActionList esyTouchActionList { get; set; }

        /// <summary>
        /// True for the two constructors that start from an empty list, false when an existing list
        /// is passed in.
        /// </summary>
        private readonly bool p_isNew;

        /// <summary>
        /// Set by every handler that changes the list's contents or order, and cleared by any
        /// change to the description text. While it is true, OK offers to replace the typed
        /// description with a generated one.
        /// </summary>
        private bool IsActionListModified;

        /// <summary>
        /// Last character from KeyPress, which fires before KeyUp. It lets KeyUp react to '+' and
        /// '-' keys whose key codes are not the numeric keypad ones.
        /// </summary>
        private char lastKeyPressed;

        /// <summary>
        /// convenient for debug
        /// </summary>
        public FrmEsyTouchActionList() {
            // Starting from null makes showEsyTouchActionListOnForm create an empty list, so every
            // handler can rely on a non-null list.
            esyTouchActionList = null;
            this.parentProfile = null;
            InitializeComponent();
            // Translation has to run before the label texts are read below, so the combined
            // strings use the translated wording.
            this.Translate();
            this.AccessibilityComponent();
            FillComponent();

            p_isNew = true;

            showEsyTouchActionListOnForm();
            lblInfoEsyTouchKeySequence.Visible = false;
            // Appends the detail button's caption to the hint text. The '&' mnemonic marker is
            // removed so it does not show up as a literal character.
            lblInfoEsyTouchKeySequence.Text = lblInfoEsyTouchKeySequence.Text + " " +
                                              btnDetailEsyTouchKeySequence.Text.Replace("&", string.Empty);

            // The key text box is read-only, so screen readers get the label and the hint joined
            // together as its name.
            txtBoxAxtionEsyTouchKey.AccessibleName = this.lblEsyTouchKeySequence.Text + this.lblInfoEsyTouchKeySequence.Text;
        }

        /// <summary>
        /// </summary>
        /// <param name="parentProfile">profile parent of list esyTouchActionList</param>
        public FrmEsyTouchActionList(EsyTouchProfile parentProfile) {
            esyTouchActionList = null;
            this.parentProfile = parentProfile;
            InitializeComponent();
            this.Translate();
            this.AccessibilityComponent();
            FillComponent();

            p_isNew = true;

            showEsyTouchActionListOnForm();
            lblInfoEsyTouchKeySequence.Visible = false;
            lblInfoEsyTouchKeySequence.Text = lblInfoEsyTouchKeySequence.Text + " " +
                                              btnDetailEsyTouchKeySequence.Text.Replace("&", string.Empty);

            txtBoxAxtionEsyTouchKey.AccessibleName = this.lblEsyTouchKeySequence.Text + this.lblInfoEsyTouchKeySequence.Text;
        }

        /// <summary>
        /// </summary>
        /// <param name="lstProfile_FrmMain">profile parent of list esyTouchActionList</param>
        public FrmEsyTouchActionList(EsyTouchActionList esyTouchActionList, EsyTouchProfile lstProfile_FrmMain) {
            // The given list object is edited directly, not copied, so the caller sees every
            // change made to its actions and key.
            this.esyTouchActionList = esyTouchActionList;
            this.parentProfile = lstProfile_FrmMain;
            InitializeComponent();
            this.Translate();
            this.AccessibilityComponent();
            FillComponent();

            p_isNew = false;

            showEsyTouchActionListOnForm();
            lblInfoEsyTouchKeySequence.Visible = false;
            lblInfoEsyTouchKeySequence.Text = lblInfoEsyTouchKeySequence.Text + " " +
                                              btnDetailEsyTouchKeySequence.Text.Replace("&", string.Empty);

            txtBoxAxtionEsyTouchKey.AccessibleName = this.lblEsyTouchKeySequence.Text + this.lblInfoEsyTouchKeySequence.Text;
        }

        #region ESYTOUCHACTIONLIST PANEL

        /// <summary>
        /// Runs once after the form first appears, so the nested dialogs open on top of a visible
        /// parent.
        /// </summary>
        private void FrmEsyTouchActionList_Shown(object sender, EventArgs e) {
            // A list with no key assigned starts the creation wizard rather than the normal
            // editing path.
            if (this.esyTouchActionList.esyTouchKey == EsyTouchWin.EsyTouchKey.NO_KEY) {
                createActionWizard();
                return;
            }

            // An unnamed list holding exactly one keyboard action opens straight into editing that
            // action. The description is then filled with the generated name, and focus moves to
            // it.
            if (this.esyTouchActionList.Name == string.Empty && this.esyTouchActionList.Count == 1 &&
                this.esyTouchActionList[0].getEsyTouchActionType() ==
                EsyTouchAction.esyTouchKeyBoardAction) {
                this.lstBoxEsyTouchListAction.SelectedIndex = 0;
                btnModifyEsyTouchAction_Click(this, new EventArgs()); // need editing
                var keyAction = this.esyTouchActionList[0];
                this.lstBoxEsyTouchListAction_updateFromEsyTouchActionList();
                txtBoxAxtionDescription_Enter(sender, e);
                txtBoxAxtionDescription.Focus();
            }
        }

        /// <summary>
        /// Get a keyboard sequence from user 
        /// </summary>
        /// <returns>Null if abort, KeysSequence if OK</returns>
        private KeysSequence getEsyTouchKeyBoardActionFromUser() {
            // Shows the keyboard-sequence dialog modally and reads its result before disposing it.
            // An empty sequence means the user gave up, and it comes back as null.
            KeysSequence keySeqReturn;

            var frmKeyBoardSequence = new FrmKeyBoardSequence();
            Commun.DisplayFormAs(frmKeyBoardSequence, this);
            frmKeyBoardSequence.ShowDialog();
            keySeqReturn = frmKeyBoardSequence.getSequence();
            frmKeyBoardSequence.Dispose();

            if (keySeqReturn.Count == 0) {
                return null;
            }

            return keySeqReturn;
        }

        /// <summary>
        /// This is also the form's AcceptButton, so pressing Enter follows the same path.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e) {
            if (this.esyTouchActionList.esyTouchKey == EsyTouchWin.EsyTouchKey.NO_KEY) {
                // When no key is assigned, the user may open the key dialog now. Answering No
                // still lets OK continue without a key.
                var message = TranslateString("NoCombinationAssigned");
                DialogResult userChoice = MessageBox.Show(message, System.Windows.Forms.Application.ProductName,
                   MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (userChoice == DialogResult.Yes)
                    btnDetailEsyTouchKeySequence_Click(sender, e);
            }
            // Must run before the update, because the update copies the description box into the
            // list's Name.
            checkAndSetActionDescription(this.txtBoxAxtionDescription, ref this.IsActionListModified);
            // An aborted update keeps the dialog open.
            if (upDateEsyTouchActionListFromForm())
                this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Regenerates the description when the list changed since it was last edited, or when the
        /// description is empty. A non-empty description is replaced only if the user agrees.
        /// Assigning the text fires TextChanged, which also clears the flag.
        /// </summary>
        private void checkAndSetActionDescription(TextBox txtBoxAxtionDescription, ref bool IsActionListModified) {
            if (IsActionListModified || txtBoxAxtionDescription.Text == string.Empty) {
                // Clearing the flag first means that answering No keeps the typed text and OK will
                // not ask again until the list changes.
                IsActionListModified = false;
                if (txtBoxAxtionDescription.Text != string.Empty) {
                    var message = TranslateString("changeActionDescription");
                    DialogResult userChoice = MessageBox.Show(message, System.Windows.Forms.Application.ProductName,
                       MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
                    if (userChoice == DialogResult.No)
                        return;
                }
                txtBoxAxtionDescription.Text = autoGeneratedName(esyTouchActionList);
            }
        }

        /// <summary>
        /// Opens the key sequence dialog seeded with the current key. Whatever it returns in
        /// newSequence is stored, then mirrored into the read-only text box.
        /// </summary>
        private void btnDetailEsyTouchKeySequence_Click(object sender, EventArgs e) {
            if (esyTouchActionList == null) {
                esyTouchActionList = new EsyTouchActionList();
            }
            var frmEsyTouchKeySequence = new FrmEsyTouchKeySequence(esyTouchActionList.esyTouchKey);
            Commun.DisplayFormAs(frmEsyTouchKeySequence, this);
            frmEsyTouchKeySequence.ShowDialog();
            esyTouchActionList.esyTouchKey = frmEsyTouchKeySequence.newSequence;
            frmEsyTouchKeySequence.Dispose();
            txtBoxAxtionEsyTouchKey.Text = esyTouchActionList.esyTouchKey;
        }

        #endregion

        /// <summary>
        /// The designer sets this button's DialogResult to Cancel, so the form closes, and callers
        /// reading esyTouchActionList then get null.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e) {
            esyTouchActionList = null;
        }

        /// <summary>
        /// The hint label shows only while the key text box has focus.
        /// </summary>
        private void txtBoxAxtionEsyTouchKey_Leave(object sender, EventArgs e) {
            lblInfoEsyTouchKeySequence.Visible = false;
        }

        private void txtBoxAxtionEsyTouchKey_Enter(object sender, EventArgs e) {
            lblInfoEsyTouchKeySequence.Visible = true;
        }
        private void btnBeginMouseHook_Click(object sender, EventArgs e) {
        }

        private void FrmEsyTouchActionList_Load(object sender, EventArgs e) {
            this.BaseOnLoad();
            BaseForm.SetAccessibleNameToTextBox(txtBoxAxtionDescription, lblActionDescription);
        }

        /// <summary>
        /// First asks for a key if none is set. Then, for a single unnamed keyboard action, it asks
        /// for a keyboard sequence and appends it to that action's events.
        /// </summary>
        private void createActionWizard() {
            if (this.esyTouchActionList.esyTouchKey == EsyTouchWin.EsyTouchKey.NO_KEY) {
                this.btnDetailEsyTouchKeySequence_Click(this, new EventArgs());
            }
            if (this.esyTouchActionList.Count == 1 && this.esyTouchActionList[0].getEsyTouchActionType() ==
                EsyTouchAction.esyTouchKeyBoardAction && this.esyTouchActionList.Name == string.Empty) {
                var esyTouchKeyBoardAction =
                    this.esyTouchActionList[0] as EsyTouchKeyBoardAction;

                KeysSequence keySeqGet = null;
                keySeqGet = getEsyTouchKeyBoardActionFromUser(); // <== action wizard

                // Giving up on the keyboard sequence empties the whole list, and the list box is
                // refreshed so it shows nothing.
                if (keySeqGet == null) {
                    this.esyTouchActionList.Clear();
                    lstBoxEsyTouchListAction_updateFromEsyTouchActionList();
                    return;
                }

                esyTouchKeyBoardAction.lstEvent.Add(keySeqGet);
                // The action is named from its own assignment text, so the list box entry is
                // readable right away.
                esyTouchKeyBoardAction.Name = esyTouchKeyBoardAction.AssignmentToString();
                lstBoxEsyTouchListAction_updateFromEsyTouchActionList();
                txtBoxAxtionDescription_Enter(this, new EventArgs());
                txtBoxAxtionDescription.Focus();
            }
        }

        /// <summary>
        /// The generated description is the list's own assignment text. OK, the wizard and focusing
        /// an empty description box all use it.
        /// </summary>
        private string autoGeneratedName(EsyTouchActionList esyTouchActionList) {
            return esyTouchActionList.AssignmentToString();
        }

        private void txtBoxAxtionDescription_Enter(object sender, EventArgs e) {
            // Focusing an empty description fills it in. A description that already has text is
            // never overwritten here.
            if (txtBoxAxtionDescription.Text == string.Empty) {
                txtBoxAxtionDescription.Text = autoGeneratedName(esyTouchActionList);
            }
        }

        /// <summary>
        /// Opens an empty action dialog. The result is read after Dispose, and Cancel adds nothing.
        /// The new action goes at the end, and the previous selection index is kept.
        /// </summary>
        private void btnAddNewEsyTouchAction_Click(object sender, EventArgs e) {
            var frmEsyTouchAction = new FrmEsyTouchAction();
            Commun.DisplayFormAs(frmEsyTouchAction, this);
            frmEsyTouchAction.ShowDialog();
            frmEsyTouchAction.Dispose();

            if (frmEsyTouchAction.DialogResult == DialogResult.Cancel)
                return;

            esyTouchActionList.Add(frmEsyTouchAction.esyTouchAction);
            IsActionListModified = true;
            int ind = lstBoxEsyTouchListAction.SelectedIndex;
            lstBoxEsyTouchListAction_updateFromEsyTouchActionList();
            lstBoxEsyTouchListAction.SelectedIndex = ind;
        }

        /// <summary>
        /// Rebuilds every item from the list between BeginUpdate and EndUpdate, so the box repaints
        /// once. Clearing the items also resets the selection, which is why callers save the index
        /// first.
        /// </summary>
        private void lstBoxEsyTouchListAction_updateFromEsyTouchActionList() {
            lstBoxEsyTouchListAction.BeginUpdate();
            lstBoxEsyTouchListAction.Items.Clear();
            foreach (EsyTouchAction lst in esyTouchActionList) {
                lstBoxEsyTouchListAction.Items.Add(lst);
            }
            lstBoxEsyTouchListAction.EndUpdate();
        }

        /// <summary>
        /// Swaps the selected action with the one above it. For example, with index 2 selected,
        /// items 1 and 2 trade places and the selection moves to 1. Index 0 or no selection does
        /// nothing.
        /// </summary>
        private void btnMoveUpEsyTouchAction_Click(object sender, EventArgs e) {
            if (lstBoxEsyTouchListAction.SelectedIndex < 1)
                return;
            lstBoxEsyTouchListAction.BeginUpdate();
            var esyTouchAction = lstBoxEsyTouchListAction.SelectedItem as EsyTouchAction;
            var esyTouchActionMoved =
                esyTouchActionList[lstBoxEsyTouchListAction.SelectedIndex - 1];
            esyTouchActionList[lstBoxEsyTouchListAction.SelectedIndex - 1] = esyTouchAction;
            esyTouchActionList[lstBoxEsyTouchListAction.SelectedIndex] = esyTouchActionMoved;
            IsActionListModified = true;
            // The index must be saved before the rebuild, because the rebuild resets SelectedIndex
            // to -1.
            var ind = lstBoxEsyTouchListAction.SelectedIndex;
            lstBoxEsyTouchListAction.SelectedIndex = -1;
            lstBoxEsyTouchListAction_updateFromEsyTouchActionList();
            lstBoxEsyTouchListAction.SelectedIndex = ind - 1;
            lstBoxEsyTouchListAction.EndUpdate();
        }

        /// <summary>
        /// Mirror of move up. It does nothing when there is no selection or the last item is
        /// selected. For example, with 3 items and index 2 selected, 2 + 1 &gt;= 3, so it returns.
        /// </summary>
        private void btnMoveDownEsyTouchAction_Click(object sender, EventArgs e) {
            if (lstBoxEsyTouchListAction.SelectedIndex < 0 ||
                lstBoxEsyTouchListAction.SelectedIndex + 1 >=
                lstBoxEsyTouchListAction.Items.Count)
                return;
            lstBoxEsyTouchListAction.BeginUpdate();
            var esyTouchAction = lstBoxEsyTouchListAction.SelectedItem as EsyTouchAction;
            var esyTouchActionMoved =
                esyTouchActionList[lstBoxEsyTouchListAction.SelectedIndex + 1];
            esyTouchActionList[lstBoxEsyTouchListAction.SelectedIndex + 1] = esyTouchAction;
            esyTouchActionList[lstBoxEsyTouchListAction.SelectedIndex] = esyTouchActionMoved;
            IsActionListModified = true;
            var ind = lstBoxEsyTouchListAction.SelectedIndex;
            lstBoxEsyTouchListAction.SelectedIndex = -1;
            lstBoxEsyTouchListAction_updateFromEsyTouchActionList();
            lstBoxEsyTouchListAction.SelectedIndex = ind + 1;
            lstBoxEsyTouchListAction.EndUpdate();
        }

        /// <summary>
        /// Also reached by double-click, the Space key, and the Shown path for a single keyboard
        /// action.
        /// </summary>
        private void btnModifyEsyTouchAction_Click(object sender, EventArgs e) {
            if (lstBoxEsyTouchListAction.SelectedIndex < 0)
                return;
            EsyTouchAction esyTouchAction = null;
            esyTouchAction =
                lstBoxEsyTouchListAction.SelectedItem as EsyTouchAction;
            if (esyTouchAction == null) return;
            // The dialog edits a copy, so Cancel leaves the listed action as it was.
            var frmEsyTouchAction = new FrmEsyTouchAction(EsyTouchAction.makeNewFromModel(esyTouchAction));
            Commun.DisplayFormAs(frmEsyTouchAction, this);
            frmEsyTouchAction.ShowDialog();
            frmEsyTouchAction.Dispose();
            if (frmEsyTouchAction.DialogResult == DialogResult.Cancel)
                return;
            // The list box is not rebuilt until later, so SelectedIndex still names the original
            // position. The edited action replaces the old one at that same index.
            esyTouchActionList.RemoveAt(lstBoxEsyTouchListAction.SelectedIndex);
            esyTouchActionList.Insert(lstBoxEsyTouchListAction.SelectedIndex,
                frmEsyTouchAction.esyTouchAction);
            IsActionListModified = true;
            int ind = lstBoxEsyTouchListAction.SelectedIndex;
            lstBoxEsyTouchListAction_updateFromEsyTouchActionList();
            lstBoxEsyTouchListAction.SelectedIndex = ind;
        }

        /// <summary>
        /// Asks for confirmation using the action's text in the message. After the removal, the
        /// selection stays at the same index, limited to the new last item. For example, deleting
        /// index 2 of 3 selects index 1, and deleting the only item leaves nothing selected.
        /// </summary>
        private void btnDeleteEsyTouchAction_Click(object sender, EventArgs e) {
            if (lstBoxEsyTouchListAction.SelectedIndex < 0)
                return;
            EsyTouchAction esyTouchAction = null;
            esyTouchAction =
                lstBoxEsyTouchListAction.SelectedItem as EsyTouchAction;
            if (esyTouchAction == null) return;
            var messageDeleteAction = TranslateString("deleteAction");
            if (DialogResult.No ==
                MessageBox.Show(string.Format(messageDeleteAction, esyTouchAction), System.Windows.Forms.Application.ProductName,
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Exclamation))
                return;
            esyTouchActionList.RemoveAt(lstBoxEsyTouchListAction.SelectedIndex);
            IsActionListModified = true;
            var ind = lstBoxEsyTouchListAction.SelectedIndex;
            lstBoxEsyTouchListAction_updateFromEsyTouchActionList();
            if (lstBoxEsyTouchListAction.Items.Count <= 0)
                ind = -1;
            if (ind > lstBoxEsyTouchListAction.Items.Count - 1)
                ind = lstBoxEsyTouchListAction.Items.Count - 1;
            lstBoxEsyTouchListAction.SelectedIndex = ind;
        }

        /// <summary>
        /// Edits a copy of the selected action and, unless cancelled, inserts it just after the
        /// original. The selection stays on the original item, not on the new copy.
        /// </summary>
        private void btnCopyEsyTouchAction_Click(object sender, EventArgs e) {
            if (lstBoxEsyTouchListAction.SelectedIndex < 0)
                return;
            EsyTouchAction esyTouchAction = null;
            esyTouchAction =
                lstBoxEsyTouchListAction.SelectedItem as EsyTouchAction;
            if (esyTouchAction == null) return;
            var frmEsyTouchAction =
                new FrmEsyTouchAction(EsyTouchAction.makeNewFromModel(esyTouchAction));
            Commun.DisplayFormAs(frmEsyTouchAction, this);
            frmEsyTouchAction.ShowDialog();
            frmEsyTouchAction.Dispose();
            if (frmEsyTouchAction.DialogResult == DialogResult.Cancel)
                return;
            // Selected + 1 is at most Items.Count, so the copy can go at the end. For example,
            // with 3 items and index 2 selected, the copy goes in at index 3.
            int ind = lstBoxEsyTouchListAction.SelectedIndex + 1;
            if (ind > lstBoxEsyTouchListAction.Items.Count)
                ind = lstBoxEsyTouchListAction.Items.Count;
            esyTouchActionList.Insert(ind, frmEsyTouchAction.esyTouchAction);
            IsActionListModified = true;
            int ind1 = lstBoxEsyTouchListAction.SelectedIndex;
            lstBoxEsyTouchListAction_updateFromEsyTouchActionList();
            lstBoxEsyTouchListAction.SelectedIndex = ind1;
        }

        private void FillComponent() {
        }

        /// <summary>
        /// Ensures the list exists, then copies its name and key into the text boxes. It also
        /// passes the list's display and value member names to the list box before filling it.
        /// </summary>
        private void showEsyTouchActionListOnForm() {
            if (esyTouchActionList == null) {
                esyTouchActionList = new EsyTouchActionList();
            }
            txtBoxAxtionDescription.Text = esyTouchActionList.Name;
            txtBoxAxtionEsyTouchKey.Text = esyTouchActionList.esyTouchKey;
            lstBoxEsyTouchListAction.DisplayMember = esyTouchActionList.DisplayMember;
            lstBoxEsyTouchListAction.ValueMember = esyTouchActionList.ValueMember;
            lstBoxEsyTouchListAction_updateFromEsyTouchActionList();
        }

        /// <summary>
        /// </summary>
        /// <returns>false if is aborded</returns>
        private bool upDateEsyTouchActionListFromForm() {
            // An empty list needs explicit confirmation. Answering No returns false, and OK then
            // leaves the dialog open.
            if (esyTouchActionList.Count <= 0) {
                var message =TranslateString("noActionRegister");
                DialogResult userInput = MessageBox.Show(message,
                   System.Windows.Forms.Application.ProductName,
                   MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
                if (userInput == DialogResult.No)
                    return false;
            }
            // Only the name is written back here, because actions and key were already changed on
            // the list itself.
            esyTouchActionList.Name = txtBoxAxtionDescription.Text;
            return true;
        }

        /// <summary>
        /// Any text change clears the modified flag, including the programmatic assignment in
        /// checkAndSetActionDescription, so a generated or typed description is treated as current
        /// until the list changes again.
        /// </summary>
        private void txtBoxAxtionDescription_TextChanged(object sender, EventArgs e) {
            IsActionListModified = false;
        }

        /// <summary>
        /// Handles keyboard shortcuts on the list: Delete deletes, numeric-keypad Add and Subtract
        /// move the selection up and down, and Space edits. Each case resets lastKeyPressed, so a
        /// stale character cannot trigger a second action.
        /// </summary>
        private void lstBoxEsyTouchListAction_KeyUp(object sender, KeyEventArgs e) {
            switch (e.KeyCode) {
                case System.Windows.Forms.Keys.Delete:
                    btnDeleteEsyTouchAction_Click(sender, e);
                    lastKeyPressed = '\0';
                    break;

                case System.Windows.Forms.Keys.Add:
                    btnMoveUpEsyTouchAction_Click(sender, e);
                    lastKeyPressed = '\0';
                    break;

                case System.Windows.Forms.Keys.Subtract:
                    btnMoveDownEsyTouchAction_Click(sender, e);
                    lastKeyPressed = '\0';
                    break;

                case System.Windows.Forms.Keys.Space:
                    btnModifyEsyTouchAction_Click(sender, e);
                    lastKeyPressed = '\0';
                    break;

                default:
                    // Other keys fall back to the character saved by KeyPress. This covers '+' and
                    // '-' typed on keys whose key code is not the keypad Add or Subtract.
                    if (lastKeyPressed == '-') {
                        btnMoveDownEsyTouchAction_Click(sender, e);
                        lastKeyPressed = '\0';
                    } else if (lastKeyPressed == '+') {
                        btnMoveUpEsyTouchAction_Click(sender, e);
                        lastKeyPressed = '\0';
                    }
                    break;
            }
        }

        /// <summary>
        /// Double-click opens the same edit dialog as the Modify button.
        /// </summary>
        private void lstBoxEsyTouchListAction_MouseDoubleClick(object sender, MouseEventArgs e) {
            btnModifyEsyTouchAction_Click(sender, e);
        }

        private void lstBoxEsyTouchListAction_KeyPress(object sender, KeyPressEventArgs e) {
          
            lastKeyPressed = e.KeyChar;
        }

        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        protected override void Dispose(bool disposing) {
            // Releases the designer's components container before the base form's own cleanup.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur Windows Form
        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmEsyTouchActionList));
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnMoveDownEsyTouchAction = new System.Windows.Forms.Button();
            this.btnMoveUpEsyTouchAction = new System.Windows.Forms.Button();
            this.btnCopyEsyTouchAction = new System.Windows.Forms.Button();
            this.btnDeleteEsyTouchAction = new System.Windows.Forms.Button();
            this.btnModifyEsyTouchAction = new System.Windows.Forms.Button();
            this.btnAddNewEsyTouchAction = new System.Windows.Forms.Button();
            this.lstBoxEsyTouchListAction = new System.Windows.Forms.ListBox();
            this.lblEsyTouchListAction = new System.Windows.Forms.Label();
            this.lblInfoEsyTouchKeySequence = new System.Windows.Forms.Label();
            this.btnDetailEsyTouchKeySequence = new System.Windows.Forms.Button();
            this.txtBoxAxtionEsyTouchKey = new System.Windows.Forms.TextBox();
            this.lblEsyTouchKeySequence = new System.Windows.Forms.Label();
            this.lblActionDescription = new System.Windows.Forms.Label();
            this.txtBoxAxtionDescription = new System.Windows.Forms.TextBox();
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
            // btnMoveDownEsyTouchAction
            // 
            resources.ApplyResources(this.btnMoveDownEsyTouchAction, "btnMoveDownEsyTouchAction");
            this.btnMoveDownEsyTouchAction.Name = "btnMoveDownEsyTouchAction";
            this.btnMoveDownEsyTouchAction.UseVisualStyleBackColor = true;
            this.btnMoveDownEsyTouchAction.Click += new System.EventHandler(this.btnMoveDownEsyTouchAction_Click);
            // 
            // btnMoveUpEsyTouchAction
            // 
            resources.ApplyResources(this.btnMoveUpEsyTouchAction, "btnMoveUpEsyTouchAction");
            this.btnMoveUpEsyTouchAction.Name = "btnMoveUpEsyTouchAction";
            this.btnMoveUpEsyTouchAction.UseVisualStyleBackColor = true;
            this.btnMoveUpEsyTouchAction.Click += new System.EventHandler(this.btnMoveUpEsyTouchAction_Click);
            // 
            // btnCopyEsyTouchAction
            // 
            resources.ApplyResources(this.btnCopyEsyTouchAction, "btnCopyEsyTouchAction");
            this.btnCopyEsyTouchAction.Name = "btnCopyEsyTouchAction";
            this.btnCopyEsyTouchAction.UseVisualStyleBackColor = true;
            this.btnCopyEsyTouchAction.Click += new System.EventHandler(this.btnCopyEsyTouchAction_Click);
            // 
            // btnDeleteEsyTouchAction
            // 
            resources.ApplyResources(this.btnDeleteEsyTouchAction, "btnDeleteEsyTouchAction");
            this.btnDeleteEsyTouchAction.Name = "btnDeleteEsyTouchAction";
            this.btnDeleteEsyTouchAction.UseVisualStyleBackColor = true;
            this.btnDeleteEsyTouchAction.Click += new System.EventHandler(this.btnDeleteEsyTouchAction_Click);
            // 
            // btnModifyEsyTouchAction
            // 
            resources.ApplyResources(this.btnModifyEsyTouchAction, "btnModifyEsyTouchAction");
            this.btnModifyEsyTouchAction.Name = "btnModifyEsyTouchAction";
            this.btnModifyEsyTouchAction.UseVisualStyleBackColor = true;
            this.btnModifyEsyTouchAction.Click += new System.EventHandler(this.btnModifyEsyTouchAction_Click);
            // 
            // btnAddNewEsyTouchAction
            // 
            resources.ApplyResources(this.btnAddNewEsyTouchAction, "btnAddNewEsyTouchAction");
            this.btnAddNewEsyTouchAction.Name = "btnAddNewEsyTouchAction";
            this.btnAddNewEsyTouchAction.UseVisualStyleBackColor = true;
            this.btnAddNewEsyTouchAction.Click += new System.EventHandler(this.btnAddNewEsyTouchAction_Click);
            // 
            // lstBoxEsyTouchListAction
            // 
            resources.ApplyResources(this.lstBoxEsyTouchListAction, "lstBoxEsyTouchListAction");
            this.lstBoxEsyTouchListAction.FormattingEnabled = true;
            this.lstBoxEsyTouchListAction.Name = "lstBoxEsyTouchListAction";
            this.lstBoxEsyTouchListAction.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.lstBoxEsyTouchListAction_KeyPress);
            this.lstBoxEsyTouchListAction.KeyUp += new System.Windows.Forms.KeyEventHandler(this.lstBoxEsyTouchListAction_KeyUp);
            this.lstBoxEsyTouchListAction.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lstBoxEsyTouchListAction_MouseDoubleClick);
            // 
            // lblEsyTouchListAction
            // 
            resources.ApplyResources(this.lblEsyTouchListAction, "lblEsyTouchListAction");
            this.lblEsyTouchListAction.Name = "lblEsyTouchListAction";
            // 
            // lblInfoEsyTouchKeySequence
            // 
            resources.ApplyResources(this.lblInfoEsyTouchKeySequence, "lblInfoEsyTouchKeySequence");
            this.lblInfoEsyTouchKeySequence.Name = "lblInfoEsyTouchKeySequence";
            // 
            // btnDetailEsyTouchKeySequence
            // 
            resources.ApplyResources(this.btnDetailEsyTouchKeySequence, "btnDetailEsyTouchKeySequence");
            this.btnDetailEsyTouchKeySequence.Name = "btnDetailEsyTouchKeySequence";
            this.btnDetailEsyTouchKeySequence.UseVisualStyleBackColor = true;
            this.btnDetailEsyTouchKeySequence.Click += new System.EventHandler(this.btnDetailEsyTouchKeySequence_Click);
            // 
            // txtBoxAxtionEsyTouchKey
            // 
            resources.ApplyResources(this.txtBoxAxtionEsyTouchKey, "txtBoxAxtionEsyTouchKey");
            this.txtBoxAxtionEsyTouchKey.Name = "txtBoxAxtionEsyTouchKey";
            this.txtBoxAxtionEsyTouchKey.ReadOnly = true;
            this.txtBoxAxtionEsyTouchKey.Enter += new System.EventHandler(this.txtBoxAxtionEsyTouchKey_Enter);
            this.txtBoxAxtionEsyTouchKey.Leave += new System.EventHandler(this.txtBoxAxtionEsyTouchKey_Leave);
            // 
            // lblEsyTouchKeySequence
            // 
            resources.ApplyResources(this.lblEsyTouchKeySequence, "lblEsyTouchKeySequence");
            this.lblEsyTouchKeySequence.Name = "lblEsyTouchKeySequence";
            // 
            // lblActionDescription
            // 
            resources.ApplyResources(this.lblActionDescription, "lblActionDescription");
            this.lblActionDescription.Name = "lblActionDescription";
            // 
            // txtBoxAxtionDescription
            // 
            resources.ApplyResources(this.txtBoxAxtionDescription, "txtBoxAxtionDescription");
            this.txtBoxAxtionDescription.Name = "txtBoxAxtionDescription";
            this.txtBoxAxtionDescription.TextChanged += new System.EventHandler(this.txtBoxAxtionDescription_TextChanged);
            this.txtBoxAxtionDescription.Enter += new System.EventHandler(this.txtBoxAxtionDescription_Enter);
            // 
            // FrmEsyTouchActionList
            // 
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
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.Name = "FrmEsyTouchActionList";
            this.Load += new System.EventHandler(this.FrmEsyTouchActionList_Load);
            this.Shown += new System.EventHandler(this.FrmEsyTouchActionList_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
