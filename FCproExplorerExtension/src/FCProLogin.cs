using System.Windows.Forms;

namespace FCproExplorerExtension
{
    /// <summary>
    /// Login fields of the settings window: server URL, user name, password and the server profile.
    /// </summary>
    public partial class FCProLogin : UserControl
    {
        public FCProLogin()
        {
            InitializeComponent();
        }

        #region Properties

        /// <summary>
        /// FCPro server Url.
        /// </summary>
        public string TxtUrl
        {
            get { return this.txtUrl.Text; }
            set { this.txtUrl.Text = value; }
        }

        /// <summary>
        /// Credential value used to login to FCPro Service.
        /// </summary>
        public string TxtUsername
        {
            get { return this.txtUsername.Text; }
            set { this.txtUsername.Text = value; }
        }

        /// <summary>
        /// Credential value used to login to FCPro Service, shown masked.
        /// </summary>
        public string TxtPassword
        {
            get { return this.txtPassword.Text; }
            set { this.txtPassword.Text = value; }
        }

        #endregion
    }
}
