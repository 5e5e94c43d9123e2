/*
 * Shows a standard message box whose owner is a temporary one-pixel form set to TopMost, so the
 * dialog belongs to a topmost window. The two shorter overloads forward to the full one with an
 * empty title or an OK button.
 */
using System.Windows.Forms;
using System.Drawing;

namespace QuadeRio
{
    public static class TopMostMessageBox
    {
        public static DialogResult Show(string message)
        {
            return Show(message, string.Empty, MessageBoxButtons.OK);
        }

        public static DialogResult Show(string message, string title)
        {
            return Show(message, title, MessageBoxButtons.OK);
        }

        public static DialogResult Show(string message, string title, MessageBoxButtons buttons)
        {
            // Each call shows its own owner form before the dialog and disposes it once the dialog
            // returns, so no window is left behind between calls.
            Form topmostForm = new Form();
            // Create a owner for Message Box.
            topmostForm.Size = new Size(1, 1);
            topmostForm.StartPosition = FormStartPosition.Manual;

            Rectangle rect = SystemInformation.VirtualScreen;
            topmostForm.Location = new Point(rect.Bottom + 10, rect.Right + 10);
            topmostForm.Show();

            topmostForm.Focus();
            topmostForm.BringToFront();
            topmostForm.TopMost = true;
            DialogResult result = MessageBox.Show(topmostForm, message, title, buttons);
                    
            topmostForm.Dispose();

            return result;
        }
    }
}
