/*
 * A modal dialog that asks for a new name and enables OK only while the trimmed text is not blank,
 * contains none of the refused file name characters, differs case-insensitively from every entry
 * in the existing list and is not Resources.none. KeyPress stops invalid characters from being
 * typed, and TextChanged catches any that arrive another way, such as by pasting. The buttons
 * carry the DialogResult values and are the form's Accept and Cancel buttons, so the caller shows
 * the dialog and reads NewName when the result is OK.
 */
using System;
using System.Windows.Forms;
using FCproExplorerExtension.Properties;

namespace FCproExplorerExtension
{
    public partial class Name : Form
    {
        /// <summary>
        /// Read on every text change once the text passes the blank and character checks, so it
        /// must not be null at that point or the foreach throws.
        /// </summary>
        string[] existing;
        /// <summary>
        /// Characters that are invalid in file names; typed ones are refused, pasted ones disable OK.
        /// </summary>
        const string invalidFileNameChars = "\\/:*?\"<>|";

        /// <summary>
        /// Instantiates a new NameBox object.
        /// </summary>
        /// <param name="existing">An array of existing items, so duplicates are not added.</param>
        /// <param name="windowTitle">The title of the dialog.</param>
        /// <param name="labelName">The label next to the text box</param>
        public Name(string[] existing, string windowTitle, string labelName)
        {
            // Must run first, because lblName, textBoxName and the buttons are created there.
            InitializeComponent();
            this.existing = existing;
            this.Text = windowTitle;
            lblName.Text = labelName;
        }

        /// <summary>
        /// If the name textbox value is changed, we check for validity of the new name.
        /// </summary>
        private void textBoxName_TextChanged(object sender, EventArgs e)
        {
            // Validation uses the trimmed text, so "  a " is tested as "a", while NewName still
            // returns the untrimmed text.
            string newText = this.textBoxName.Text.Trim();
            // Pasted text is not checked by KeyPress, so invalid file name characters are checked here.
            if (newText.Length == 0 || newText.IndexOfAny(invalidFileNameChars.ToCharArray()) >= 0)
            {
                this.buttonOk.Enabled = false;
            }
            else
            {
                // Check the entered name to see that it doesn't already exist.
                foreach (string name in this.existing)
                {
                    // Comparison is case-insensitive through ToLower, so "Report" collides with an
                    // existing "report".
                    if (name.ToLower() == newText.ToLower() || newText == Resources.none)
                    {
                        this.buttonOk.Enabled = false;
                        return;
                    }
                }

                // Reached only when no existing name matched; it also rejects Resources.none when
                // the existing list is empty and the loop never runs.
                this.buttonOk.Enabled = newText != Resources.none;
            }
        }

        /// <summary>
        /// If an invalid character is typed, we dont allow it.
        /// </summary>
        private void textBoxName_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Check for invalid filename characters.
            if (invalidFileNameChars.IndexOf(e.KeyChar) >= 0) e.Handled = true;
        }

        /// <summary>
        /// Gets or sets the name in the text box of the dialog.
        /// </summary>
        public string NewName 
        {
            // Setting this changes the text box, which raises TextChanged when the value differs,
            // so a preset name is validated right away.
            get { return this.textBoxName.Text; }
            set { this.textBoxName.Text = value; }
        }
    
    }
}
