/*
 * Builds in code a fixed-size dialog that offers a list of URLs in an editable combo box. Whatever
 * text the box holds is returned through URL.
 */
using System;
using System.Windows.Forms;

namespace javaCamViewer
{
    /// <summary>
    /// Asks for a URL: one of those offered, or one typed in.
    /// </summary>
    public class URLForm : Form
    {
        private Label descriptionLabel = new Label();
        private ComboBox urlBox = new ComboBox();
        private Button okButton = new Button();
        private Button cancelButton = new Button();

        public URLForm()
        {
            descriptionLabel.SetBounds(10, 10, 400, 20);
            urlBox.SetBounds(10, 35, 400, 21);
            // The buttons sit right-aligned under the box. Cancel spans 335 to 410, matching the
            // box's right edge at 10 + 400, which leaves a 10-pixel margin in the 420-wide client
            // area.
            okButton.SetBounds(254, 70, 75, 23);
            okButton.Text = "OK";
            // With ShowDialog, either button closes the form and returns its DialogResult, so the
            // caller checks for OK before reading URL.
            okButton.DialogResult = DialogResult.OK;
            cancelButton.SetBounds(335, 70, 75, 23);
            cancelButton.Text = "Cancel";
            cancelButton.DialogResult = DialogResult.Cancel;
            Controls.AddRange(new Control[] { descriptionLabel, urlBox, okButton, cancelButton });
            // Enter clicks OK and Escape clicks Cancel.
            AcceptButton = okButton;
            CancelButton = cancelButton;
            ClientSize = new System.Drawing.Size(420, 103);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Open URL";
        }

        /// <summary>
        /// The prompt above the list.
        /// </summary>
        public string Description
        {
            get { return descriptionLabel.Text; }
            set { descriptionLabel.Text = value; }
        }

        /// <summary>
        /// The URLs offered; the first is selected.
        /// </summary>
        public string[] URLs
        {
            set
            {
                urlBox.Items.Clear();
                urlBox.Items.AddRange(value);
                // An empty array leaves nothing selected, so URL returns only what the user types.
                if (value.Length > 0)
                    urlBox.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// The URL picked or typed.
        /// </summary>
        public string URL
        {
            get { return urlBox.Text; }
        }
    }
}
