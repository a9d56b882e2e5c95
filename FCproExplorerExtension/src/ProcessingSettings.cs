/*
 * Holds one named processing profile and the login profile it points to, stores both as XML
 * attribute files under the local application data folder, and opens a WCF client to the
 * conversion service. The constructor runs GetSettings and then ConnectClient, so a new instance
 * reads or first creates its profile file, follows SelectedLoginProfile into a separate login
 * file, and connects with those values. The two files are linked only through the
 * SelectedLoginProfile attribute: writing a profile also rewrites its login file, and reading a
 * profile also reads its login. Connection results are left in the public Client, FCProProfiles
 * and IsConnected fields.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using FCproExplorerExtension.Properties;
using FCproExplorerExtension.ServiceReference1;

namespace FCproExplorerExtension
{
    public class ProcessingSettings
    {
        /// <summary>
        /// Resolved once when the type is first used, and shared by every instance.
        /// </summary>
        private static string localAppPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
        private static string myDocumentsPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

        /// <summary>
        /// Each processing profile is stored here as "&lt;ProfileName&gt;.xml" with a
        /// CONFIG_SETTINGS root element.
        /// </summary>
        private static string settingsProfilesFolder = Path.Combine(ProcessingSettings.localAppPath, "FCproExplorerExtension\\Profiles");
        /// <summary>
        /// Each login profile is stored here as "&lt;name&gt;.xml" with an FCPRO_LOGIN root element
        /// that holds server, user, password and service profile attributes.
        /// </summary>
        private static string loginProfilesFolder  = Path.Combine(ProcessingSettings.localAppPath, "FCproExplorerExtension\\LoginProfiles");

        /// <summary>
        /// Default for ProcessedFolder, and the fallback used when a loaded ProcessedFolder
        /// attribute is empty.
        /// </summary>
        private static string processedDefaultFolder = Path.Combine(ProcessingSettings.myDocumentsPath, "FCproExplorerExtension\\Processed");

        /// <summary>
        /// Default for DestinationLogFolder, and the fallback used when a loaded
        /// DestinationLogFolder attribute is empty.
        /// </summary>
        private static string logDefaultFolder = Path.Combine(ProcessingSettings.myDocumentsPath, "FCproExplorerExtension\\Log");

        #region Properties
        /// <summary>
        /// Current selected login Profile, that is binded to the login settings.
        /// </summary>
        public string SelectedLoginProfile
        {
            get
            {
                return this.selectedLoginProfile;
            }
            set
            {
                this.selectedLoginProfile = value;
            }
        }

        /// <summary>
        /// FCPro server Url.
        /// </summary>
        public string URL
        {
            get
            {
                return this.url;
            }
            set
            {
                this.url = value;
            }
        }

        /// <summary>
        /// Credential value used to login to FCPro Service.
        /// </summary>
        public string Username
        {
            get
            {
                return this.username;
            }
            set
            {
                this.username = value;
            }
        }

        /// <summary>
        /// Credential value used to login to FCPro Service.
        /// </summary>
        public string Password
        {
            get
            {
                return this.password;
            }
            set
            {
                this.password = value;
            }
        }

        /// <summary>
        /// Stored in the login file rather than the processing profile file, defaults to "default",
        /// and falls back to that value if the attribute value comes back null.
        /// </summary>
        public string FCProProfile
        {
            get
            {
                return this.fCProProfile;
            }
            set
            {
                this.fCProProfile = value;
            }
        }

        /// <summary>
        /// Value setting the priority of the conversion to be passed to the service.
        /// </summary>
        public int Priority
        {
            // Written to and read from the FCProPriority attribute as decimal text; no range is
            // enforced here.
            get
            {
                return this.priority;
            }
            set
            {
                this.priority = value;
            }
        }

        /// <summary>
        /// Timeout to connect.
        /// </summary>
        public int Timeout
        {
            // Minutes. When the client is built it is split into hours and minutes, so 90 becomes
            // a span of 1 hour 30 minutes.
            get
            {
                return this.timeout;
            }
            set
            {
                this.timeout = value;
            }
        }

        /// <summary>
        /// Values of reconnections that if connection fail, re try connection.
        /// </summary>
        public int ReconnectTimes
        {
            // Number of extra attempts after the first one, so the default of 3 allows up to 4
            // connection attempts in one ConnectClient round.
            get
            {
                return this.reconnectTimes;
            }
            set
            {
                this.reconnectTimes = value;
            }
        }

        /// <summary>
        /// If TRUE stores the processed files to the source file folder, so same foldder is used.
        /// </summary>
        public bool UseSourceFolder
        {
            get
            {
                return this.useSourceFolder;
            }
            set
            {
                this.useSourceFolder = value;
            }
        }

        /// <summary>
        /// Processed folder if 'useSourceFolder' is FALSE.
        /// </summary>
        public string ProcessedFolder
        {
            get
            {
                return this.processedFolder;
            }
            set
            {
                this.processedFolder = value;
            }
        }

        /// <summary>
        /// If TRUE no user actons, this is passed to the FPRO Server.
        /// </summary>
        public bool ProcessingProgressbar
        {
            get
            {
                return this.processingProgressbar;
            }
            set
            {
                this.processingProgressbar = value;
            }
        }

        /// <summary>
        /// If TRUE close status dialog that shows percentaje progression.
        /// </summary>
        public bool CloseStatus
        {
            get
            {
                return this.closeStatus;
            }
            set
            {
                this.closeStatus = value;
            }
        }

        /// <summary>
        /// If TRUE create Log File.
        /// </summary>
        public bool CreateLog
        {
            get
            {
                return this.createLog;
            }
            set
            {
                this.createLog = value;
            }
        }

        /// <summary>
        /// The destination file folder to create Log File, if not value - not create.
        /// </summary>
        public string DestinationLogFolder
        {
            get
            {
                return this.destinationLogFolder;
            }
            set
            {
                this.destinationLogFolder = value;
            }
        }

        /// <summary>
        /// The destination file filename to create Log File, if not value - not create.
        /// </summary>
        public string DestinationLogFilename
        {
            get
            {
                return this.destinationLogFilename;
            }
            set
            {
                this.destinationLogFilename = value;
            }
        }

        /// <summary>
        /// Description of the profile, just for information.
        /// </summary>
        public string DescriptionProfile
        {
            get
            {
                return this.descriptionProfile;
            }
            set
            {
                this.descriptionProfile = value;
            }
        }

        /// <summary>
        /// TRUE when a user name, a password and a server URL are set, so a connection can be tried.
        /// </summary>
        private bool LoginSet
        {
            get
            {
                return !string.IsNullOrEmpty(username) && !String.IsNullOrEmpty(this.password) && !String.IsNullOrEmpty(url);
            }
        }

        #endregion

        #region Variables
        // Selected login Input Box value
        private string selectedLoginProfile = Resources.defaultLoginProfile;

        // Credential value to login to FCPro service.
        private string url = "";
        /// <summary>
        /// Replaced only when the login file has the matching attribute, so a missing attribute
        /// keeps whatever value was there before.
        /// </summary>
        private string username = "";
        private string password= "";
        private string fCProProfile = "default";

        // Value of the conversíon priority.
        private int priority = 5;

        // Value of the time to conversion out con timeout exception, value in minutes.
        private int timeout = 10;

        // Values of reconnection times if the first try to connect fails.
        private int reconnectTimes = 3;

        // Setting if it savesin the same source folder or is has to store in another one.
        private bool useSourceFolder = true;

        // Folder to store files after processing if 'useSourceFolder' is FALSE.
        private string processedFolder = processedDefaultFolder;

        // Setting if no user interaction on FCPro.
        private bool processingProgressbar = true;

        // Setting if showing the status and close it after job is done.
        private bool closeStatus = false;

        // Setting if create a Log.
        private bool createLog = true;
        
        // Folder to store Log file after processing.
        private string destinationLogFolder = logDefaultFolder;

        // Filename of the Log file.
        private string destinationLogFilename = "log.txt";

        // Description of the profile, only to show in the interface.
        private string descriptionProfile = "";

        /// <summary>
        /// File name, without ".xml", of the processing profile. GetSettings and SaveSettings
        /// rebuild the path from it each time, so changing it before those calls moves them to
        /// another file.
        /// </summary>
        public string ProfileName = "Default";
        /// <summary>
        /// Full path of the current profile file, recomputed from ProfileName before each read or
        /// write.
        /// </summary>
        private string xmlConfigSettings = "";
        /// <summary>
        /// Null means not connected. InitClient builds a new client only when this is null;
        /// otherwise it just probes the existing one.
        /// </summary>
        public ServiceReference1.FileConverterProService2Client Client = null;


        #endregion

        /// <summary>
        /// Server-side settings profiles from the last successful connection. It can stay null even
        /// when connected if that query fails.
        /// </summary>
        public ServiceReference1.EngineSettings[] FCProProfiles = null;
        public bool IsConnected = false;
        
        /// <summary>
        /// Counts attempts in the current connection round and is reset to 0 on success or when the
        /// retry loop ends.
        /// </summary>
        private int countReconnect = 0;
        /// <summary>
        /// True while a retry loop is running, so the nested ConnectClient calls it makes do not
        /// start loops of their own.
        /// </summary>
        private bool maskTestConnect = false;

        /// <summary>
        /// Valid server certificate to connect.
        /// </summary>
        private static bool RemoteCertValidation(Object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            // Accepts a server certificate only when the platform reported no SSL policy errors
            // for it.
            return sslPolicyErrors == SslPolicyErrors.None;
        }
        
        /// <summary>
        /// profileName must not be null because its Length is read; an empty name keeps "Default".
        /// Settings are loaded before connecting because the connection uses the loaded url,
        /// credentials, timeout and retry count.
        /// </summary>
        public ProcessingSettings(string profileName)
		{
            // ServicePointManager is process-wide, so this callback applies to every HTTPS
            // connection the process makes through it, not just to this instance.
            ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(RemoteCertValidation);

            // Get profile.
            if (profileName.Length > 0) this.ProfileName = profileName;

            // Get XML config filename
            xmlConfigSettings = Path.Combine(settingsProfilesFolder, this.ProfileName + ".xml");

            // Get XML settings
            GetSettings();

            // Connect to FCPro Server
            if (!ConnectClient()) Utils.DisplayError(Resources.connectFailed, null);
		}

        /// <summary>
        /// Save login data
        /// </summary>
        /// <param name="loginSettings">Node Xml where to store data.</param>
        private void SaveLogin(XmlElement loginSettings)
        {
            // Writes the four login attributes onto the given element. A null element is ignored,
            // and any exception is swallowed, which can leave only some attributes written.
            try
            {
                if (loginSettings != null)
                {
                    XmlAttribute xa = loginSettings.OwnerDocument.CreateAttribute("FCProServer");
                    xa.Value = this.url;
                    loginSettings.Attributes.Append(xa);

                    xa = loginSettings.OwnerDocument.CreateAttribute("FCProUser");
                    xa.Value = this.username;
                    loginSettings.Attributes.Append(xa);
                    
                    xa = loginSettings.OwnerDocument.CreateAttribute("FCProPass");
                    // Crypt XORs each character with the key, so the GetLoginSettings call with
                    // the same key turns the stored value back into the password.
                    xa.Value = Utils.Crypt(this.password, "CRYPT_KEY_PLACEHOLDER");
                    loginSettings.Attributes.Append(xa);

                    xa = loginSettings.OwnerDocument.CreateAttribute("FCProProfile");
                    xa.Value = this.fCProProfile;
                    loginSettings.Attributes.Append(xa);
                }
            }
            catch { }
        }

        /// <summary>
        /// Get login settings from XML profile.
        /// </summary>
        /// <param name="selectedLoginProfile"></param>
        public void GetLoginSettings(string selectedLoginProfile)
        {
            // Loads the named login file into the url, username, password and fCProProfile fields.
            // If the file is missing or cannot be parsed, or an attribute is absent, the current
            // values are kept.
            XmlElement loginSettings = null;
            string xmlLogin = Path.Combine(loginProfilesFolder, selectedLoginProfile + ".xml");

            if (File.Exists(xmlLogin))
            {
                try
                {
                    XmlDocument xdoc = new XmlDocument();
                    xdoc.Load(xmlLogin);
                    loginSettings = xdoc.DocumentElement;
                }
                catch { }
            }

            try
            {
                if (loginSettings != null)
                {
                    if (loginSettings.HasAttribute("FCProServer"))
                    {
                        url = loginSettings.Attributes["FCProServer"].Value;
                        if (url == null) url = "";
                    }

                    if (loginSettings.HasAttribute("FCProUser"))
                    {
                        username = loginSettings.Attributes["FCProUser"].Value;
                        if (username == null) username = "";
                    }

                    if (loginSettings.HasAttribute("FCProPass"))
                    {
                        // Same Crypt call and key as SaveLogin, which reverses the XOR and
                        // restores the plain password.
                        password = Utils.Crypt(loginSettings.Attributes["FCProPass"].Value, "CRYPT_KEY_PLACEHOLDER");
                    }

                    if (loginSettings.HasAttribute("FCProProfile"))
                    {
                        fCProProfile = loginSettings.Attributes["FCProProfile"].Value;
                        if (fCProProfile == null) fCProProfile = "default";
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Save login settings profile to XML profile.
        /// </summary>
        /// <param name="selectedLoginProfile">Login profile name saving.</param>
        public void SaveLoginSettings(string selectedLoginProfile)
        {
            // An empty name is skipped. Otherwise the login file is replaced by a new document
            // whose one FCPRO_LOGIN element holds the current login fields.
            if (selectedLoginProfile.Length > 0)
            {
                string xmlLogin = Path.Combine(loginProfilesFolder, selectedLoginProfile + ".xml");

                if (!Directory.Exists(loginProfilesFolder))
                {
                    try
                    {
                        // A failure here is ignored; the Save below then fails and reports the
                        // error through DisplayError.
                        Directory.CreateDirectory(loginProfilesFolder);
                    }
                    catch { }
                }

                try
                {
                    XmlDocument xd = new XmlDocument();
                    XmlElement configSettings = xd.CreateElement("FCPRO_LOGIN");

                    xd.AppendChild(configSettings);
                    SaveLogin(configSettings);
                    xd.Save(xmlLogin);
                }
                catch (Exception ex)
                {
                    Utils.DisplayError("", ex);
                }
            }
        }

        /// <summary>
        /// Gets settings from profile, from xml file.
        /// </summary>
        public void GetSettings()
        {
            // Reads the profile file if it exists. Otherwise it writes one from the current
            // defaults and reads it back, so later calls always find a file when the folder is
            // writable.
            xmlConfigSettings = Path.Combine(settingsProfilesFolder, this.ProfileName + ".xml");

            if (File.Exists(xmlConfigSettings))
            {
                try
                {
                    XmlDocument xdoc = new XmlDocument();
                    xdoc.Load(xmlConfigSettings);
                    XmlElement configSettingsXml = xdoc.DocumentElement;
                    // Any load or parse error is swallowed, leaving the fields at their previous
                    // or default values.
                    GetSettingsFromXml(configSettingsXml);
                }
                catch {}
            }
            else
            {
                // Loading the existing login first matters because writing the defaults below also
                // rewrites the login file from the current fields; without this, a stored login
                // would be replaced with empty values.
                string xmlLogin = Path.Combine(loginProfilesFolder, selectedLoginProfile + ".xml");

                if (File.Exists(xmlLogin)) GetLoginSettings(selectedLoginProfile);

                if (!Directory.Exists(Path.GetDirectoryName(xmlConfigSettings)))
                {
                    try
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(xmlConfigSettings));
                    }
                    catch { }
                }

                // Save XML
                try
                {
                    XmlDocument xd = new XmlDocument();
                    XmlElement configSettings = xd.CreateElement("CONFIG_SETTINGS");

                    xd.AppendChild(configSettings);
                    // Also saves the login file through SaveLoginSettings, as a side effect.
                    SaveSettingsToXml(xd, configSettings);
                    xd.Save(xmlConfigSettings);

                    if (File.Exists(xmlConfigSettings))
                    {
                        // Reading the new file back runs the same path as a normal load, including
                        // GetLoginSettings.
                        xd.Load(xmlConfigSettings);
                        XmlElement configSettingsXml = xd.DocumentElement;
                        GetSettingsFromXml(configSettingsXml);
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Saves settings from profile, to xml file.
        /// </summary>
        public void SaveSettings()
        {
            // Overwrites the profile file with every current field. Because SaveSettingsToXml
            // calls SaveLoginSettings, the selected login file is rewritten as well.
            xmlConfigSettings = Path.Combine(settingsProfilesFolder, this.ProfileName + ".xml");

            if (!Directory.Exists(Path.GetDirectoryName(xmlConfigSettings)))
            {
                try
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(xmlConfigSettings));
                }
                catch { }
            }

            try
            {
                XmlDocument xd = new XmlDocument();
                XmlElement configSettings = xd.CreateElement("CONFIG_SETTINGS");

                xd.AppendChild(configSettings);
                SaveSettingsToXml(xd, configSettings);
                xd.Save(xmlConfigSettings);
            }
            catch (Exception ex)
            {
                Utils.DisplayError("", ex);
            }
        }

        /// <summary>
        /// Gets settings from XML config settings.
        /// </summary>
        /// <param name="configSettings">XML node to all config settings.</param>
        /// <returns></returns>
        public ProcessingSettings GetSettingsFromXml(XmlElement configSettings)
        {
            // Applies each attribute that is present and leaves absent ones unchanged. A single
            // try covers all of them, so a bad value, such as non-numeric FCProTimeout text, stops
            // the attributes after it from being read while those before it stay applied.
            try
            {
                if (configSettings.HasAttribute("SelectedLoginProfile"))
                {
                    selectedLoginProfile = configSettings.Attributes["SelectedLoginProfile"].Value;
                    if (String.IsNullOrEmpty(selectedLoginProfile)) selectedLoginProfile = Resources.defaultLoginProfile;
                }

                // Runs even when the attribute is absent, and then loads the login named by the
                // current selectedLoginProfile.
                GetLoginSettings(selectedLoginProfile);

                if (configSettings.HasAttribute("FCProPriority")) priority = Int32.Parse(configSettings.Attributes["FCProPriority"].Value);

                if (configSettings.HasAttribute("FCProTimeout")) timeout = Int32.Parse(configSettings.Attributes["FCProTimeout"].Value);

                if (configSettings.HasAttribute("ReconnectTimes")) reconnectTimes = Int32.Parse(configSettings.Attributes["ReconnectTimes"].Value);

                // bool.Parse accepts "True"/"False" in any case, which matches what bool.ToString
                // writes in SaveSettingsToXml.
                if (configSettings.HasAttribute("UseSourceFolder")) useSourceFolder = bool.Parse(configSettings.Attributes["UseSourceFolder"].Value);

                if (configSettings.HasAttribute("ProcessedFolder"))
                {
                    processedFolder = configSettings.Attributes["ProcessedFolder"].Value;
                    if (String.IsNullOrEmpty(processedFolder)) processedFolder = processedDefaultFolder;
                }

                if (configSettings.HasAttribute("ProcessingProgressbar")) processingProgressbar = bool.Parse(configSettings.Attributes["ProcessingProgressbar"].Value);

                if (configSettings.HasAttribute("CloseStatus")) closeStatus = bool.Parse(configSettings.Attributes["CloseStatus"].Value);

                if (configSettings.HasAttribute("CreateLog"))
                {
                    createLog = bool.Parse(configSettings.Attributes["CreateLog"].Value);
                }

                if (configSettings.HasAttribute("DestinationLogFolder"))
                {
                    destinationLogFolder = configSettings.Attributes["DestinationLogFolder"].Value;
                    if (String.IsNullOrEmpty(destinationLogFolder)) destinationLogFolder = logDefaultFolder;
                }

                if (configSettings.HasAttribute("DestinationLogFilename"))
                {
                    destinationLogFilename = configSettings.Attributes["DestinationLogFilename"].Value;
                    if (String.IsNullOrEmpty(destinationLogFilename)) destinationLogFilename = "log.txt";
                }

                if (configSettings.HasAttribute("DescriptionProfile"))
                {
                    descriptionProfile = configSettings.Attributes["DescriptionProfile"].Value;
                    if (String.IsNullOrEmpty(descriptionProfile)) descriptionProfile = "";
                }

            }
            catch { }
            // Returns the same instance so the call can be chained; it gives no sign of whether
            // parsing succeeded.
            return this;
        }


        /// <summary>
        /// Saves settings from XML config settings.
        /// </summary>
        /// <param name="configSettings">XML node to store all config settings.</param>
        /// <returns></returns>
        private XmlElement SaveSettingsToXml(XmlDocument xd, XmlElement configSettings)
        {
            // Adds one attribute per setting to the given element. Exceptions are swallowed, so
            // the element may come back only partly filled.
            try
            {
                XmlAttribute xa = xd.CreateAttribute("SelectedLoginProfile");
                xa.Value = selectedLoginProfile;
                configSettings.Attributes.Append(xa);

                // Writes the login file as soon as its name is recorded, keeping the two files in
                // step each time a profile is saved.
                SaveLoginSettings(selectedLoginProfile);

                xa = xd.CreateAttribute("FCProPriority");
                xa.Value = priority.ToString();
                configSettings.Attributes.Append(xa);

                xa = xd.CreateAttribute("FCProTimeout");
                xa.Value = timeout.ToString();
                configSettings.Attributes.Append(xa);

                xa = xd.CreateAttribute("ReconnectTimes");
                xa.Value = reconnectTimes.ToString();
                configSettings.Attributes.Append(xa);

                xa = xd.CreateAttribute("UseSourceFolder");
                xa.Value = useSourceFolder.ToString();
                configSettings.Attributes.Append(xa);

                xa = xd.CreateAttribute("ProcessedFolder");
                xa.Value = processedFolder;
                configSettings.Attributes.Append(xa);

                xa = xd.CreateAttribute("ProcessingProgressbar");
                xa.Value = processingProgressbar.ToString();
                configSettings.Attributes.Append(xa);

                xa = xd.CreateAttribute("CloseStatus");
                xa.Value = closeStatus.ToString();
                configSettings.Attributes.Append(xa);

                xa = xd.CreateAttribute("CreateLog");
                xa.Value = createLog.ToString();
                configSettings.Attributes.Append(xa);

                xa = xd.CreateAttribute("DestinationLogFolder");
                xa.Value = destinationLogFolder;
                configSettings.Attributes.Append(xa);

                xa = xd.CreateAttribute("DestinationLogFilename");
                xa.Value = destinationLogFilename;
                configSettings.Attributes.Append(xa);

                xa = xd.CreateAttribute("DescriptionProfile");
                xa.Value = descriptionProfile;
                configSettings.Attributes.Append(xa);
            }
            catch { }
            return configSettings;
        }

        /// <summary>
        /// Connect to client.
        /// </summary>
        /// <param name="userName">User Name</param>
        /// <param name="password">Password</param>
        /// <param name="url">Url server</param>
        /// <param name="timeout">Timeout to connect, in minutes</param>
        private void InitClient(string userName, string password, string url, int timeout)
        {
            // Init WCF client
            try
            {
                // A new client is configured only when none exists; an existing client is reused
                // as is, and only the probe call below runs for it.
                if (Client == null)
                {
                    string bindingType = "basicHttpBindingSSL_IFileConverterProService2";

                    // The string names an endpoint configuration that WCF looks up in the
                    // application configuration file.
                    Client = new ServiceReference1.FileConverterProService2Client(bindingType);

                    // Set URL service
                    Client.Endpoint.Address = new System.ServiceModel.EndpointAddress(url);

                    // Set Timeout time to connect to FCPro Service
                    TimeSpan time = new TimeSpan(timeout / 60, timeout % 60, 0);
                    // Example: timeout 10 gives TimeSpan(0, 10, 0), ten minutes for both sending
                    // and receiving.
                    Client.Endpoint.Binding.SendTimeout = time;
                    Client.Endpoint.Binding.ReceiveTimeout = time;                  
                    
                    // Login to server
                    Client.ClientCredentials.UserName.UserName = userName;
                    Client.ClientCredentials.UserName.Password = password;
                }

                // The server version call is used only as a connectivity probe. Any failure here
                // or during setup ends in the catch.
                Client.GetServerVersion();
            }
            catch
            {
                // Callers treat a null Client as a failed connection, so no exception reaches them
                // from this method.
                Client = null;
            }
        }
        
        /// <summary>
        /// Connect to FCPro Server Service.
        /// </summary>
        /// <returns>Client connection.</returns>
        private FileConverterProService2Client ConnectToFCServer()
        {
            // Cleared first so that InitClient builds a fresh client with the current settings
            // instead of probing an old one.
            Client = null;
            string userName = "";
            string password = "";
            string urlSecure = "";
            int urlTimeout = 10;

            if (!string.IsNullOrEmpty(url))
            {
                if (url.StartsWith("https://"))
                {
                    userName = username;
                    password = this.password;
                    urlSecure = url;
                    urlTimeout = timeout;
                }
            }

            // FCPro settings
            if (LoginSet)
            {
                // InitClient catches its own errors, so this handler shows an error only if
                // something escapes it.
                try
                {
                    InitClient(userName, password, urlSecure, urlTimeout);
                }
                catch (Exception ex)
                {
                    Client = null;
                    Utils.DisplayError(Resources.connectFailed, ex);
                }
                // Null here means the attempt failed, which ConnectClient counts toward its
                // retries.
                return Client;
            }
            else
            {
                // Shown each time this path runs without a complete login. The retry loop in
                // ConnectClient does not run in this case because it also tests LoginSet.
                Utils.DisplayError(Resources.servicesNotConfigured, null);
                return null;
            }
        }

        /// <summary>
        /// Check connection with test timeout.
        /// </summary>
        /// <returns>IsConnected</returns>
        public bool ConnectClient()
        {
            // Returns true once a client has answered the probe. On failure the first call
            // retries, so with ReconnectTimes 3 the counter goes 1 on the first attempt, then 2, 3
            // and 4 in the loop, and the loop stops at 4; a success at any point sets IsConnected
            // and ends the loop.
            try
            {
                this.countReconnect += 1;
                Client = ConnectToFCServer();

                if (Client != null)
                {
                    // The profile list is queried only after a working client exists; its own
                    // failures give null without affecting IsConnected.
                    FCProProfiles = GetFCProProfiles();               
                }
                else
                {
                    FCProProfiles = null;
                }
            }
            catch
            {                
            }

            if (Client != null)
            {
                IsConnected = true;
                countReconnect = 0;
            }
            else
            {
                IsConnected = false;
                // Only the first call retries, and only when a connection was tried; the calls it
                // makes do not start loops of their own.
                if (!maskTestConnect)
                {
                    maskTestConnect = true;
                    // Each nested call adds one to countReconnect, which ends the loop; a missing
                    // login also ends it at once.
                    while (countReconnect < this.reconnectTimes + 1 && !IsConnected && LoginSet)
                    {
                        ConnectClient();
                    }
                    maskTestConnect = false;
                    // Reset so the next call to this method starts a fresh round with its full
                    // number of attempts.
                    countReconnect = 0;
                }
            }

            return IsConnected;
        }

        /// <summary>
        /// Get profile names from FCPro server to link.
        /// </summary>
        /// <returns>Array of profiles.</returns>
        private EngineSettings[] GetFCProProfiles()
        {
            // Returns null when there is no client or when the service call throws.
            EngineSettings[] profiles = null;
            if (Client != null)
            {
                try
                {
                        profiles = Client.GetSettingsCollection();
                }
                catch
                {
                    return null;                    
                }
            }
            return profiles;
        }
	}
}
