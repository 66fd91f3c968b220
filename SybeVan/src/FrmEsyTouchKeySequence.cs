/*
 * A dialog that records a key press through a keyboard hook and lets the user mark it as a long
 * press. The hook is installed while the sequence text box has focus and removed when the box
 * loses focus or the form closes. Each captured press replaces the working value currentSequence
 * and is shown in the read-only box. Only OK copies currentSequence into sequence, which callers
 * read back through newSequence once the dialog has closed.
 */
using System;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;

namespace SybeVan
{
    public partial class FrmEsyTouchKeySequence : BaseForm
    {
        /// <summary>
        /// Working value changed by the hook and the long-press box; sequence holds what
        /// newSequence reports.
        /// </summary>
        private EsyTouchWin.EsyTouchKeyPress currentSequence;
        public EsyTouchWin.EsyTouchKeyPress newSequence { get { return this.sequence; } }
        private EsyTouchWin.EsyTouchKeyPress sequence; 


        private EsyTouchWin.Hook.WinEsyTouchHook m_winEsyTouchHook;
        private string txtBoxSequenceAccessibleDescription;
  

        public FrmEsyTouchKeySequence()
        {
            InitializeComponent();
            this.Translate();

            InitializeProperties();
            AccessibilityComponent();
            this.txtBoxSequenceAccessibleDescription = this.TranslateString("txtBoxSequenceAccessibleDescription");
            // The working value is a copy, so ticking long press and then Cancel leaves
            // newSequence as it was.
            this.sequence = new EsyTouchWin.EsyTouchKeyPress();
            this.currentSequence = new EsyTouchWin.EsyTouchKeyPress(this.sequence);

            this.txtBoxSequence.AccessibleName = this.lblSequence.Text;
        }

        /// <summary>
        /// The caller's object becomes sequence itself, while edits go to a copy, so Cancel hands
        /// back the very object passed in.
        /// </summary>
        public FrmEsyTouchKeySequence(EsyTouchWin.EsyTouchKeyPress esyTouchKeyPress)
        {
            InitializeComponent();
            this.Translate();

            InitializeProperties();
            AccessibilityComponent();
            this.txtBoxSequenceAccessibleDescription = this.TranslateString("txtBoxSequenceAccessibleDescription");
            this.sequence = esyTouchKeyPress;
            this.currentSequence = new EsyTouchWin.EsyTouchKeyPress(esyTouchKeyPress);
            
            this.txtBoxSequence.AccessibleName = this.lblSequence.Text;
        }

        private void FrmEsyTouchKeySequence_Load(object sender, EventArgs e)
        {
            BaseOnLoad();

            this.txtBoxSequence.AccessibleDescription = txtBoxSequenceAccessibleDescription;
            // Setting Checked raises CheckedChanged, which writes the same value back into
            // currentSequence.
            this.chkBoxLongPress.Checked = this.currentSequence.IsLongPress;
            this.txtBoxSequence.Text = (string)this.currentSequence;
            SetAccessibleNameToTextBox( this.txtBoxSequence, this.lblSequence);
            // Giving the box focus raises its Enter event, which installs the hook as soon as the
            // form is shown.
            this.txtBoxSequence.Focus();
        }

        private void InitializeProperties()
        {
            // This runs before the translated description is assigned in the constructor, so at
            // this point the field is still null; Load sets it again.
            this.txtBoxSequence.AccessibleDescription = txtBoxSequenceAccessibleDescription;
            this.txtBoxSequence.AccessibleName = this.txtBoxSequence.AccessibleDescription;

            this.m_winEsyTouchHook = new EsyTouchWin.Hook.WinEsyTouchHook();
            // One hook per form; install and unInstall are toggled by focus changes on the text
            // box.
            this.m_winEsyTouchHook.OnCompleteEsyTouchKeyChange += new EsyTouchWin.DelegateCompleteEsyTouchKeySequence(OnCompleteEsyTouchKeyChange);
        }

        private void OnCompleteEsyTouchKeyChange(Object sender, EsyTouchWin.CompleteEsyTouchKeySequenceEventArgs args)
        {
            // The hook event can arrive off the UI thread; Invoke reruns this handler on the UI
            // thread and waits for it to finish before returning.
            if (this.InvokeRequired)
            {
                EsyTouchWin.DelegateCompleteEsyTouchKeySequence d = new EsyTouchWin.DelegateCompleteEsyTouchKeySequence(OnCompleteEsyTouchKeyChange);
                this.Invoke(d, new object[] { sender, args });
            }
            else
            {
                // The event's key-press object itself becomes the new working value.
                currentSequence = args.EsyTouchKeyPress;
                // A long press ticked before the key came stays, and a held key ticks the box.
                currentSequence.IsLongPress = currentSequence.IsLongPress || this.chkBoxLongPress.Checked;
                // Writing Checked here re-enters chkBoxLongPress_CheckedChanged, which stores the
                // value just computed, so the box and the sequence stay equal.
                this.chkBoxLongPress.Checked = currentSequence.IsLongPress;
                this.txtBoxSequence.Text = (string)args.EsyTouchKeyPress;
            }
        }

        private void lblRotorSensitivity_Click(object sender, EventArgs e)
        {

        }

        private void txtBoxSequence_Enter(object sender, EventArgs e)
        {
            this.m_winEsyTouchHook.install();
        }

        private void txtBoxSequence_Leave(object sender, EventArgs e)
        {
            // Removing the hook on Leave means key presses are only captured while the box has
            // focus.
            this.m_winEsyTouchHook.unInstall();
        }

        private void FrmEsyTouchKeySequence_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Closing also uninstalls, which covers a close while the box still has focus.
            this.m_winEsyTouchHook.unInstall();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // From here newSequence returns this object; closing any other way keeps the value
            // given to the constructor, or the fresh empty one.
            this.sequence = this.currentSequence;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void chkBoxLongPress_CheckedChanged(object sender, EventArgs e)
        {
            this.currentSequence.IsLongPress = this.chkBoxLongPress.Checked;
        }
    }
}
