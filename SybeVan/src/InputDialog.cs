/*
 * Asks for one line of text in a modal form built in code on each call. It returns the button that
 * closed the form and writes the typed text back through the ref parameter only when that button
 * was OK.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SybeVan
{
    /// <summary>
    /// A small dialog asking the user for one line of text.
    /// </summary>
    public static class InputDialog
    {
        /// <summary>
        /// Shows the prompt with value in an edit box; on OK value takes the text typed.
        /// </summary>
        public static DialogResult ShowInputDialog(string title, string prompt, ref string value)
        {
            // The using block disposes the form and its controls after ShowDialog returns, since
            // closing a modally shown form only hides it.
            using (Form form = new Form())
            {
                Label lblPrompt = new Label();
                TextBox txtValue = new TextBox();
                Button btnOk = new Button();
                Button btnCancel = new Button();

                form.Text = title;
                form.ClientSize = new Size(396, 137);
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = FormStartPosition.CenterScreen;
                form.MinimizeBox = false;
                form.MaximizeBox = false;
                lblPrompt.Text = prompt;
                lblPrompt.SetBounds(12, 9, 372, 60);
                txtValue.Text = value;
                txtValue.SetBounds(12, 72, 372, 20);
                btnOk.Text = "OK";
                // A button carrying a DialogResult closes the modal form with that result, so no
                // click handlers are needed.
                btnOk.DialogResult = DialogResult.OK;
                btnOk.SetBounds(228, 102, 75, 23);
                btnCancel.Text = "Cancel";
                btnCancel.DialogResult = DialogResult.Cancel;
                btnCancel.SetBounds(309, 102, 75, 23);
                form.Controls.AddRange(new Control[] { lblPrompt, txtValue, btnOk, btnCancel });
                // Enter presses OK and Escape presses Cancel.
                form.AcceptButton = btnOk;
                form.CancelButton = btnCancel;

                DialogResult result = form.ShowDialog();
                if (result == DialogResult.OK)
                    value = txtValue.Text;
                return result;
            }
        }
    }
}
