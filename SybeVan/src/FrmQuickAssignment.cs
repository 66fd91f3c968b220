/*
 * A dialog that records one keyboard sequence through the shared LocalWinKeyboardHook and turns it
 * into a keyboard action for a key press. Each constructor subscribes to the hook's
 * sequence-complete event, and entering the text box arms the hook. Each finished sequence is
 * either shown in the text box with the hook re-armed, or, when it is Left and Right plus Down or
 * Up, treated as OK or Cancel. OK stores the sequence as the action's only event and its name,
 * then exposes the action through EsyTouchKeyBoardAction; Cancel leaves that property null.
 * Closing the form unsubscribes from and uninstalls the hook.
 */
using System;
using System.Windows.Forms;

using WinHook;
using EsyGlobalization;
using EsyTouchWin;

namespace SybeVan
{
    public class FrmQuickAssignment : BaseForm
    {
        /// <summary>
        /// Static, so every instance shares the text translated by the most recently constructed
        /// form.
        /// </summary>
        public static string ExitHookInformation = string.Empty;
        /// <summary>
        /// Read from ExitHookInformation, so it gives the text that the last constructor
        /// translated.
        /// </summary>
        public static string AccessibilityInformationExitHook { get { return ExitHookInformation; } }

        private EsyTouchKeyBoardAction m_currentEsyTouchKeyBoardAction = null;
        /// <summary>
        /// Holds the result; only btnOk_Click sets it, from the working action in
        /// m_currentEsyTouchKeyBoardAction.
        /// </summary>
        private EsyTouchKeyBoardAction m_esyTouchKeyBoardAction = null;

        public EsyTouchKeyBoardAction EsyTouchKeyBoardAction
        {
            get { return m_esyTouchKeyBoardAction; }
        }

        private KeysSequence m_keysSequence = null;

        protected LocalWinKeyboardHook winHook = null;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TextBox txtSequence;
        private System.Windows.Forms.Label lblSequence;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Label lblExitHookInformation;

        public FrmQuickAssignment()
        {
            this.InitializeComponent();
            this.Translate();

            // This overload keeps whatever key EsyTouchKeyBoardAction sets by default; the other
            // overload assigns the given key press.
            m_currentEsyTouchKeyBoardAction = new EsyTouchKeyBoardAction(string.Empty);
            m_keysSequence = new KeysSequence();

            winHook = LocalWinKeyboardHook.Instance;
            // The hook is a shared instance, so each form adds its own handler here and removes it
            // in OnFormClosing.
            winHook.HookKeyboardSequenceComplete +=
                new WinHook.LocalWinKeyboardHook.HookKeyboardSequenceCompleteEventHandler(OnHookKeyboardSequenceComplete);

            FrmQuickAssignment.ExitHookInformation = this.TranslateString("ExitHookInformation");
        }

        public FrmQuickAssignment(EsyTouchKeyPress esyTouchKeyPress)
        {
            this.InitializeComponent();
            this.Translate();

            m_currentEsyTouchKeyBoardAction = new EsyTouchKeyBoardAction(string.Empty);
            m_currentEsyTouchKeyBoardAction.esyTouchKey = esyTouchKeyPress;
            m_keysSequence = new KeysSequence();

            winHook = LocalWinKeyboardHook.Instance;
            winHook.HookKeyboardSequenceComplete +=
                new WinHook.LocalWinKeyboardHook.HookKeyboardSequenceCompleteEventHandler(OnHookKeyboardSequenceComplete);

            FrmQuickAssignment.ExitHookInformation = this.TranslateString("ExitHookInformation");
        }

        private void FrmQuickAssignment_Shown(object sender, EventArgs e)
        {
            // Runs when the form is first shown, after the constructor has set the key, so the
            // label ends with the key's text.
            lblSequence.Text += Environment.NewLine + (string)m_currentEsyTouchKeyBoardAction.esyTouchKey;

            lblExitHookInformation.Text = FrmQuickAssignment.ExitHookInformation;

            // Gives accessibility clients the product name, the label text with the key, and the
            // exit instructions.
            txtSequence.AccessibleDescription = Application.ProductName + ", "
                + lblSequence.Text + AccessibilityInformationExitHook;
            txtSequence.AccessibleName = txtSequence.AccessibleDescription;

            txtSequence.Text = string.Empty;
        }

        private void FrmQuickAssignment_FormClosed(object sender, FormClosedEventArgs e)
        {
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Removing with a new delegate works because delegate removal matches by target and
            // method. The hook is then uninstalled whichever way the form closes.
            winHook.HookKeyboardSequenceComplete -=
                new WinHook.LocalWinKeyboardHook.HookKeyboardSequenceCompleteEventHandler(OnHookKeyboardSequenceComplete);
            winHook.Uninstall();

            base.OnFormClosing(e);
        }

        private void txtSequence_Enter(object sender, EventArgs e)
        {
            // Arms the hook to capture a sequence whenever the text box gains focus.
            winHook.SetHookKeyboardSequence();

            lblExitHookInformation.Text = FrmQuickAssignment.ExitHookInformation;
        }

        private void OnHookKeyboardSequenceComplete(
            object sender,
            HookKeyboardEventArgs e)
        {
            // The event may arrive off the UI thread. Invoke re-runs this handler on the UI thread
            // and blocks until it finishes, so the code below always touches controls from that
            // thread.
            if (InvokeRequired)
            {
                LocalWinKeyboardHook.HookKeyboardSequenceCompleteEventHandler
                  d = new LocalWinKeyboardHook.HookKeyboardSequenceCompleteEventHandler(OnHookKeyboardSequenceComplete);
                this.Invoke(d, new object[] { sender, e });
                return;
            }

            bool isLeavingSequence = false;

            // An empty sequence records nothing: the hook is reset and armed again.
            if (e.keyboardSequence.Count == 0)
            {
                winHook.Uninstall();
                winHook.SetHookKeyboardSequence();
                return;
            }

            // The exit chord is exactly three keys: Left and Right plus Down or Up. {Left, Right,
            // Down} acts as OK and {Left, Right, Up} as Cancel, while {Left, Right, Space} is
            // recorded as an ordinary sequence.
            if (e.keyboardSequence.Count == 3)
            {
                if (e.keyboardSequence.Contains(System.Windows.Forms.Keys.Left) &&
                    e.keyboardSequence.Contains(System.Windows.Forms.Keys.Right) &&
                    ((e.keyboardSequence.Contains(System.Windows.Forms.Keys.Down)) ||
                     (e.keyboardSequence.Contains(System.Windows.Forms.Keys.Up))))
                {
                    isLeavingSequence = true;
                }
            }

            if (isLeavingSequence)
            {
                if (e.keyboardSequence.Contains(System.Windows.Forms.Keys.Down))
                {
                    this.btnOk_Click(sender, new System.EventArgs());
                }
                else if (e.keyboardSequence.Contains(System.Windows.Forms.Keys.Up))
                {
                    this.btnCancel_Click(sender, new System.EventArgs());
                }
            }
            else
            {
                // Any other sequence replaces the previous one and is shown through its string
                // conversion; the hook is then re-armed for the next sequence.
                m_keysSequence = null;
                m_keysSequence = new KeysSequence(e.keyboardSequence);
                txtSequence.Text = (string)m_keysSequence;
                winHook.SetHookKeyboardSequence();
            }
        }

        private void OnCompleteEsyTouchKeyChange(
            object sender,
            CompleteEsyTouchKeySequenceEventArgs args)
        {
            DelegateCompleteEsyTouchKeySequence d =
                new DelegateCompleteEsyTouchKeySequence(OnCompleteEsyTouchKeyChange);
            this.Invoke(d, new object[] { sender, args });

            return;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Clearing first leaves the last recorded sequence as the only event; if nothing was
            // recorded, this is the empty KeysSequence made in the constructor.
            m_currentEsyTouchKeyBoardAction.lstEvent.Clear();
            m_currentEsyTouchKeyBoardAction.lstEvent.Add(m_keysSequence);
            m_currentEsyTouchKeyBoardAction.Name = (string)m_keysSequence;

            m_esyTouchKeyBoardAction = m_currentEsyTouchKeyBoardAction;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Drops the working action; EsyTouchKeyBoardAction stays null because only OK sets it.
            m_currentEsyTouchKeyBoardAction = null;
            this.Close();
        }

        private void FrmQuickAssignment_Load(object sender, EventArgs e)
        {
            BaseOnLoad();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: texts and positions come from the form's resources. AcceptButton and
        /// CancelButton route Enter and Escape to the OK and Cancel handlers, and the Load, Shown
        /// and FormClosed handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmQuickAssignment));
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblExitHookInformation = new System.Windows.Forms.Label();
            this.lblSequence = new System.Windows.Forms.Label();
            this.txtSequence = new System.Windows.Forms.TextBox();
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
            // lblExitHookInformation
            // 
            resources.ApplyResources(this.lblExitHookInformation, "lblExitHookInformation");
            this.lblExitHookInformation.Name = "lblExitHookInformation";
            // 
            // lblSequence
            // 
            resources.ApplyResources(this.lblSequence, "lblSequence");
            this.lblSequence.Name = "lblSequence";
            // 
            // txtSequence
            // 
            resources.ApplyResources(this.txtSequence, "txtSequence");
            this.txtSequence.Name = "txtSequence";
            this.txtSequence.Enter += new System.EventHandler(this.txtSequence_Enter);
            // 
            // FrmQuickAssignment
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.lblExitHookInformation);
            this.Controls.Add(this.lblSequence);
            this.Controls.Add(this.txtSequence);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmQuickAssignment";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmQuickAssignment_FormClosed);
            this.Load += new System.EventHandler(this.FrmQuickAssignment_Load);
            this.Shown += new System.EventHandler(this.FrmQuickAssignment_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
