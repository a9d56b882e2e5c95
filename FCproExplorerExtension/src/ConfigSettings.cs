/*
 * Runs a tray-resident settings window for named settings profiles and named login profiles, which
 * are listed from *.xml files under the local application data folder. The UI language, the last
 * settings profile and the window position are kept in the current user's registry. The
 * constructor reads the registry, applies the culture, builds the controls and fills them from one
 * shared ProcessingSettings object, and GetConfigSettings and SetConfigSettings copy values
 * between that object and the controls. Switching a profile in either combo box first writes the
 * controls back under the previously selected name and only then loads the new one. That is why
 * the old*Selection fields and the first*Selection and reConnect flags are set around every
 * programmatic selection. Closing the window only hides it unless the tray exit item or a language
 * change asked for a real close.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.IO;
using Microsoft.Win32;
using System.Diagnostics;
using System.Reflection;
using FCproExplorerExtension.Properties;
using System.Text.RegularExpressions;
using System.Globalization;
using System.Threading;

#endregion

namespace FCproExplorerExtension
{
    public class ConfigSettings : Form
    {
        #region variable

        /// <summary>
        /// Child control that holds the URL, user name and password text and the engine profile
        /// combo; the URL, Username, Password and FCProProfile properties read and write through
        /// it.
        /// </summary>
        private FCProLogin fcProLogin;
        private CheckBox chkProcessingProgressbar;
        private NotifyIcon notifyIconFCProExtension;
        private Button btnTestConnect;
        private TabControl tabControl;
        private TabPage tabPageFCProLogin;
        private TabPage tabPageProcessingSettings;
        private Label lblTimes;
        private NumericUpDown updReconnectTimes;
        private Label lblReconnect;
        private Label lblTimeoutUnit;
        private NumericUpDown updTimeout;
        private Label lblTimeout;
        private Label lblDefaultPriority;
        private NumericUpDown updDefaultPriority;
        private ToolStrip tsrLoginProfiles;
        private ToolStripComboBox toolStripComboBoxLoginProfiles;
        private ToolStripButton toolStripButtonNewLoginProfile;
        private ToolStripButton toolStripButtonRenameLoginProfile;
        private ToolStripButton toolStripButtonDeleteLoginProfile;
        private ToolTip tipProfiles;
        private Label lblProcessingFolder;
        private TextBox txtProcessingFolder;
        private Button btnSearchProcessingFolder;
        private TabPage tabPageLog;
        private Button btnBrowseLogFolder;
        private CheckBox chkCreateLog;
        private Button btnClearLog;
        private TextBox txtDestinationLogFolder;
        private Label lblDestinationLogFolder;
        private Label lblDestinationLogFilename;
        private TextBox txtDestinationLogFilename;
        private Button btnOk;
        private Button btnCancel;
        private ContextMenuStrip ctm;
        private ToolStripMenuItem exitToolStripMenuItem;
        private TabPage tabPageAbout;
        private Button btnActivateLicense;
        private PictureBox pictureAbout;
        private LinkLabel linkLabel;
        private Label lblVersion;
        private Label lblAbout;
        private CheckBox chkUseSourceFolder;
        private Button btnShowLog;
        private Button btnOpenDestinationFolder;
        private ToolStrip toolStripProfileSettings;
        private ToolStripComboBox toolStripComboBoxSettingsProfile;
        private ToolStripButton tsBtnNewSettingsProfile;
        private ToolStripButton tsBtnRenameSettingsProfile;
        private ToolStripButton tsBtnDeleteSettingsProfile;
        private ToolStripButton tsBtnCopySettingsProfile;
        private ToolStripMenuItem openConfigUIToolStripMenuItem;
        private ToolStripMenuItem profilesToolStripMenuItem;
        private ToolStripMenuItem openDestinationFolderToolStripMenuItem;
        private ToolStripMenuItem openLogToolStripMenuItem;
        /// <summary>
        /// Per-user registry key holding the SettingsProfile and UILanguage values and the window
        /// position under valueNameRegistry; it is opened read-only in the constructor and created
        /// on demand wherever a value is written.
        /// </summary>
        private static string registryKey = @"Software\Fabrikam Software\FCproExplorerExtension";
        private static string valueNameRegistry = "FormAppPosition";
        private ToolStripDropDownButton toolStripDropDownButtonLanguage;
        private ToolStripMenuItem oSLanguageToolStripMenuItem;
        private ToolStripMenuItem germanToolStripMenuItem;
        private ToolStripMenuItem englishToolStripMenuItem;
        private ToolStripButton toolStripButtonCopyLoginProfile;
        /// <summary>
        /// The one object the controls are copied to and from. Only a new settings profile replaces
        /// it; switching, copying and renaming re-point it through ProfileName instead.
        /// </summary>
        private ProcessingSettings processingSettings = null;
        /// <summary>
        /// Maps engine profile name to description for the hover tooltip; LoadFCProProfiles fills
        /// it and keeps the first description when a name repeats.
        /// </summary>
        private Dictionary<string, string> fcProProfilesDescription = new Dictionary<string, string>();
        /// <summary>
        /// True while the constructor runs GetConfigSettings, so that selecting the stored login
        /// profile does not make the login combo handler save fields or connect.
        /// </summary>
        private bool firstLoginSelection = false;
        /// <summary>
        /// Name the login controls currently belong to; the login combo handler saves the fields
        /// under it before loading the next profile, and the profile buttons clear it before
        /// reselecting.
        /// </summary>
        private string oldLoginSelection = "";
        private static string myDocumentsPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
        private static string localAppPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
        private static string settingsProfilesFolder = Path.Combine(localAppPath, @"FCproExplorerExtension\Profiles");
        private static string loginProfilesFolder = Path.Combine(localAppPath, @"FCproExplorerExtension\LoginProfiles");
        private static string processedDefaultFolder = Path.Combine(myDocumentsPath, @"FCproExplorerExtension\Processed");
        private static string logDefaultFolder = Path.Combine(myDocumentsPath, @"FCproExplorerExtension\Log");
        /// <summary>
        /// Marks "follow the OS" by appending "default" to the installed UI culture, so "de-AT"
        /// becomes "de-ATdefault". The constructor strips the suffix before building a CultureInfo,
        /// but the stored value keeps it so the OS menu item can be recognized.
        /// </summary>
        private string defaultLanguage = System.Globalization.CultureInfo.InstalledUICulture.Name + "default";
        private string UILanguage = "";
        /// <summary>
        /// Gates the size and location handlers; it is cleared while a position is being restored
        /// so programmatic moves are not written back to the registry.
        /// </summary>
        private bool allowSavePosition = true;
        /// <summary>
        /// Set by the tray exit item and by ChangeLanguage; FormClosing lets the form really close
        /// only when it is true, otherwise it cancels and hides.
        /// </summary>
        private bool closeFromMenu = false;
        /// <summary>
        /// Name of the settings profile the controls currently show; the settings combo handler
        /// saves the controls under it before loading the new selection. Empty means there is
        /// nothing to save.
        /// </summary>
        private string oldProfileSelection = "";
        /// <summary>
        /// True while the constructor selects the stored profile, so the settings combo handler
        /// neither saves the still-empty controls nor reloads processingSettings.
        /// </summary>
        private bool firstProfileSelection = false;
        /// <summary>
        /// Cleared around programmatic login selections so the login combo handler skips loading
        /// and connecting for the newly selected profile.
        /// </summary>
        private bool reConnect = true;
        private System.ComponentModel.IContainer components = null;
        private CheckBox chkCloseStatus;
        private ToolStripLabel tsLblDescription;
        private ToolStripTextBox tsTxtDescription;

        /// <summary>
        /// Returns "" when nothing is selected. Assigning a listed name changes the selection and
        /// so runs the settings combo handler, which saves and loads profiles.
        /// </summary>
        public string SelectedSettingsProfile
        {
            get
            {
                return toolStripComboBoxSettingsProfile.SelectedItem != null ? toolStripComboBoxSettingsProfile.SelectedItem.ToString() : "";
            }
            set
            {
                // Mono clears the selection for a name that is not listed; .NET keeps it.
                if (toolStripComboBoxSettingsProfile.Items.Contains(value)) toolStripComboBoxSettingsProfile.SelectedItem = value;
            }
        }

        /// <summary>
        /// Unlike the settings setter this assigns without checking the list, and a changed
        /// selection runs the login combo handler, so callers wrap it with reConnect or
        /// firstLoginSelection when no reload or connection is wanted.
        /// </summary>
        public string SelectedLoginProfile
        {
            get
            {
                return toolStripComboBoxLoginProfiles.SelectedItem != null ? toolStripComboBoxLoginProfiles.SelectedItem.ToString() : "";
            }
            set
            {
                toolStripComboBoxLoginProfiles.SelectedItem = value;
            }
        }

        public string URL
        {
            get
            {
                return fcProLogin.TxtUrl;
            }
            set
            {
                fcProLogin.TxtUrl = value;
            }
        }

        public string Username
        {
            get
            {
                return fcProLogin.TxtUsername;
            }
            set
            {
                fcProLogin.TxtUsername = value;
            }
        }

        public string Password
        {
            get
            {
                return fcProLogin.TxtPassword;
            }
            set
            {
                fcProLogin.TxtPassword = value;
            }
        }

        /// <summary>
        /// Returns "" when the engine profile combo has no selection; callers test that to fall
        /// back to the first entry.
        /// </summary>
        public string FCProProfile
        {
            get
            {
                return fcProLogin.cmbFCProProfile.SelectedItem != null ? fcProLogin.cmbFCProProfile.SelectedItem.ToString() : "";
            }
            set
            {
                fcProLogin.cmbFCProProfile.SelectedItem = value;
            }
        }

        /// <summary>
        /// These spin box setters throw ArgumentOutOfRangeException outside the ranges set in
        /// InitializeComponent: priority 0 to 10, timeout 1 to 999, reconnect count 1 to 100. A
        /// stored timeout of 0, for example, throws inside GetConfigSettings, whose catch then
        /// skips every field after it.
        /// </summary>
        public int Priority
        {
            get
            {
                return (int)updDefaultPriority.Value;
            }
            set
            {
                updDefaultPriority.Value = value;
            }
        }

        public int Timeout
        {
            get
            {
                return (int)updTimeout.Value;
            }
            set
            {
                updTimeout.Value = value;
            }
        }

        public int ReconnectTimes
        {
            get
            {
                return (int)updReconnectTimes.Value;
            }
            set
            {
                updReconnectTimes.Value = value;
            }
        }

        public bool CreateLog
        {
            get
            {
                return chkCreateLog.Checked;
            }
            set
            {
                chkCreateLog.Checked = value;
            }
        }

        public string DestinationLogFolder
        {
            get
            {
                return txtDestinationLogFolder.Text;
            }
            set
            {
                txtDestinationLogFolder.Text = value;
            }
        }

        public string DestinationLogFilename
        {
            get
            {
                return txtDestinationLogFilename.Text;
            }
            set
            {
                txtDestinationLogFilename.Text = value;
            }
        }

        public bool UseSourceFolder
        {
            get
            {
                return chkUseSourceFolder.Checked;
            }
            set
            {
                chkUseSourceFolder.Checked = value;
            }
        }

        public string ProcessedFolder
        {
            get
            {
                return txtProcessingFolder.Text;
            }
            set
            {
                txtProcessingFolder.Text = value;
            }
        }

        public bool ProcessingProgressbar
        {
            get
            {
                return chkProcessingProgressbar.Checked;
            }
            set
            {
                chkProcessingProgressbar.Checked = value;
            }
        }

        public bool CloseStatus
        {
            get
            {
                return chkCloseStatus.Checked;
            }
            set
            {
                chkCloseStatus.Checked = value;
            }
        }

        public string DescriptionProfile
        {
            get
            {
                return tsTxtDescription.Text;
            }
            set
            {
                tsTxtDescription.Text = value;
            }
        }
        #endregion

        #region constructor
        public ConfigSettings()
        {
            // Stays empty when the registry key does not exist; "Default" is used only when the
            // key exists but lacks a SettingsProfile value.
            string selectedProfile = "";
            string UILanguageTmp = "";
            try
            {
                // Read failures, including a missing key, are swallowed so the window still opens
                // with built-in defaults.
                using (RegistryKey rk = Registry.CurrentUser.OpenSubKey(registryKey))
                {
                    if (rk != null)
                    {
                        selectedProfile = rk.GetValue("SettingsProfile", "Default").ToString();
                        UILanguage = rk.GetValue("UILanguage", defaultLanguage).ToString();
                        rk.Close();
                    }
                }
            }
            catch { }
            try
            {
                // Example: with an installed culture of en-GB and nothing stored, UILanguage
                // becomes "en-GBdefault", UILanguageTmp keeps that, and the regex strips the
                // trailing "default" to give "en-GB".
                UILanguage = (UILanguage.Length > 0 ? UILanguage : defaultLanguage);
                UILanguageTmp = UILanguage;
                if (UILanguage.Length > 0 && UILanguage.EndsWith("default"))
                {
                    UILanguage = Regex.Replace(UILanguage, @"default$", @"");
                }
                // Applied before InitializeComponent so the resource manager used there picks the
                // localized texts; an unknown culture name throws and leaves the thread culture as
                // it was.
                CultureInfo NewCulture = new CultureInfo(UILanguage);
                Thread.CurrentThread.CurrentCulture = NewCulture;
                Thread.CurrentThread.CurrentUICulture = NewCulture;
            }
            catch { }

            InitializeComponent();
            // Mono sizes a ToolStripTextBox to its text, so the description box would get no width
            // when empty and move into the overflow when long; both keep the 150 pixels of its layout.
            tsTxtDescription.TextBox.MinimumSize = tsTxtDescription.TextBox.MaximumSize = new System.Drawing.Size(150, 0);
            // The engine profile combo belongs to fcProLogin, so its hover handler is attached
            // here once the controls exist.
            fcProLogin.cmbFCProProfile.MouseHover += new EventHandler(cmbFCProProfile_MouseHover);
            Utils.AppTitle = "FCPro Explorer Extension";
            FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            string version = fvi.ProductVersion;
            lblVersion.Text += version;
            // Compared with the unstripped value: only an exact "<installed culture>default"
            // checks the OS item. A stored "en-GBdefault" on a machine now installed as de-DE
            // therefore checks none of the three items.
            if (UILanguageTmp == defaultLanguage)
            {
                oSLanguageToolStripMenuItem.Checked = true;
            }
            else if (UILanguageTmp == "en-US")
            {
                englishToolStripMenuItem.Checked = true;
            }
            else if (UILanguageTmp == "de-DE")
            {
                germanToolStripMenuItem.Checked = true;
            }
            // Built with the registry name before the combo is filled. With firstProfileSelection
            // set, the selection made by LoadProfiles only updates the menu checks and tray text
            // and records oldProfileSelection; it neither saves nor reloads.
            processingSettings = new ProcessingSettings(selectedProfile);
            firstProfileSelection = true;
            LoadProfiles(selectedProfile);
            SelectedSettingsProfile = selectedProfile;
            firstProfileSelection = false;
            // The login and engine profile lists must be filled before GetConfigSettings, which
            // selects entries in them by name.
            LoadLoginProfiles();
            LoadFCProProfiles();
            firstLoginSelection = true;
            GetConfigSettings();
            firstLoginSelection = false;
            // Runs last because it creates the folders named in the text boxes that
            // GetConfigSettings has just filled.
            CreateFolders();
        }

        #endregion

        #region methods
        /// <summary>
        /// Restores the stored position through WindowsPosition, and when that reports failure it
        /// centres a 750 by 385 area on the primary working area. A 1920 by 1040 area gives x = 585
        /// and y = 327; a 640 pixel wide area gives x = -55, which is clamped to 0. The caller's
        /// allowSavePosition value is put back at the end, so a call from ShowApp keeps it off.
        /// </summary>
        private void LoadPosWindows(bool normal)
        {
            bool oldAllow = allowSavePosition;
            allowSavePosition = false;
            if (!WindowsPosition.LoadPosition(registryKey, valueNameRegistry, this, normal))
            {
                int screenWidth = Screen.PrimaryScreen.WorkingArea.Width;
                int screenHeight = Screen.PrimaryScreen.WorkingArea.Height;
                int x = (screenWidth - 750) / 2;
                int y = (screenHeight - 385) / 2;
                if (x < 0) x = 0;
                if (y < 0) y = 0;
                Location = new System.Drawing.Point(x, y);
            }
            allowSavePosition = oldAllow;
        }

        /// <summary>
        /// Brings the hidden tray window up. The form starts minimized, so the position is applied
        /// before Show and again once the window is shown in the normal state. Toggling TopMost
        /// around DoEvents raises the window above others without leaving it always on top.
        /// allowSavePosition stays false until the end so none of these moves is stored.
        /// </summary>
        private void ShowApp()
        {
            allowSavePosition = false;
            LoadPosWindows(true);
            WindowState = FormWindowState.Normal;
            Show();
            LoadPosWindows(true);
            ShowInTaskbar = false;
            TopMost = true;
            Application.DoEvents();
            TopMost = false;
            allowSavePosition = true;
        }

        /// <summary>
        /// Copies every field of processingSettings into the controls. Empty folder and log names
        /// fall back to the Documents-based defaults and "log.txt". Any exception stops the copy at
        /// that field and is ignored, so the controls after it keep their previous values.
        /// </summary>
        private void GetConfigSettings()
        {
            try
            {
                // Outside the constructor a changed selection here runs the login combo handler,
                // which saves the current login fields and loads and connects with the newly
                // selected profile. A stored name that is missing from the list falls back to the
                // first entry.
                if (toolStripComboBoxLoginProfiles.Items.Count > 0)
                {
                    if (processingSettings.SelectedLoginProfile.Length > 0 &&
                        toolStripComboBoxLoginProfiles.Items.Contains(processingSettings.SelectedLoginProfile)) SelectedLoginProfile = processingSettings.SelectedLoginProfile;
                    else toolStripComboBoxLoginProfiles.SelectedIndex = 0;
                }
                URL = processingSettings.URL;
                Username = processingSettings.Username;
                Password = processingSettings.Password;
                FCProProfile = processingSettings.FCProProfile;
                if (fcProLogin.cmbFCProProfile.Items.Count > 0)
                {
                    if (processingSettings.FCProProfile.Length > 0 && fcProLogin.cmbFCProProfile.Items.Contains(processingSettings.FCProProfile))
                        FCProProfile = processingSettings.FCProProfile;
                    else fcProLogin.cmbFCProProfile.SelectedIndex = 0;
                }
                Priority = processingSettings.Priority;
                Timeout = processingSettings.Timeout;
                ReconnectTimes = processingSettings.ReconnectTimes;
                UseSourceFolder = processingSettings.UseSourceFolder;
                ProcessedFolder = processingSettings.ProcessedFolder;
                if (String.IsNullOrEmpty(ProcessedFolder)) ProcessedFolder = processedDefaultFolder;
                ProcessingProgressbar = processingSettings.ProcessingProgressbar;
                CloseStatus = processingSettings.CloseStatus;
                CreateLog = processingSettings.CreateLog;
                DestinationLogFolder = processingSettings.DestinationLogFolder;
                if (String.IsNullOrEmpty(DestinationLogFolder)) DestinationLogFolder = logDefaultFolder;
                DestinationLogFilename = processingSettings.DestinationLogFilename;
                if (String.IsNullOrEmpty(DestinationLogFilename)) DestinationLogFilename = "log.txt";
                DescriptionProfile = processingSettings.DescriptionProfile;
            }
            catch { }
        }

        /// <summary>
        /// Reverse of GetConfigSettings. Empty folder and log names are stored as the defaults
        /// rather than as empty, so a cleared text box shows the default the next time the profile
        /// is loaded.
        /// </summary>
        private void SetConfigSettings()
        {
            try
            {
                processingSettings.SelectedLoginProfile = SelectedLoginProfile;
                processingSettings.URL = URL;
                processingSettings.Username = Username;
                processingSettings.Password = Password;
                processingSettings.FCProProfile = FCProProfile;
                processingSettings.Priority = Priority;
                processingSettings.Timeout = Timeout;
                processingSettings.ReconnectTimes = ReconnectTimes;
                processingSettings.UseSourceFolder = UseSourceFolder;
                processingSettings.ProcessedFolder = (!String.IsNullOrEmpty(ProcessedFolder) ? ProcessedFolder : processedDefaultFolder);
                processingSettings.ProcessingProgressbar = ProcessingProgressbar;
                processingSettings.CloseStatus = CloseStatus;
                processingSettings.CreateLog = CreateLog;
                processingSettings.DestinationLogFolder = (!String.IsNullOrEmpty(DestinationLogFolder) ? DestinationLogFolder : logDefaultFolder);
                processingSettings.DestinationLogFilename = (!String.IsNullOrEmpty(DestinationLogFilename) ?
                    DestinationLogFilename : "log.txt");
                processingSettings.DescriptionProfile = DescriptionProfile;
            }
            catch { }
        }

        /// <summary>
        /// Login-only subset of GetConfigSettings, used after processingSettings has read another
        /// login profile; it has no exception guard of its own and relies on the caller's.
        /// </summary>
        private void GetLogin()
        {
            if (toolStripComboBoxLoginProfiles.Items.Count > 0)
            {
                if (processingSettings.SelectedLoginProfile.Length > 0 &&
                    toolStripComboBoxLoginProfiles.Items.Contains(processingSettings.SelectedLoginProfile)) SelectedLoginProfile = processingSettings.SelectedLoginProfile;
                else toolStripComboBoxLoginProfiles.SelectedIndex = 0;
            }
            URL = processingSettings.URL;
            Username = processingSettings.Username;
            Password = processingSettings.Password;
            FCProProfile = processingSettings.FCProProfile;
            if (fcProLogin.cmbFCProProfile.Items.Count > 0)
            {
                if (processingSettings.FCProProfile.Length > 0 && fcProLogin.cmbFCProProfile.Items.Contains(processingSettings.FCProProfile))
                    FCProProfile = processingSettings.FCProProfile;
                else fcProLogin.cmbFCProProfile.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Copies only the login controls into processingSettings; each caller follows it with
        /// SaveLoginSettings to write them under a chosen profile name.
        /// </summary>
        private void SetLogin()
        {
            processingSettings.SelectedLoginProfile = SelectedLoginProfile;
            processingSettings.URL = URL;
            processingSettings.Username = Username;
            processingSettings.Password = Password;
            processingSettings.FCProProfile = FCProProfile;
        }

        /// <summary>
        /// Uses the saved processingSettings path, not the text box, so edits made since the last
        /// save are not reflected. Explorer is started from %WINDIR% with the path in quotes so a
        /// folder with spaces arrives as one argument. Nothing happens if the folder is missing or
        /// empty.
        /// </summary>
        private void OpenProcessedFolder()
        {
            if (processingSettings != null)
            {
                if (!String.IsNullOrEmpty(processingSettings.ProcessedFolder) && Directory.Exists(processingSettings.ProcessedFolder))
                {
                    Process myProcess = new Process();
                    try
                    {
                        string sysfolder = Environment.GetEnvironmentVariable("WINDIR");
                        myProcess.StartInfo.FileName = sysfolder + @"\explorer.exe";
                        myProcess.StartInfo.Arguments = "\"" + processingSettings.ProcessedFolder + "\"";
                        myProcess.Start();
                    }
                    catch (Exception oe)
                    {
                        Utils.DisplayError("", oe);
                    }
                    finally
                    {
                        // Close and Dispose release this Process object's handle; the Explorer
                        // window that was started stays open.
                        myProcess.Close();
                        myProcess.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Builds the log path from the saved settings. A name without an extension gets ".txt", so
        /// "log" opens "log.txt" while "run.csv" is kept. Process.Start on the file opens it with
        /// the shell's associated program, and a missing file is silently ignored.
        /// </summary>
        private void ShowLog()
        {
            string extension = Path.GetExtension(processingSettings.DestinationLogFilename).ToLower();
            string logFileName = Path.Combine(processingSettings.DestinationLogFolder, processingSettings.DestinationLogFilename + (extension != "" ? "" : ".txt"));
            try
            {
                if (File.Exists(logFileName))
                {
                    Process.Start(logFileName);
                }
            }
            catch (Exception e)
            {
                Utils.DisplayError("", e);
            }
        }

        /// <summary>
        /// Unlike ShowLog this reads the text boxes, so it acts on the path as currently typed. The
        /// file is emptied rather than deleted. The finally block restores the cursor even when the
        /// write throws, and a failure shows no message.
        /// </summary>
        private void ClearLog()
        {
            string extension = Path.GetExtension(DestinationLogFilename).ToLower();
            string logFileName = Path.Combine(DestinationLogFolder, DestinationLogFilename + (extension != "" ? "" : ".txt"));
            try
            {
                if (File.Exists(logFileName))
                {
                    Cursor = Cursors.WaitCursor;
                    File.WriteAllText(logFileName, "");
                    Cursor = Cursors.Default;
                    Utils.DisplayMessage(Resources.logCleared);
                }
            }
            catch { }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Each folder is created only when it is missing, and failures are ignored.
        /// CreateDirectory also creates missing parents, so the first child under Documents brings
        /// its parent folder with it. The processed folder is skipped while UseSourceFolder is
        /// checked.
        /// </summary>
        private void CreateFolders()
        {
            if (settingsProfilesFolder.Length > 0 && !Directory.Exists(settingsProfilesFolder))
            {
                try
                {
                    Directory.CreateDirectory(settingsProfilesFolder);
                }
                catch { }
            }
            if (loginProfilesFolder.Length > 0 && !Directory.Exists(loginProfilesFolder))
            {
                try
                {
                    Directory.CreateDirectory(loginProfilesFolder);
                }
                catch { }
            }
            if (!UseSourceFolder && ProcessedFolder.Length > 0 && !Directory.Exists(ProcessedFolder))
            {
                try
                {
                    Directory.CreateDirectory(ProcessedFolder);
                }
                catch { }
            }
            if (DestinationLogFolder.Length > 0 && !Directory.Exists(DestinationLogFolder))
            {
                try
                {
                    Directory.CreateDirectory(DestinationLogFolder);
                }
                catch { }
            }
        }

        /// <summary>
        /// Blanks the login fields in both the controls and processingSettings, and empties and
        /// disables the engine profile combo, so nothing from the previous login carries over.
        /// </summary>
        private void InitializeLogin()
        {
            processingSettings.URL = URL = "";
            processingSettings.Username = Username = "";
            processingSettings.Password = Password = "";
            fcProLogin.cmbFCProProfile.Enabled = false;
            fcProLogin.cmbFCProProfile.Items.Clear();
        }

        /// <summary>
        /// Rebuilds the settings combo and the tray menu's profile submenu from the *.xml files in
        /// the profiles folder, using each file name without its extension. A ProcessingSettings is
        /// built per file only to read its description for the menu tooltip, and an entry that
        /// throws is skipped. With no files, both lists stay empty and nothing is selected.
        /// </summary>
        private void LoadProfiles(string selectedProfile)
        {
            string[] fileNames = null;
            toolStripComboBoxSettingsProfile.Items.Clear();
            profilesToolStripMenuItem.DropDownItems.Clear();
            try
            {
                if (Directory.Exists(settingsProfilesFolder))
                {
                    fileNames = Directory.GetFiles(settingsProfilesFolder, "*.xml");
                }
            }
            catch { }
            if (fileNames != null && fileNames.Length > 0)
            {
                foreach (string item in fileNames)
                {
                    try
                    {
                        string profileName = Path.GetFileNameWithoutExtension(item);
                        toolStripComboBoxSettingsProfile.Items.Add(profileName);
                        ToolStripMenuItem tsmProfile = new ToolStripMenuItem();
                        tsmProfile.Text = profileName;
                        ProcessingSettings ps = new ProcessingSettings(profileName);
                        if (ps != null && !String.IsNullOrEmpty(ps.DescriptionProfile))
                        {
                            tsmProfile.ToolTipText = ps.DescriptionProfile;
                        }
                        if (tsmProfile.Text == selectedProfile)
                        {
                            tsmProfile.Checked = true;
                        }
                        // Each menu entry gets the same click handler, which finds the chosen
                        // profile through the entry's text.
                        tsmProfile.Click += new EventHandler(TsmProfile_Click);
                        profilesToolStripMenuItem.DropDownItems.Add(tsmProfile);
                    }
                    catch { }
                }
                // An empty or unknown name falls back to index 0. The combo and the menu are
                // filled in the same loop, so index 0 in the submenu is the same profile.
                if (selectedProfile.Length == 0 || !toolStripComboBoxSettingsProfile.Items.Contains(selectedProfile))
                {
                    toolStripComboBoxSettingsProfile.SelectedIndex = 0;
                    ((ToolStripMenuItem)profilesToolStripMenuItem.DropDownItems[0]).Checked = true;
                }
                else SelectedSettingsProfile = selectedProfile;
            }
        }

        /// <summary>
        /// Lists login profile files the same way. The delete button is enabled only with two or
        /// more entries, matching the count check in the delete handler, so the last profile cannot
        /// be deleted from here.
        /// </summary>
        private void LoadLoginProfiles()
        {
            toolStripComboBoxLoginProfiles.Items.Clear();
            try
            {
                if (Directory.Exists(loginProfilesFolder))
                {
                    string[] fileNames = Directory.GetFiles(loginProfilesFolder, "*.xml");
                    if (fileNames != null && fileNames.Length > 0)
                    {
                        foreach (string item in fileNames)
                        {
                            string profileName = Path.GetFileNameWithoutExtension(item);
                            toolStripComboBoxLoginProfiles.Items.Add(profileName);
                        }
                    }
                }
            }
            catch { }
            toolStripButtonDeleteLoginProfile.Enabled = (toolStripComboBoxLoginProfiles.Items.Count > 1);
        }

        /// <summary>
        /// Refills the engine profile combo from whatever processingSettings.FCProProfiles returns
        /// at that moment, so it is called again after each connection attempt. A null or empty
        /// array leaves the combo empty and disabled, and a null description is stored as "".
        /// </summary>
        private void LoadFCProProfiles()
        {
            fcProLogin.cmbFCProProfile.Enabled = true;
            fcProLogin.cmbFCProProfile.Items.Clear();
            fcProProfilesDescription.Clear();
            ServiceReference1.EngineSettings[] fcProEngines = processingSettings.FCProProfiles;
            if (fcProEngines != null && fcProEngines.Length > 0)
            {
                foreach (ServiceReference1.EngineSettings item in fcProEngines)
                {
                    try
                    {
                        string profileName = item.Name;
                        string description = "";
                        if (!string.IsNullOrEmpty(item.Description))
                        {
                            description = item.Description;
                        }
                        fcProLogin.cmbFCProProfile.Items.Add(profileName);
                        if (!fcProProfilesDescription.ContainsKey(profileName))
                        {
                            fcProProfilesDescription.Add(profileName, description);
                        }
                    }
                    catch { }
                }
            }
            else fcProLogin.cmbFCProProfile.Enabled = false;
        }

        /// <summary>
        /// Checks the fields in a fixed order and stops at the first empty one, showing its message
        /// and focusing its control. The log folder and name are required only while logging is on;
        /// the processed folder is required even when UseSourceFolder is checked.
        /// </summary>
        private bool CheckFields()
        {
            if (URL.Length == 0)
            {
                Utils.DisplayError(Resources.urlEmpty, null);
                fcProLogin.Focus();
                return false;
            }
            if (Username.Length == 0)
            {
                Utils.DisplayError(Resources.userEmpty, null);
                fcProLogin.Focus();
                return false;
            }
            if (Password.Length == 0)
            {
                Utils.DisplayError(Resources.passEmpty, null);
                fcProLogin.Focus();
                return false;
            }
            if (ProcessedFolder.Length == 0)
            {
                Utils.DisplayError(Resources.processedFolder, null);
                txtProcessingFolder.Focus();
                return false;
            }
            if (CreateLog)
            {
                if (DestinationLogFolder.Length == 0)
                {
                    Utils.DisplayError(Resources.logFolder, null);
                    txtDestinationLogFolder.Focus();
                    return false;
                }
                if (DestinationLogFilename.Length == 0)
                {
                    Utils.DisplayError(Resources.logFilename, null);
                    txtDestinationLogFilename.Focus();
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Stores the chosen culture name, with the "default" suffix for the OS choice, saves the
        /// current settings profile, and restarts the application so the next constructor applies
        /// the culture. closeFromMenu is set first so FormClosing lets this form close instead of
        /// hiding it.
        /// </summary>
        private void ChangeLanguage(string language)
        {
            try
            {
                using (RegistryKey rk = Registry.CurrentUser.CreateSubKey(registryKey))
                {
                    if (rk != null)
                    {
                        rk.SetValue("UILanguage", language);
                        rk.Close();
                    }
                }
            }
            catch { }
            SetConfigSettings();
            processingSettings.SaveSettings();
            try
            {
                closeFromMenu = true;
                Application.Restart();
            }
            catch { }
        }

        /// <summary>
        /// Adds the profile description to the tray tooltip, cut to the 63 characters the tray
        /// holds. For example, with description "Scans" the text becomes
        /// "FCPro Explorer Extension | " plus the localized profile word plus " Scans".
        /// </summary>
        private void SetTrayText()
        {
            string trayText = "FCPro Explorer Extension" + (!String.IsNullOrEmpty(processingSettings.DescriptionProfile) ? " | " + Resources.profil + " " + processingSettings.DescriptionProfile : "");
            notifyIconFCProExtension.Text = trayText.Length > 63 ? trayText.Substring(0, 63) : trayText;
        }

        #endregion

        #region events

        /// <summary>
        /// Moves the check mark to the clicked entry and selects the same profile in the combo,
        /// whose handler saves the profile being left and loads the clicked one. The registry is
        /// updated so the choice survives a restart. Clicking the current profile changes no
        /// selection, so nothing is reloaded.
        /// </summary>
        private void TsmProfile_Click(object sender, EventArgs e)
        {
            if (profilesToolStripMenuItem.DropDownItems != null && profilesToolStripMenuItem.DropDownItems.Count > 0)
            {
                foreach (ToolStripMenuItem item in profilesToolStripMenuItem.DropDownItems)
                {
                    if (item.Checked)
                    {
                        item.Checked = false;
                        break;
                    }
                }
            }
            ToolStripMenuItem selectedItem = sender as ToolStripMenuItem;
            string profile = selectedItem.Text;
            selectedItem.Checked = true;
            SelectedSettingsProfile = profile;
            try
            {
                using (RegistryKey rk = Registry.CurrentUser.CreateSubKey(registryKey))
                {
                    if (rk != null)
                    {
                        rk.SetValue("SettingsProfile", SelectedSettingsProfile);
                        rk.Close();
                    }
                }
            }
            catch { }
        }

        private void openConfigUIToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowApp();
        }

        private void openDestinationFolderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenProcessedFolder();
        }

        private void openLogToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowLog();
        }

        /// <summary>
        /// Asks before exiting. The position is stored only when the window is not minimized,
        /// because a minimized form reports a placeholder location. closeFromMenu lets FormClosing
        /// allow the close.
        /// </summary>
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!Utils.AskYesNo(Resources.ASK_CLOSE, MessageBoxDefaultButton.Button1)) return;
            if (WindowState != FormWindowState.Minimized)
            {
                WindowsPosition.SavePosition(registryKey, valueNameRegistry, this);
            }
            closeFromMenu = true;
            Close();
        }

        private void notifyIconFCProExtension_DoubleClick(object sender, EventArgs e)
        {
            ShowApp();
        }

        /// <summary>
        /// Runs on every close request. It always writes the profile name to the registry and saves
        /// the settings, then refreshes the tray text and the checked entry's tooltip. Only a close
        /// flagged through closeFromMenu proceeds, disposing the tray icon so it disappears at
        /// once. Any other close, such as the title bar button, is cancelled and the window is
        /// hidden but stays reachable from the tray.
        /// </summary>
        private void ConfigSettings_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                using (RegistryKey rk = Registry.CurrentUser.CreateSubKey(registryKey))
                {
                    if (rk != null)
                    {
                        rk.SetValue("SettingsProfile", SelectedSettingsProfile);
                        rk.Close();
                    }
                }
            }
            catch { }
            SetConfigSettings();
            processingSettings.SaveSettings();
            SetTrayText();
            Application.DoEvents();
            if (profilesToolStripMenuItem.DropDownItems != null && profilesToolStripMenuItem.DropDownItems.Count > 0)
            {
                foreach (ToolStripMenuItem item in profilesToolStripMenuItem.DropDownItems)
                {
                    if (item.Checked)
                    {
                        item.ToolTipText = processingSettings.DescriptionProfile;
                        break;
                    }
                }
            }
            if (closeFromMenu)
            {
                notifyIconFCProExtension.Dispose();
                e.Cancel = false;
            }
            else
            {
                e.Cancel = true;
                if (WindowState != FormWindowState.Minimized)
                {
                    WindowsPosition.SavePosition(registryKey, valueNameRegistry, this);
                }
                Hide();
            }
        }

        /// <summary>
        /// Stores the position after each size change unless the window is minimized or a restore
        /// has cleared allowSavePosition.
        /// </summary>
        private void ConfigSettings_SizeChanged(object sender, EventArgs e)
        {
            if (WindowState != FormWindowState.Minimized)
            {
                if (allowSavePosition)
                {
                    WindowsPosition.SavePosition(registryKey, valueNameRegistry, this);
                }
            }
        }

        /// <summary>
        /// Same rule for moves: a drag stores the position, but a programmatic move during ShowApp
        /// does not.
        /// </summary>
        private void ConfigSettings_LocationChanged(object sender, EventArgs e)
        {
            if (WindowState != FormWindowState.Minimized)
            {
                if (allowSavePosition)
                {
                    WindowsPosition.SavePosition(registryKey, valueNameRegistry, this);
                }
            }
        }

        /// <summary>
        /// Saves the current profile under its own name, then creates a fresh ProcessingSettings
        /// for the new name, shows its values and saves them. The new profile therefore starts from
        /// that object's values rather than from the current controls. oldProfileSelection is
        /// cleared so the reselection inside LoadProfiles does not write those values under the
        /// previous name.
        /// </summary>
        private void tsBtnNewSettingsProfile_Click(object sender, EventArgs e)
        {
            List<string> oldProfiles = new List<string>();
            try
            {
                if (Directory.Exists(settingsProfilesFolder))
                {
                    string[] fileNames = Directory.GetFiles(settingsProfilesFolder, "*.xml");
                    foreach (string item in fileNames)
                    {
                        oldProfiles.Add(Path.GetFileNameWithoutExtension(item));
                    }
                }

                using (Name nameDlg = new Name(oldProfiles.ToArray(), Resources.newSettings, Resources.settingsName))
                {
                    if (nameDlg.ShowDialog() == DialogResult.OK)
                    {
                        // The sanitized name becomes the file name and the combo entry, so it can
                        // differ from what was typed.
                        string newProfile = Utils.ReplaceInvalidChars(nameDlg.NewName, false, "_");
                        SetConfigSettings();
                        processingSettings.SaveSettings();
                        oldProfileSelection = "";
                        processingSettings = new ProcessingSettings(newProfile);
                        GetConfigSettings();
                        processingSettings.SaveSettings();
                        LoadProfiles(newProfile);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Copies by saving under the current name, then pointing the same object at the new name
        /// and saving again, so the new file receives the current control values. The controls are
        /// not reloaded, because they already match.
        /// </summary>
        private void tsBtnCopySettingsProfile_Click(object sender, EventArgs e)
        {
            List<string> oldProfiles = new List<string>();
            try
            {
                if (Directory.Exists(settingsProfilesFolder))
                {
                    string[] fileNames = Directory.GetFiles(settingsProfilesFolder, "*.xml");
                    foreach (string item in fileNames)
                    {
                        oldProfiles.Add(Path.GetFileNameWithoutExtension(item));
                    }
                }

                using (Name nameDlg = new Name(oldProfiles.ToArray(), Resources.copySettings, Resources.settingsName))
                {
                    if (nameDlg.ShowDialog() == DialogResult.OK)
                    {
                        string newProfile = Utils.ReplaceInvalidChars(nameDlg.NewName, false, "_");
                        SetConfigSettings();
                        processingSettings.SaveSettings();
                        processingSettings.ProfileName = newProfile;
                        oldProfileSelection = "";
                        SetConfigSettings();
                        processingSettings.SaveSettings();
                        LoadProfiles(newProfile);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// The profile named "Default" cannot be renamed. The profile is saved before its file is
        /// moved, so the renamed file holds the latest values. If the move throws, for example
        /// because the target exists, the error is ignored; newProfile is then not listed, and
        /// LoadProfiles falls back to the first entry.
        /// </summary>
        private void tsBtnRenameSettingsProfile_Click(object sender, EventArgs e)
        {
            List<string> oldProfiles = new List<string>();
            if (SelectedSettingsProfile != "Default")
            {
                try
                {
                    if (Directory.Exists(settingsProfilesFolder))
                    {
                        string[] fileNames = Directory.GetFiles(settingsProfilesFolder, "*.xml");
                        foreach (string item in fileNames)
                        {
                            oldProfiles.Add(Path.GetFileNameWithoutExtension(item));
                        }
                    }

                    using (Name nameDlg = new Name(oldProfiles.ToArray(), Resources.renameSettings, Resources.settingsName))
                    {
                        nameDlg.NewName = SelectedSettingsProfile;
                        if (nameDlg.ShowDialog() == DialogResult.OK)
                        {
                            string newProfile = Utils.ReplaceInvalidChars(nameDlg.NewName, false, "_");
                            SetConfigSettings();
                            processingSettings.SaveSettings();
                            string filenameFrom = Path.Combine(settingsProfilesFolder, SelectedSettingsProfile + ".xml");
                            string filenameTo = Path.Combine(settingsProfilesFolder, newProfile + ".xml");
                            if (File.Exists(filenameFrom))
                            {
                                try
                                {
                                    File.Move(filenameFrom, filenameTo);
                                }
                                catch { }
                            }
                            oldProfileSelection = "";
                            LoadProfiles(newProfile);
                        }
                    }
                }
                catch { }
            }
        }

        private void tsBtnDeleteSettingsProfile_Click(object sender, EventArgs e)
        {
            // Any other profile can be deleted; "Default" can be deleted only when it is the sole
            // entry.
            if (SelectedSettingsProfile != "Default" || toolStripComboBoxSettingsProfile.Items.Count == 1)
            {
                string filenameFrom = Path.Combine(settingsProfilesFolder, SelectedSettingsProfile + ".xml");
                if (File.Exists(filenameFrom))
                {
                    if (Utils.AskYesNo(Resources.askDeleteProfile, MessageBoxDefaultButton.Button1))
                    {
                        try
                        {
                            File.Delete(filenameFrom);
                        }
                        catch { }
                        // Cleared so the reselection does not write the deleted profile's values
                        // back to a new file under its name; LoadProfiles("") then selects and
                        // loads the first remaining profile.
                        oldProfileSelection = "";
                        LoadProfiles("");
                    }
                }
            }
        }

        /// <summary>
        /// Each language item sets the three check marks itself, because ChangeLanguage restarts
        /// the application straight afterwards.
        /// </summary>
        private void oSLanguageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            germanToolStripMenuItem.Checked = false;
            englishToolStripMenuItem.Checked = false;
            oSLanguageToolStripMenuItem.Checked = true;
            ChangeLanguage(defaultLanguage);
        }

        private void germanToolStripMenuItem_Click(object sender, EventArgs e)
        {
            germanToolStripMenuItem.Checked = true;
            englishToolStripMenuItem.Checked = false;
            oSLanguageToolStripMenuItem.Checked = false;
            ChangeLanguage("de-DE");
        }

        private void englishToolStripMenuItem_Click(object sender, EventArgs e)
        {
            englishToolStripMenuItem.Checked = true;
            germanToolStripMenuItem.Checked = false;
            oSLanguageToolStripMenuItem.Checked = false;
            ChangeLanguage("en-US");
        }
        #endregion
        /// <summary>
        /// Switches between settings profiles. Outside the constructor, the controls are first
        /// saved under oldProfileSelection and that entry's tooltip is refreshed. Then the object
        /// is pointed at the new name, GetSettings reads it and GetConfigSettings shows it.
        /// Example: going from "A" to "B" saves the controls as A, loads B, and leaves
        /// oldProfileSelection = "B" for the next switch.
        /// </summary>
        private void toolStripComboBoxSettingsProfile_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!firstProfileSelection && oldProfileSelection.Length > 0)
            {
                SetConfigSettings();
                // SetConfigSettings fills the shared object, and pointing it back at the old name
                // makes the save land in the profile being left.
                processingSettings.ProfileName = oldProfileSelection;
                processingSettings.SaveSettings();
                if (profilesToolStripMenuItem.DropDownItems != null && profilesToolStripMenuItem.DropDownItems.Count > 0)
                {
                    foreach (ToolStripMenuItem item in profilesToolStripMenuItem.DropDownItems)
                    {
                        if (item.Text == oldProfileSelection)
                        {
                            item.ToolTipText = processingSettings.DescriptionProfile;
                            break;
                        }
                    }
                }
            }
            // An empty selection, as when the list is empty, skips loading and leaves the controls
            // as they are, and it still clears oldProfileSelection below.
            if (!String.IsNullOrEmpty(SelectedSettingsProfile))
            {
                if (!firstProfileSelection)
                {
                    processingSettings.ProfileName = SelectedSettingsProfile;
                    processingSettings.GetSettings();
                    GetConfigSettings();
                }
                if (profilesToolStripMenuItem.DropDownItems != null && profilesToolStripMenuItem.DropDownItems.Count > 0)
                {
                    foreach (ToolStripMenuItem item in profilesToolStripMenuItem.DropDownItems)
                    {
                        item.Checked = false;
                        if (item.Text == SelectedSettingsProfile)
                        {
                            item.ToolTipText = processingSettings.DescriptionProfile;
                            item.Checked = true;
                        }
                    }
                }
                SetTrayText();
                Application.DoEvents();
            }
            oldProfileSelection = SelectedSettingsProfile;
        }

        /// <summary>
        /// The tooltip fades in after 1 second and hides after 5 seconds. A selected name missing
        /// from the dictionary throws KeyNotFoundException, which is caught before SetToolTip, so
        /// the previous tooltip text stays.
        /// </summary>
        private void cmbFCProProfile_MouseHover(object sender, EventArgs e)
        {
            string description = "";
            tipProfiles.UseFading = true;
            tipProfiles.AutoPopDelay = 5000;
            tipProfiles.InitialDelay = 1000;
            tipProfiles.ReshowDelay = 0;
            try
            {
                if (fcProLogin.cmbFCProProfile.Items.Count > 0)
                {
                    if (fcProLogin.cmbFCProProfile.SelectedIndex >= 0)
                    {

                        description = fcProProfilesDescription[FCProProfile];
                    }
                }
                tipProfiles.SetToolTip(fcProLogin.cmbFCProProfile, description);
            }
            catch { }
        }

        /// <summary>
        /// Saves the login fields under the selected login profile before connecting, so a test
        /// also stores them. The engine profile list is rebuilt whether or not the connection
        /// succeeded.
        /// </summary>
        private void btnTestConnect_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            SetConfigSettings();
            processingSettings.SaveLoginSettings(SelectedLoginProfile);
            if (processingSettings.ConnectClient())
            {
                Utils.DisplayMessage(Resources.connected);
            }
            else
            {
                Utils.DisplayError(Resources.connectFailed, null);
            }
            LoadFCProProfiles();
            FCProProfile = processingSettings.FCProProfile;
            // After LoadFCProProfiles clears the combo, a stored engine profile that is not in the
            // new list leaves no selection, so the getter returns "" and the first entry is taken.
            if (FCProProfile.Length == 0) if (fcProLogin.cmbFCProProfile.Items.Count > 0) fcProLogin.cmbFCProProfile.SelectedIndex = 0;
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Saves the current login under its own name, blanks the fields, and saves the blanks as
        /// the new profile. With reConnect off, the handler run by the selection skips loading and
        /// connecting for the empty profile but still records the new name as oldLoginSelection.
        /// </summary>
        private void toolStripButtonNewLoginProfile_Click(object sender, EventArgs e)
        {
            List<string> oldProfiles = new List<string>();
            try
            {
                foreach (var item in toolStripComboBoxLoginProfiles.Items)
                {
                    oldProfiles.Add(item.ToString());
                }
                using (Name nameDlg = new Name(oldProfiles.ToArray(), Resources.newLogin, Resources.profileName))
                {
                    if (nameDlg.ShowDialog() == DialogResult.OK)
                    {
                        string newProfile = Utils.ReplaceInvalidChars(nameDlg.NewName, false, "_");
                        SetLogin();
                        processingSettings.SaveLoginSettings(SelectedLoginProfile);
                        InitializeLogin();
                        oldLoginSelection = "";
                        SetLogin();
                        processingSettings.SaveLoginSettings(newProfile);
                        LoadLoginProfiles();
                        reConnect = false;
                        SelectedLoginProfile = newProfile;
                        reConnect = true;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Same steps as creating a profile but without InitializeLogin, so the new profile file
        /// receives the current field values.
        /// </summary>
        private void toolStripButtonCopyLoginProfile_Click(object sender, EventArgs e)
        {
            List<string> oldProfiles = new List<string>();
            try
            {
                foreach (var item in toolStripComboBoxLoginProfiles.Items)
                {
                    oldProfiles.Add(item.ToString());
                }
                using (Name nameDlg = new Name(oldProfiles.ToArray(), Resources.newLogin, Resources.profileName))
                {
                    if (nameDlg.ShowDialog() == DialogResult.OK)
                    {
                        string newProfile = Utils.ReplaceInvalidChars(nameDlg.NewName, false, "_");
                        SetLogin();
                        processingSettings.SaveLoginSettings(SelectedLoginProfile);
                        oldLoginSelection = "";
                        SetLogin();
                        processingSettings.SaveLoginSettings(newProfile);
                        LoadLoginProfiles();
                        reConnect = false;
                        SelectedLoginProfile = newProfile;
                        reConnect = true;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// The fields are saved under the old name before that file is moved, so the renamed file
        /// holds the latest values. If the move throws, it is ignored and the selection of the
        /// unlisted new name leaves the combo as it was.
        /// </summary>
        private void toolStripButtonRenameLoginProfile_Click(object sender, EventArgs e)
        {
            if (toolStripComboBoxLoginProfiles.Items.Count > 0 && !String.IsNullOrEmpty(SelectedLoginProfile))
            {
                List<string> oldProfiles = new List<string>();
                try
                {
                    foreach (var item in toolStripComboBoxLoginProfiles.Items)
                    {
                        oldProfiles.Add(item.ToString());
                    }
                    using (Name nameDlg = new Name(oldProfiles.ToArray(), Resources.renameLogin, Resources.profileName))
                    {
                        nameDlg.NewName = SelectedLoginProfile;
                        if (nameDlg.ShowDialog() == DialogResult.OK)
                        {
                            string newProfile = Utils.ReplaceInvalidChars(nameDlg.NewName, false, "_");
                            SetLogin();
                            processingSettings.SaveLoginSettings(SelectedLoginProfile);
                            oldLoginSelection = "";
                            string filenameFrom = Path.Combine(loginProfilesFolder, SelectedLoginProfile + ".xml");
                            string filenameTo = Path.Combine(loginProfilesFolder, newProfile + ".xml");
                            if (File.Exists(filenameFrom))
                            {
                                try
                                {
                                    File.Move(filenameFrom, filenameTo);
                                }
                                catch { }
                            }
                            LoadLoginProfiles();
                            reConnect = false;
                            SelectedLoginProfile = newProfile;
                            reConnect = true;
                        }
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Needs at least two profiles. The dialog title is switched for the confirmation and then
        /// set back to the same text the constructor uses. Selecting index 0 afterwards runs the
        /// combo handler with reConnect on, which loads and connects with the first remaining
        /// profile.
        /// </summary>
        private void toolStripButtonDeleteLoginProfile_Click(object sender, EventArgs e)
        {
            if (toolStripComboBoxLoginProfiles.Items.Count > 1 && !String.IsNullOrEmpty(SelectedLoginProfile))
            {
                Utils.AppTitle = Resources.deleteLogin;
                string filenameFrom = Path.Combine(loginProfilesFolder, SelectedLoginProfile + ".xml");
                if (File.Exists(filenameFrom))
                {
                    if (Utils.AskYesNo(Resources.askDeleteLoginProfile, MessageBoxDefaultButton.Button1))
                    {
                        try
                        {
                            File.Delete(filenameFrom);
                        }
                        catch { }
                        oldLoginSelection = "";
                        LoadLoginProfiles();
                        toolStripComboBoxLoginProfiles.SelectedIndex = 0;
                    }
                }
                Utils.AppTitle = "FCPro Explorer Extension";
            }
        }

        /// <summary>
        /// Saves the login fields under the profile being left. When reConnect is set, it then
        /// reads the newly selected profile, shows it, connects and rebuilds the engine profile
        /// list, and a failed connection only shows a message. An empty selection blanks the login
        /// instead. The new name becomes oldLoginSelection whether or not reconnecting took place.
        /// </summary>
        private void toolStripComboBoxLoginProfiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!firstLoginSelection)
            {
                SetLogin();
                processingSettings.SaveLoginSettings(oldLoginSelection);
                if (!String.IsNullOrEmpty(SelectedLoginProfile))
                {
                    Cursor = Cursors.WaitCursor;
                    try
                    {
                        if (reConnect)
                        {
                            processingSettings.GetLoginSettings(SelectedLoginProfile);
                            GetLogin();
                            if (!processingSettings.ConnectClient())
                            {
                                Utils.DisplayError(Resources.connectFailed, null);
                            }
                            LoadFCProProfiles();
                            FCProProfile = processingSettings.FCProProfile;
                            if (FCProProfile.Length == 0) if (fcProLogin.cmbFCProProfile.Items.Count > 0) fcProLogin.cmbFCProProfile.SelectedIndex = 0;
                        }
                    }
                    catch { }
                    finally
                    {
                        Cursor = Cursors.Default;
                    }
                    oldLoginSelection = SelectedLoginProfile;
                }
                else
                {
                    InitializeLogin();
                }
            }
        }

        /// <summary>
        /// With the source folder in use there is no separate processed folder, so its text box,
        /// browse button, open button and tray menu item are all disabled together.
        /// </summary>
        private void chkUseSourceFolder_CheckedChanged(object sender, EventArgs e)
        {
            txtProcessingFolder.Enabled = !chkUseSourceFolder.Checked;
            btnSearchProcessingFolder.Enabled = !chkUseSourceFolder.Checked;
            btnOpenDestinationFolder.Enabled = !chkUseSourceFolder.Checked;
            openDestinationFolderToolStripMenuItem.Enabled = !chkUseSourceFolder.Checked;
        }

        private void btnBrowseProcessedFolder_Click(object sender, EventArgs e)
        {
            Utils.ProcessSelectedFolder(txtProcessingFolder);
        }

        private void btnOpenDestinationFolder_Click(object sender, EventArgs e)
        {
            OpenProcessedFolder();
        }

        /// <summary>
        /// Enables the log path labels and text boxes only while logging is on; the stored values
        /// are kept either way.
        /// </summary>
        private void chkCreateLog_CheckedChanged(object sender, EventArgs e)
        {
            lblDestinationLogFolder.Enabled = CreateLog;
            lblDestinationLogFilename.Enabled = CreateLog;
            txtDestinationLogFolder.Enabled = CreateLog;
            txtDestinationLogFilename.Enabled = CreateLog;
        }

        private void btnBrowseLogFolder_Click(object sender, EventArgs e)
        {
            Utils.ProcessSelectedFolder(txtDestinationLogFolder);
        }

        private void btnShowLog_Click(object sender, EventArgs e)
        {
            ShowLog();
        }

        private void btnClearLog_Click(object sender, EventArgs e)
        {
            ClearLog();
        }

        /// <summary>
        /// Hands the link label's text to the shell, which opens it with the default handler; a
        /// failure is shown as an error.
        /// </summary>
        private void linkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                Process.Start(linkLabel.Text);
            }
            catch (Exception oe)
            {
                Utils.DisplayError("", oe);
            }
        }

        /// <summary>
        /// Saves nothing unless CheckFields passes. It then mirrors FormClosing: it saves the
        /// settings, refreshes the tray text and the checked entry's tooltip, writes the profile
        /// name to the registry, stores the position unless minimized, and hides the window.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            if (CheckFields())
            {
                SetConfigSettings();
                processingSettings.SaveSettings();
                DialogResult = DialogResult.OK;
                SetTrayText();
                Application.DoEvents();
                if (profilesToolStripMenuItem.DropDownItems != null && profilesToolStripMenuItem.DropDownItems.Count > 0)
                {
                    foreach (ToolStripMenuItem item in profilesToolStripMenuItem.DropDownItems)
                    {
                        if (item.Checked)
                        {
                            item.ToolTipText = processingSettings.DescriptionProfile;
                            break;
                        }
                    }
                }
                try
                {
                    using (RegistryKey rk = Registry.CurrentUser.CreateSubKey(registryKey))
                    {
                        if (rk != null)
                        {
                            rk.SetValue("SettingsProfile", SelectedSettingsProfile);
                            rk.Close();
                        }
                    }
                }
                catch { }
                if (WindowState != FormWindowState.Minimized)
                {
                    WindowsPosition.SavePosition(registryKey, valueNameRegistry, this);
                }
                Hide();
            }
        }

        /// <summary>
        /// Only hides the window; edits stay in the controls and are written by the next save, such
        /// as a profile switch or FormClosing.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Hide();
        }

        /// <summary>
        /// components owns the tray icon, its context menu and the tooltip, so disposing it removes
        /// them together with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Texts, sizes and positions come from the localized resources through
        /// ApplyResources, so they follow the UI culture set in the constructor. The form is
        /// created minimized and kept off the taskbar, so ShowApp must restore it to normal. Spin
        /// box ranges set here: reconnect 1 to 100 starting at 3, timeout 1 to 999 starting at 10,
        /// priority 0 to 10 starting at 5.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigSettings));
            this.chkProcessingProgressbar = new System.Windows.Forms.CheckBox();
            this.notifyIconFCProExtension = new System.Windows.Forms.NotifyIcon(this.components);
            this.ctm = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.openConfigUIToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.profilesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openDestinationFolderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openLogToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.btnTestConnect = new System.Windows.Forms.Button();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPageFCProLogin = new System.Windows.Forms.TabPage();
            this.tsrLoginProfiles = new System.Windows.Forms.ToolStrip();
            this.toolStripComboBoxLoginProfiles = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripButtonNewLoginProfile = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonCopyLoginProfile = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRenameLoginProfile = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDeleteLoginProfile = new System.Windows.Forms.ToolStripButton();
            this.lblTimes = new System.Windows.Forms.Label();
            this.updReconnectTimes = new System.Windows.Forms.NumericUpDown();
            this.lblReconnect = new System.Windows.Forms.Label();
            this.lblTimeoutUnit = new System.Windows.Forms.Label();
            this.updTimeout = new System.Windows.Forms.NumericUpDown();
            this.lblTimeout = new System.Windows.Forms.Label();
            this.lblDefaultPriority = new System.Windows.Forms.Label();
            this.updDefaultPriority = new System.Windows.Forms.NumericUpDown();
            this.fcProLogin = new FCproExplorerExtension.FCProLogin();
            this.tabPageProcessingSettings = new System.Windows.Forms.TabPage();
            this.chkCloseStatus = new System.Windows.Forms.CheckBox();
            this.btnOpenDestinationFolder = new System.Windows.Forms.Button();
            this.chkUseSourceFolder = new System.Windows.Forms.CheckBox();
            this.lblProcessingFolder = new System.Windows.Forms.Label();
            this.txtProcessingFolder = new System.Windows.Forms.TextBox();
            this.btnSearchProcessingFolder = new System.Windows.Forms.Button();
            this.tabPageLog = new System.Windows.Forms.TabPage();
            this.btnShowLog = new System.Windows.Forms.Button();
            this.btnBrowseLogFolder = new System.Windows.Forms.Button();
            this.chkCreateLog = new System.Windows.Forms.CheckBox();
            this.btnClearLog = new System.Windows.Forms.Button();
            this.txtDestinationLogFolder = new System.Windows.Forms.TextBox();
            this.lblDestinationLogFolder = new System.Windows.Forms.Label();
            this.lblDestinationLogFilename = new System.Windows.Forms.Label();
            this.txtDestinationLogFilename = new System.Windows.Forms.TextBox();
            this.tabPageAbout = new System.Windows.Forms.TabPage();
            this.btnActivateLicense = new System.Windows.Forms.Button();
            this.pictureAbout = new System.Windows.Forms.PictureBox();
            this.linkLabel = new System.Windows.Forms.LinkLabel();
            this.lblVersion = new System.Windows.Forms.Label();
            this.lblAbout = new System.Windows.Forms.Label();
            this.tipProfiles = new System.Windows.Forms.ToolTip(this.components);
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.toolStripProfileSettings = new System.Windows.Forms.ToolStrip();
            this.toolStripComboBoxSettingsProfile = new System.Windows.Forms.ToolStripComboBox();
            this.tsBtnNewSettingsProfile = new System.Windows.Forms.ToolStripButton();
            this.tsBtnCopySettingsProfile = new System.Windows.Forms.ToolStripButton();
            this.tsBtnRenameSettingsProfile = new System.Windows.Forms.ToolStripButton();
            this.tsBtnDeleteSettingsProfile = new System.Windows.Forms.ToolStripButton();
            this.toolStripDropDownButtonLanguage = new System.Windows.Forms.ToolStripDropDownButton();
            this.oSLanguageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.germanToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.englishToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsLblDescription = new System.Windows.Forms.ToolStripLabel();
            this.tsTxtDescription = new System.Windows.Forms.ToolStripTextBox();
            this.ctm.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.tabPageFCProLogin.SuspendLayout();
            this.tsrLoginProfiles.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.updReconnectTimes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.updTimeout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.updDefaultPriority)).BeginInit();
            this.tabPageProcessingSettings.SuspendLayout();
            this.tabPageLog.SuspendLayout();
            this.tabPageAbout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureAbout)).BeginInit();
            this.toolStripProfileSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // chkProcessingProgressbar
            // 
            resources.ApplyResources(this.chkProcessingProgressbar, "chkProcessingProgressbar");
            this.chkProcessingProgressbar.Name = "chkProcessingProgressbar";
            this.chkProcessingProgressbar.UseVisualStyleBackColor = true;
            // 
            // notifyIconFCProExtension
            // 
            this.notifyIconFCProExtension.ContextMenuStrip = this.ctm;
            resources.ApplyResources(this.notifyIconFCProExtension, "notifyIconFCProExtension");
            this.notifyIconFCProExtension.DoubleClick += new System.EventHandler(this.notifyIconFCProExtension_DoubleClick);
            // 
            // ctm
            // 
            this.ctm.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openConfigUIToolStripMenuItem,
            this.profilesToolStripMenuItem,
            this.openDestinationFolderToolStripMenuItem,
            this.openLogToolStripMenuItem,
            this.exitToolStripMenuItem});
            this.ctm.Name = "ctm";
            resources.ApplyResources(this.ctm, "ctm");
            // 
            // openConfigUIToolStripMenuItem
            // 
            this.openConfigUIToolStripMenuItem.Image = global::FCproExplorerExtension.Properties.Resources.gearwheel;
            this.openConfigUIToolStripMenuItem.Name = "openConfigUIToolStripMenuItem";
            resources.ApplyResources(this.openConfigUIToolStripMenuItem, "openConfigUIToolStripMenuItem");
            this.openConfigUIToolStripMenuItem.Click += new System.EventHandler(this.openConfigUIToolStripMenuItem_Click);
            // 
            // profilesToolStripMenuItem
            // 
            this.profilesToolStripMenuItem.Image = global::FCproExplorerExtension.Properties.Resources.document_gear;
            this.profilesToolStripMenuItem.Name = "profilesToolStripMenuItem";
            resources.ApplyResources(this.profilesToolStripMenuItem, "profilesToolStripMenuItem");
            // 
            // openDestinationFolderToolStripMenuItem
            // 
            this.openDestinationFolderToolStripMenuItem.Image = global::FCproExplorerExtension.Properties.Resources.folder_open;
            this.openDestinationFolderToolStripMenuItem.Name = "openDestinationFolderToolStripMenuItem";
            resources.ApplyResources(this.openDestinationFolderToolStripMenuItem, "openDestinationFolderToolStripMenuItem");
            this.openDestinationFolderToolStripMenuItem.Click += new System.EventHandler(this.openDestinationFolderToolStripMenuItem_Click);
            // 
            // openLogToolStripMenuItem
            // 
            this.openLogToolStripMenuItem.Image = global::FCproExplorerExtension.Properties.Resources.history;
            this.openLogToolStripMenuItem.Name = "openLogToolStripMenuItem";
            resources.ApplyResources(this.openLogToolStripMenuItem, "openLogToolStripMenuItem");
            this.openLogToolStripMenuItem.Click += new System.EventHandler(this.openLogToolStripMenuItem_Click);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Image = global::FCproExplorerExtension.Properties.Resources.close;
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            resources.ApplyResources(this.exitToolStripMenuItem, "exitToolStripMenuItem");
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // btnTestConnect
            // 
            resources.ApplyResources(this.btnTestConnect, "btnTestConnect");
            this.btnTestConnect.Name = "btnTestConnect";
            this.btnTestConnect.UseVisualStyleBackColor = true;
            this.btnTestConnect.Click += new System.EventHandler(this.btnTestConnect_Click);
            // 
            // tabControl
            // 
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.Controls.Add(this.tabPageFCProLogin);
            this.tabControl.Controls.Add(this.tabPageProcessingSettings);
            this.tabControl.Controls.Add(this.tabPageLog);
            this.tabControl.Controls.Add(this.tabPageAbout);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            // 
            // tabPageFCProLogin
            // 
            this.tabPageFCProLogin.Controls.Add(this.tsrLoginProfiles);
            this.tabPageFCProLogin.Controls.Add(this.lblTimes);
            this.tabPageFCProLogin.Controls.Add(this.updReconnectTimes);
            this.tabPageFCProLogin.Controls.Add(this.lblReconnect);
            this.tabPageFCProLogin.Controls.Add(this.lblTimeoutUnit);
            this.tabPageFCProLogin.Controls.Add(this.updTimeout);
            this.tabPageFCProLogin.Controls.Add(this.lblTimeout);
            this.tabPageFCProLogin.Controls.Add(this.lblDefaultPriority);
            this.tabPageFCProLogin.Controls.Add(this.updDefaultPriority);
            this.tabPageFCProLogin.Controls.Add(this.fcProLogin);
            this.tabPageFCProLogin.Controls.Add(this.btnTestConnect);
            resources.ApplyResources(this.tabPageFCProLogin, "tabPageFCProLogin");
            this.tabPageFCProLogin.Name = "tabPageFCProLogin";
            this.tabPageFCProLogin.UseVisualStyleBackColor = true;
            // 
            // tsrLoginProfiles
            // 
            resources.ApplyResources(this.tsrLoginProfiles, "tsrLoginProfiles");
            this.tsrLoginProfiles.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsrLoginProfiles.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripComboBoxLoginProfiles,
            this.toolStripButtonNewLoginProfile,
            this.toolStripButtonCopyLoginProfile,
            this.toolStripButtonRenameLoginProfile,
            this.toolStripButtonDeleteLoginProfile});
            this.tsrLoginProfiles.Name = "tsrLoginProfiles";
            this.tsrLoginProfiles.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            // 
            // toolStripComboBoxLoginProfiles
            // 
            this.toolStripComboBoxLoginProfiles.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.toolStripComboBoxLoginProfiles.DropDownWidth = 170;
            this.toolStripComboBoxLoginProfiles.Items.AddRange(new object[] {
            resources.GetString("toolStripComboBoxLoginProfiles.Items")});
            this.toolStripComboBoxLoginProfiles.Name = "toolStripComboBoxLoginProfiles";
            resources.ApplyResources(this.toolStripComboBoxLoginProfiles, "toolStripComboBoxLoginProfiles");
            this.toolStripComboBoxLoginProfiles.SelectedIndexChanged += new System.EventHandler(this.toolStripComboBoxLoginProfiles_SelectedIndexChanged);
            // 
            // toolStripButtonNewLoginProfile
            // 
            this.toolStripButtonNewLoginProfile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonNewLoginProfile, "toolStripButtonNewLoginProfile");
            this.toolStripButtonNewLoginProfile.Name = "toolStripButtonNewLoginProfile";
            this.toolStripButtonNewLoginProfile.Click += new System.EventHandler(this.toolStripButtonNewLoginProfile_Click);
            // 
            // toolStripButtonCopyLoginProfile
            // 
            this.toolStripButtonCopyLoginProfile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonCopyLoginProfile.Image = global::FCproExplorerExtension.Properties.Resources.copy;
            resources.ApplyResources(this.toolStripButtonCopyLoginProfile, "toolStripButtonCopyLoginProfile");
            this.toolStripButtonCopyLoginProfile.Name = "toolStripButtonCopyLoginProfile";
            this.toolStripButtonCopyLoginProfile.Click += new System.EventHandler(this.toolStripButtonCopyLoginProfile_Click);
            // 
            // toolStripButtonRenameLoginProfile
            // 
            this.toolStripButtonRenameLoginProfile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonRenameLoginProfile, "toolStripButtonRenameLoginProfile");
            this.toolStripButtonRenameLoginProfile.Name = "toolStripButtonRenameLoginProfile";
            this.toolStripButtonRenameLoginProfile.Click += new System.EventHandler(this.toolStripButtonRenameLoginProfile_Click);
            // 
            // toolStripButtonDeleteLoginProfile
            // 
            this.toolStripButtonDeleteLoginProfile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonDeleteLoginProfile, "toolStripButtonDeleteLoginProfile");
            this.toolStripButtonDeleteLoginProfile.Name = "toolStripButtonDeleteLoginProfile";
            this.toolStripButtonDeleteLoginProfile.Click += new System.EventHandler(this.toolStripButtonDeleteLoginProfile_Click);
            // 
            // lblTimes
            // 
            resources.ApplyResources(this.lblTimes, "lblTimes");
            this.lblTimes.Name = "lblTimes";
            // 
            // updReconnectTimes
            // 
            resources.ApplyResources(this.updReconnectTimes, "updReconnectTimes");
            this.updReconnectTimes.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.updReconnectTimes.Name = "updReconnectTimes";
            this.updReconnectTimes.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
            // 
            // lblReconnect
            // 
            resources.ApplyResources(this.lblReconnect, "lblReconnect");
            this.lblReconnect.Name = "lblReconnect";
            // 
            // lblTimeoutUnit
            // 
            resources.ApplyResources(this.lblTimeoutUnit, "lblTimeoutUnit");
            this.lblTimeoutUnit.Name = "lblTimeoutUnit";
            // 
            // updTimeout
            // 
            resources.ApplyResources(this.updTimeout, "updTimeout");
            this.updTimeout.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
            this.updTimeout.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.updTimeout.Name = "updTimeout";
            this.updTimeout.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // lblTimeout
            // 
            resources.ApplyResources(this.lblTimeout, "lblTimeout");
            this.lblTimeout.Name = "lblTimeout";
            // 
            // lblDefaultPriority
            // 
            resources.ApplyResources(this.lblDefaultPriority, "lblDefaultPriority");
            this.lblDefaultPriority.Name = "lblDefaultPriority";
            // 
            // updDefaultPriority
            // 
            resources.ApplyResources(this.updDefaultPriority, "updDefaultPriority");
            this.updDefaultPriority.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.updDefaultPriority.Name = "updDefaultPriority";
            this.updDefaultPriority.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            // 
            // fcProLogin
            // 
            resources.ApplyResources(this.fcProLogin, "fcProLogin");
            this.fcProLogin.Name = "fcProLogin";
            this.fcProLogin.TxtPassword = "";
            this.fcProLogin.TxtUrl = "";
            this.fcProLogin.TxtUsername = "";
            // 
            // tabPageProcessingSettings
            // 
            this.tabPageProcessingSettings.Controls.Add(this.chkCloseStatus);
            this.tabPageProcessingSettings.Controls.Add(this.btnOpenDestinationFolder);
            this.tabPageProcessingSettings.Controls.Add(this.chkUseSourceFolder);
            this.tabPageProcessingSettings.Controls.Add(this.lblProcessingFolder);
            this.tabPageProcessingSettings.Controls.Add(this.txtProcessingFolder);
            this.tabPageProcessingSettings.Controls.Add(this.btnSearchProcessingFolder);
            this.tabPageProcessingSettings.Controls.Add(this.chkProcessingProgressbar);
            resources.ApplyResources(this.tabPageProcessingSettings, "tabPageProcessingSettings");
            this.tabPageProcessingSettings.Name = "tabPageProcessingSettings";
            this.tabPageProcessingSettings.UseVisualStyleBackColor = true;
            // 
            // chkCloseStatus
            // 
            resources.ApplyResources(this.chkCloseStatus, "chkCloseStatus");
            this.chkCloseStatus.Name = "chkCloseStatus";
            this.chkCloseStatus.UseVisualStyleBackColor = true;
            // 
            // btnOpenDestinationFolder
            // 
            this.btnOpenDestinationFolder.Image = global::FCproExplorerExtension.Properties.Resources.folder_open;
            resources.ApplyResources(this.btnOpenDestinationFolder, "btnOpenDestinationFolder");
            this.btnOpenDestinationFolder.Name = "btnOpenDestinationFolder";
            this.tipProfiles.SetToolTip(this.btnOpenDestinationFolder, resources.GetString("btnOpenDestinationFolder.ToolTip"));
            this.btnOpenDestinationFolder.UseVisualStyleBackColor = true;
            this.btnOpenDestinationFolder.Click += new System.EventHandler(this.btnOpenDestinationFolder_Click);
            // 
            // chkUseSourceFolder
            // 
            resources.ApplyResources(this.chkUseSourceFolder, "chkUseSourceFolder");
            this.chkUseSourceFolder.Name = "chkUseSourceFolder";
            this.chkUseSourceFolder.UseVisualStyleBackColor = true;
            this.chkUseSourceFolder.CheckedChanged += new System.EventHandler(this.chkUseSourceFolder_CheckedChanged);
            // 
            // lblProcessingFolder
            // 
            resources.ApplyResources(this.lblProcessingFolder, "lblProcessingFolder");
            this.lblProcessingFolder.Name = "lblProcessingFolder";
            // 
            // txtProcessingFolder
            // 
            resources.ApplyResources(this.txtProcessingFolder, "txtProcessingFolder");
            this.txtProcessingFolder.Name = "txtProcessingFolder";
            // 
            // btnSearchProcessingFolder
            // 
            resources.ApplyResources(this.btnSearchProcessingFolder, "btnSearchProcessingFolder");
            this.btnSearchProcessingFolder.Name = "btnSearchProcessingFolder";
            this.tipProfiles.SetToolTip(this.btnSearchProcessingFolder, resources.GetString("btnSearchProcessingFolder.ToolTip"));
            this.btnSearchProcessingFolder.UseVisualStyleBackColor = true;
            this.btnSearchProcessingFolder.Click += new System.EventHandler(this.btnBrowseProcessedFolder_Click);
            // 
            // tabPageLog
            // 
            this.tabPageLog.Controls.Add(this.btnShowLog);
            this.tabPageLog.Controls.Add(this.btnBrowseLogFolder);
            this.tabPageLog.Controls.Add(this.chkCreateLog);
            this.tabPageLog.Controls.Add(this.btnClearLog);
            this.tabPageLog.Controls.Add(this.txtDestinationLogFolder);
            this.tabPageLog.Controls.Add(this.lblDestinationLogFolder);
            this.tabPageLog.Controls.Add(this.lblDestinationLogFilename);
            this.tabPageLog.Controls.Add(this.txtDestinationLogFilename);
            resources.ApplyResources(this.tabPageLog, "tabPageLog");
            this.tabPageLog.Name = "tabPageLog";
            this.tabPageLog.UseVisualStyleBackColor = true;
            // 
            // btnShowLog
            // 
            resources.ApplyResources(this.btnShowLog, "btnShowLog");
            this.btnShowLog.Name = "btnShowLog";
            this.btnShowLog.UseVisualStyleBackColor = true;
            this.btnShowLog.Click += new System.EventHandler(this.btnShowLog_Click);
            // 
            // btnBrowseLogFolder
            // 
            resources.ApplyResources(this.btnBrowseLogFolder, "btnBrowseLogFolder");
            this.btnBrowseLogFolder.Name = "btnBrowseLogFolder";
            this.tipProfiles.SetToolTip(this.btnBrowseLogFolder, resources.GetString("btnBrowseLogFolder.ToolTip"));
            this.btnBrowseLogFolder.UseVisualStyleBackColor = true;
            this.btnBrowseLogFolder.Click += new System.EventHandler(this.btnBrowseLogFolder_Click);
            // 
            // chkCreateLog
            // 
            resources.ApplyResources(this.chkCreateLog, "chkCreateLog");
            this.chkCreateLog.Checked = true;
            this.chkCreateLog.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkCreateLog.Name = "chkCreateLog";
            this.chkCreateLog.UseVisualStyleBackColor = true;
            this.chkCreateLog.CheckedChanged += new System.EventHandler(this.chkCreateLog_CheckedChanged);
            // 
            // btnClearLog
            // 
            resources.ApplyResources(this.btnClearLog, "btnClearLog");
            this.btnClearLog.Name = "btnClearLog";
            this.btnClearLog.UseVisualStyleBackColor = true;
            this.btnClearLog.Click += new System.EventHandler(this.btnClearLog_Click);
            // 
            // txtDestinationLogFolder
            // 
            resources.ApplyResources(this.txtDestinationLogFolder, "txtDestinationLogFolder");
            this.txtDestinationLogFolder.Name = "txtDestinationLogFolder";
            // 
            // lblDestinationLogFolder
            // 
            resources.ApplyResources(this.lblDestinationLogFolder, "lblDestinationLogFolder");
            this.lblDestinationLogFolder.Name = "lblDestinationLogFolder";
            // 
            // lblDestinationLogFilename
            // 
            resources.ApplyResources(this.lblDestinationLogFilename, "lblDestinationLogFilename");
            this.lblDestinationLogFilename.Name = "lblDestinationLogFilename";
            // 
            // txtDestinationLogFilename
            // 
            resources.ApplyResources(this.txtDestinationLogFilename, "txtDestinationLogFilename");
            this.txtDestinationLogFilename.Name = "txtDestinationLogFilename";
            // 
            // tabPageAbout
            // 
            this.tabPageAbout.Controls.Add(this.btnActivateLicense);
            this.tabPageAbout.Controls.Add(this.pictureAbout);
            this.tabPageAbout.Controls.Add(this.linkLabel);
            this.tabPageAbout.Controls.Add(this.lblVersion);
            this.tabPageAbout.Controls.Add(this.lblAbout);
            resources.ApplyResources(this.tabPageAbout, "tabPageAbout");
            this.tabPageAbout.Name = "tabPageAbout";
            this.tabPageAbout.UseVisualStyleBackColor = true;
            // 
            // btnActivateLicense
            // 
            resources.ApplyResources(this.btnActivateLicense, "btnActivateLicense");
            this.btnActivateLicense.Name = "btnActivateLicense";
            this.btnActivateLicense.UseVisualStyleBackColor = true;
            // 
            // pictureAbout
            // 
            this.pictureAbout.Image = global::FCproExplorerExtension.Properties.Resources.FileConverter;
            resources.ApplyResources(this.pictureAbout, "pictureAbout");
            this.pictureAbout.Name = "pictureAbout";
            this.pictureAbout.TabStop = false;
            // 
            // linkLabel
            // 
            resources.ApplyResources(this.linkLabel, "linkLabel");
            this.linkLabel.Name = "linkLabel";
            this.linkLabel.TabStop = true;
            this.linkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_LinkClicked);
            // 
            // lblVersion
            // 
            resources.ApplyResources(this.lblVersion, "lblVersion");
            this.lblVersion.Name = "lblVersion";
            // 
            // lblAbout
            // 
            resources.ApplyResources(this.lblAbout, "lblAbout");
            this.lblAbout.Name = "lblAbout";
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
            // toolStripProfileSettings
            // 
            this.toolStripProfileSettings.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripComboBoxSettingsProfile,
            this.tsBtnNewSettingsProfile,
            this.tsBtnCopySettingsProfile,
            this.tsBtnRenameSettingsProfile,
            this.tsBtnDeleteSettingsProfile,
            this.toolStripDropDownButtonLanguage,
            this.tsLblDescription,
            this.tsTxtDescription});
            resources.ApplyResources(this.toolStripProfileSettings, "toolStripProfileSettings");
            this.toolStripProfileSettings.Name = "toolStripProfileSettings";
            // 
            // toolStripComboBoxSettingsProfile
            // 
            this.toolStripComboBoxSettingsProfile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.toolStripComboBoxSettingsProfile.Name = "toolStripComboBoxSettingsProfile";
            resources.ApplyResources(this.toolStripComboBoxSettingsProfile, "toolStripComboBoxSettingsProfile");
            this.toolStripComboBoxSettingsProfile.SelectedIndexChanged += new System.EventHandler(this.toolStripComboBoxSettingsProfile_SelectedIndexChanged);
            // 
            // tsBtnNewSettingsProfile
            // 
            this.tsBtnNewSettingsProfile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsBtnNewSettingsProfile.Image = global::FCproExplorerExtension.Properties.Resources.document_empty;
            resources.ApplyResources(this.tsBtnNewSettingsProfile, "tsBtnNewSettingsProfile");
            this.tsBtnNewSettingsProfile.Name = "tsBtnNewSettingsProfile";
            this.tsBtnNewSettingsProfile.Click += new System.EventHandler(this.tsBtnNewSettingsProfile_Click);
            // 
            // tsBtnCopySettingsProfile
            // 
            this.tsBtnCopySettingsProfile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsBtnCopySettingsProfile.Image = global::FCproExplorerExtension.Properties.Resources.copy;
            resources.ApplyResources(this.tsBtnCopySettingsProfile, "tsBtnCopySettingsProfile");
            this.tsBtnCopySettingsProfile.Name = "tsBtnCopySettingsProfile";
            this.tsBtnCopySettingsProfile.Click += new System.EventHandler(this.tsBtnCopySettingsProfile_Click);
            // 
            // tsBtnRenameSettingsProfile
            // 
            this.tsBtnRenameSettingsProfile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsBtnRenameSettingsProfile.Image = global::FCproExplorerExtension.Properties.Resources.pencil;
            resources.ApplyResources(this.tsBtnRenameSettingsProfile, "tsBtnRenameSettingsProfile");
            this.tsBtnRenameSettingsProfile.Name = "tsBtnRenameSettingsProfile";
            this.tsBtnRenameSettingsProfile.Click += new System.EventHandler(this.tsBtnRenameSettingsProfile_Click);
            // 
            // tsBtnDeleteSettingsProfile
            // 
            this.tsBtnDeleteSettingsProfile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsBtnDeleteSettingsProfile.Image = global::FCproExplorerExtension.Properties.Resources.delete;
            resources.ApplyResources(this.tsBtnDeleteSettingsProfile, "tsBtnDeleteSettingsProfile");
            this.tsBtnDeleteSettingsProfile.Name = "tsBtnDeleteSettingsProfile";
            this.tsBtnDeleteSettingsProfile.Click += new System.EventHandler(this.tsBtnDeleteSettingsProfile_Click);
            // 
            // toolStripDropDownButtonLanguage
            // 
            this.toolStripDropDownButtonLanguage.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripDropDownButtonLanguage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripDropDownButtonLanguage.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.oSLanguageToolStripMenuItem,
            this.germanToolStripMenuItem,
            this.englishToolStripMenuItem});
            this.toolStripDropDownButtonLanguage.Image = global::FCproExplorerExtension.Properties.Resources.user_earth;
            resources.ApplyResources(this.toolStripDropDownButtonLanguage, "toolStripDropDownButtonLanguage");
            this.toolStripDropDownButtonLanguage.Name = "toolStripDropDownButtonLanguage";
            // 
            // oSLanguageToolStripMenuItem
            // 
            this.oSLanguageToolStripMenuItem.Name = "oSLanguageToolStripMenuItem";
            resources.ApplyResources(this.oSLanguageToolStripMenuItem, "oSLanguageToolStripMenuItem");
            this.oSLanguageToolStripMenuItem.Click += new System.EventHandler(this.oSLanguageToolStripMenuItem_Click);
            // 
            // germanToolStripMenuItem
            // 
            this.germanToolStripMenuItem.Name = "germanToolStripMenuItem";
            resources.ApplyResources(this.germanToolStripMenuItem, "germanToolStripMenuItem");
            this.germanToolStripMenuItem.Click += new System.EventHandler(this.germanToolStripMenuItem_Click);
            // 
            // englishToolStripMenuItem
            // 
            this.englishToolStripMenuItem.Name = "englishToolStripMenuItem";
            resources.ApplyResources(this.englishToolStripMenuItem, "englishToolStripMenuItem");
            this.englishToolStripMenuItem.Click += new System.EventHandler(this.englishToolStripMenuItem_Click);
            // 
            // tsLblDescription
            // 
            this.tsLblDescription.Name = "tsLblDescription";
            resources.ApplyResources(this.tsLblDescription, "tsLblDescription");
            // 
            // tsTxtDescription
            // 
            this.tsTxtDescription.Name = "tsTxtDescription";
            resources.ApplyResources(this.tsTxtDescription, "tsTxtDescription");
            // 
            // ConfigSettings
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.toolStripProfileSettings);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.tabControl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConfigSettings";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ConfigSettings_FormClosing);
            this.LocationChanged += new System.EventHandler(this.ConfigSettings_LocationChanged);
            this.SizeChanged += new System.EventHandler(this.ConfigSettings_SizeChanged);
            this.ctm.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
            this.tabPageFCProLogin.ResumeLayout(false);
            this.tabPageFCProLogin.PerformLayout();
            this.tsrLoginProfiles.ResumeLayout(false);
            this.tsrLoginProfiles.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.updReconnectTimes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.updTimeout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.updDefaultPriority)).EndInit();
            this.tabPageProcessingSettings.ResumeLayout(false);
            this.tabPageProcessingSettings.PerformLayout();
            this.tabPageLog.ResumeLayout(false);
            this.tabPageLog.PerformLayout();
            this.tabPageAbout.ResumeLayout(false);
            this.tabPageAbout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureAbout)).EndInit();
            this.toolStripProfileSettings.ResumeLayout(false);
            this.toolStripProfileSettings.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
