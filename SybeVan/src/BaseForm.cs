/*
 * Base window that the other forms derive from. The constructor fixes the border, turns on
 * auto-sizing and sets the window icon. Static helpers fill in accessible names, look up
 * translated form and message text, and make buttons grow to fit their text. Translate passes the
 * form to the globalization library first and then walks every nested control, so resizing applies
 * to the translated captions. BaseOnLoad adds the product name in front of the window title.
 */
using System;
using System.Windows.Forms;
using System.Resources;
using System.Drawing;

namespace SybeVan
{
    public class BaseForm : Form
    {
        #region methods declaration
        /// <summary>
        /// Cached once for the whole process and shared by every form; setIcon fills it on first
        /// use.
        /// </summary>
        private static Icon EsytouchIcone;
        #endregion

        #region constructor
        public BaseForm()
            : base()
        {
            // Fills only the shared static icon; the form's own Icon is set on the next line from
            // a different resource.
            setIcon();

            this.Icon = SybeVan.Properties.Resources.IconSybevan;
            // A fixed single border stops the user from resizing the window, and AutoSize lets the
            // form grow to fit its controls.
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.AutoSize = true;
        }
        #endregion

        #region methods

        internal static void setIcon()
        {
            // The null check means the resource is read only on the first call; later calls do
            // nothing.
            if (EsytouchIcone == null)
            {
                EsytouchIcone = SybeVan.Properties.Resources.IconEsytouch;
            }
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();

            this.ClientSize = new System.Drawing.Size(284, 262);
            this.Name = "BaseForm";
            this.Load += new System.EventHandler(this.BaseForm_Load);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// add accessibility component
        /// </summary>
        /// <param name="frm"></param>
        public static void AccessibilityComponent(Control frm)
        {
            String name;
            // Depth-first: each child's subtree is named before the child itself, so every nested
            // control is reached.
            foreach (Control component in frm.Controls)
            {
                AccessibilityComponent(component);
                name = component.Text;
                // Removes every ampersand that marks a mnemonic key, so "&Save" is announced as
                // "Save".
                component.AccessibleName = name.Replace("&", string.Empty);
            }
        }

        /// <summary>
        /// add Accessible name for all component
        /// </summary>
        protected virtual void AccessibilityComponent()
        {
            // Virtual, so a derived form can replace the whole-form naming pass.
            AccessibilityComponent(this);
        }

        /// <summary>
        /// Set accessibilities name to TextBx
        /// </summary>
        /// <param name="textBox"></param>
        /// <param name="label"></param>
        public static void SetAccessibleNameToTextBox(TextBox textBox, System.Windows.Forms.Label label)
        {
            textBox.AccessibleName = label.Text;
        }

        /// <summary>
        /// set accessibilities name to a control
        /// </summary>
        /// <param name="ctrl"></param>
        /// <param name="lbl"></param>
        public static void SetAccessibleNameToControl(Control ctrl, Label lbl)
        {
            ctrl.AccessibleName = lbl.Text;
        }

        public static void SetAccessibleNameToControl(Control ctrl, String ToSet)
        {
            ctrl.AccessibleName = ToSet;
        }

        protected void BaseOnLoad()
        {
            // Each call adds another prefix ("App - App - Title" after two calls), so it should
            // run once per form.
            this.Text = System.Windows.Forms.Application.ProductName + " - " + this.Text;
        }

        private void BaseForm_Load(object sender, EventArgs e)
        {
            this.Text = System.Windows.Forms.Application.ProductName + " - " + this.Text;
        }

        protected void Translate()
        {
            // Resizing comes after translation, so buttons fit the translated captions.
            EsyGlobalization.WinFormGlobalizator.TranslateForm(System.Windows.Forms.Application.ProductName, System.Windows.Forms.Application.CurrentCulture, this);
            resizeButtonsFromControl(this);
        }

        protected string TranslateString(String MessageName)
        {
            // The lookup is keyed by product name, current culture, this form and the message
            // name.
            return EsyGlobalization.WinFormGlobalizator.GetMessageString(System.Windows.Forms.Application.ProductName, System.Windows.Forms.Application.CurrentCulture, this, MessageName);
        }


        public static void Translate(System.Windows.Forms.Form toTranslate)
        {
            EsyGlobalization.WinFormGlobalizator.TranslateForm(System.Windows.Forms.Application.ProductName, System.Windows.Forms.Application.CurrentCulture, toTranslate);
            resizeButtonsFromControl(toTranslate);
        }

        public static string TranslateString(Form frmContainer, string MessageName)
        {
            return EsyGlobalization.WinFormGlobalizator.GetMessageString(System.Windows.Forms.Application.ProductName, System.Windows.Forms.Application.CurrentCulture, frmContainer, MessageName);
        }

        public static string TranslateGlobalString(string MessageName)
        {
            // Global messages do not belong to any one form, so no form is passed.
            return EsyGlobalization.TextGlobalizator.GetGlobalMessageString(MessageName, System.Windows.Forms.Application.ProductName, System.Windows.Forms.Application.CurrentCulture);
        }

        /// <summary>
        /// change button text without change accessible name
        /// </summary>
        /// <param name="buttonToChangeText"></param>
        /// <param name="nameToWrite"></param>
        /// <param name="elementType"></param>
        public static void changeButtonText(ref Button buttonToChangeText, string nameToWrite, String elementType)
        {
            // Only AccessibleName changes and the visible Text stays as it is; Text "Edit",
            // elementType "profile", name "Work" gives "Edit profile : Work".
            buttonToChangeText.AccessibleName = buttonToChangeText.Text + " " + elementType + " : " + nameToWrite;
        }

        internal static void resizeButtonsFromControl(Control ctrlContainButton)
        {
            foreach (Control ctrl in ctrlContainButton.Controls)
            {
                try
                {
                    // The cast throws for anything that is not a Button, and the empty catch below
                    // skips it.
                    Button btn = (Button)ctrl;
                    resizeButton(btn);
                }
                catch (System.InvalidCastException)
                {
                }
                // Recursion reaches buttons nested inside group boxes and panels, whatever the
                // control's type.
                if (ctrl.Controls.Count > 0)
                {
                    resizeButtonsFromControl(ctrl);
                }
            }
        }
        internal static void resizeButton(Button btn)
        {
            btn.AutoSize = true;
            // GrowOnly lets the button grow past its designed size but never shrink below it, and
            // turning off AutoEllipsis keeps text from being cut off with "...".
            btn.AutoSizeMode = AutoSizeMode.GrowOnly;
            btn.AutoEllipsis = false;
        }

        #endregion

    }


}
