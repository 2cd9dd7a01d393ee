/*
 * Builds a fixed-size modal dialog with a prompt label, a text box and OK and Cancel buttons, then
 * returns the dialog result and the typed text.
 */
using System.Drawing;
using System.Windows.Forms;

namespace LorbeLia.HelpWrappers
{
    /// <summary>
    /// A small modal prompt for one line of text.
    /// </summary>
    public static class InputBox
    {
        /// <summary>
        /// Shows the prompt; value is the text entered, "" when the dialog is cancelled.
        /// </summary>
        public static DialogResult ShowDialog(string prompt, string title, out string value)
        {
            // The using block disposes the form when it ends, because ShowDialog does not dispose
            // it on close; the text box is read before that.
            using (Form form = new Form { Text = title, FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterParent, ClientSize = new Size(320, 100), MinimizeBox = false, MaximizeBox = false })
            {
                TextBox textBox = new TextBox { Location = new Point(12, 32), Width = 296 };
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(152, 64) };
                Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(233, 64) };
                form.Controls.AddRange(new Control[] { new Label { Text = prompt, Location = new Point(12, 9), AutoSize = true }, textBox, ok, cancel });
                // Enter presses OK and Escape presses Cancel. The DialogResult set on each button
                // closes the form and becomes the return value.
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                DialogResult result = form.ShowDialog();
                // Any result other than OK, such as closing with the title bar, gives an empty
                // string.
                value = result == DialogResult.OK ? textBox.Text : "";
                return result;
            }
        }
    }
}
