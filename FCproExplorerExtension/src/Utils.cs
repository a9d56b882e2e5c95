/*
 * Shared static helpers used across the extension: message boxes captioned with AppTitle, the XOR
 * transform used on stored passwords, a folder picker that turns mapped drive paths into network
 * paths through WNetGetConnection, collision-free file names, replacement of invalid path
 * characters, appending CSV-like log lines, and setting the thread UI culture.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace FCproExplorerExtension
{
    public class Utils
    {
        #region Properties

        /// <summary>
        /// Caption for every message box shown by this class; it starts empty until assigned.
        /// </summary>
        public static string AppTitle { get; set; }

        #endregion

        static Utils()
        {
            AppTitle = "";
        }

        /// <summary>
        /// Win32 call that returns 0 on success and writes the network path behind a drive name
        /// such as "Z:" into remoteName. length carries the buffer size in characters.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("mpr.dll", EntryPoint = "WNetGetConnection", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true)]
        public static extern int WNetGetConnection(
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPTStr)] string localName,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPTStr)] System.Text.StringBuilder remoteName,
            ref int length);



        /// <summary>
        /// Checks if the entered display name for an item is unique.
        /// </summary>
        /// <param name="name">Item name.</param>
        /// <param name="names">Array of names.</param>
        /// <returns></returns>
        public static bool CheckName(string name, string[] names)
        {
            // Compares names without their folder and extension, ignoring case, so "a.pdf"
            // collides with "A.docx". Returns true (unique) for an empty name or a null or empty
            // list.
            if (!String.IsNullOrEmpty(name) && names != null && names.Length> 0) foreach (string displayName in names) if (Path.GetFileNameWithoutExtension(displayName).ToLower() == Path.GetFileNameWithoutExtension(name).ToLower()) return false;

            return true;
        }

        /// <summary>
        /// Crypt text.
        /// </summary>
        public static string Crypt(string text, string key)
        {
            string crypted = "";
            int keyLength = key.Length;

            // Each character is XORed with the key character at the same position modulo the key
            // length; with a 4-character key, index 5 uses key[1]. Running the result through
            // again with the same key gives back the input.
            for (int i = 0; i < text.Length; i++) crypted += (char)(text[i] ^ key[i % keyLength]);

            return crypted;
        }

        /// <summary>
        /// Displays the given message.
        /// </summary>
        public static void DisplayMessage(string message)
        {
            MessageBox.Show(message, AppTitle);
        }

        /// <summary>
        /// Displays the given message.
        /// </summary>
        public static void DisplayError(string error, Exception ex)
        {
            string errorToShow = error;
            // Adds the message and stack trace of the exception and of each InnerException in
            // turn; with a null exception only the given text is shown.
            while (ex != null) 
            {
                errorToShow += "\r\n" + ex.Message + "\r\n" + ex.StackTrace;
                ex = ex.InnerException;
            }
            MessageBox.Show(errorToShow, AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static bool AskYesNo(string question, MessageBoxDefaultButton defaultButton)
        {
            return MessageBox.Show(question, AppTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question, defaultButton) == DialogResult.Yes;
        }


        /// <summary>
        ///  Gets network path from location connected.
        /// </summary>
        /// <param name="originalPath">Mapped Path.</param>
        /// <returns></returns>
        private static string GetUNCPath(string originalPath)
        {
            StringBuilder sb = new StringBuilder(512);
            int size = sb.Capacity;

            // Only paths of the form "X:" followed by more characters are looked up. Local drives,
            // lookup failures and other paths such as UNC paths are returned unchanged.
            if (originalPath.Length > 2 && originalPath[1] == ':')
            {
                char c = originalPath[0];
                if (c >= 'a' && c <= 'z' || (c >= 'A' && c <= 'Z'))
                {
                    int error = WNetGetConnection(originalPath.Substring(0, 2), sb, ref size);
                    if (error == 0)
                    {
                        string unc = sb.ToString().TrimEnd();
                        // The full path minus its root is the part after the drive. For "Z:\docs"
                        // on a drive mapped to "\\server\share" this gives "docs", and the result
                        // is "\\server\share\docs".
                        string pathSuffix = Path.GetFullPath(originalPath).Substring(Path.GetPathRoot(originalPath).Length);

                        return Path.Combine(unc, pathSuffix);
                    }
                }
            }
            return originalPath;
        }

        /// <summary>
        /// Shows a folder browser dialog and returns the selected folder.
        /// </summary>
        /// <param name="initialFolder">Folder selected when the dialog opens.</param>
        private static string SelectFolder(string initialFolder)
        {
            using (FolderBrowserDialog fd = new FolderBrowserDialog())
            {
                if (!String.IsNullOrEmpty(initialFolder) && Directory.Exists(initialFolder)) fd.SelectedPath = initialFolder;

                // Cancel gives an empty string, which ProcessSelectedFolder treats as "leave the
                // text box unchanged".
                if (fd.ShowDialog() != DialogResult.OK) return "";

                return GetUNCPath(fd.SelectedPath);
            }
        }

        /// <summary>
        /// Select a folder to process files.
        /// </summary>
        public static void ProcessSelectedFolder(TextBox tx)
        {
            string folderName = SelectFolder(tx.Text);
            if (String.IsNullOrEmpty(folderName)) return;

            tx.Text = folderName;
        }

        /// <summary>
        /// Get unique filename from file path
        /// </summary>
        public static string GetUniqueFilename(string filePath, string destinationFolderPath)
        {
            // When there is no collision, or the folder is missing or empty, filePath is returned
            // exactly as given. Only a renamed result is placed in destinationFolderPath.
            string newFilename = filePath;

            try
            {
                if (!String.IsNullOrEmpty(destinationFolderPath) && Directory.Exists(destinationFolderPath))
                {
                    string[] filesNames = Directory.GetFiles(destinationFolderPath, "*.*");
                    if (filesNames != null && filesNames.Length > 0)
                    {
                        bool unique = CheckName(filePath, filesNames);
                        if (!unique)
                        {
                            // Exists filename destination folder
                            int count = 1;
                            while (true)
                            {
                                // Example: for "report.pdf" where "report.pdf" and "report
                                // (1).pdf" exist, count 1 collides and count 2 gives "report
                                // (2).pdf". Collisions ignore the extension, so an existing
                                // "report.docx" also forces a suffix.
                                newFilename = Path.Combine(destinationFolderPath, Path.GetFileNameWithoutExtension(filePath) + " (" + count.ToString() + ")" + Path.GetExtension(filePath));
                                unique = CheckName(newFilename, filesNames);
                                if (unique) break;

                                count += 1;
                            }
                        }
                    }
                }
            }
            catch { }

            return newFilename;
        }

        /// <summary>
        /// Replace invalid chars from path.
        /// </summary>
        /// <param name="systemFileName">Path to check.</param>
        /// <param name="isFolder">IF TRUE it's a folder, is FALSE it's a file.</param>
        /// <param name="replacement">Replace invalid chars to.</param>
        public static string ReplaceInvalidChars(string systemFileName, bool isFolder, string replacement = "_")
        {
            if (!String.IsNullOrEmpty(systemFileName))
            {
                try
                {
                    // Forward slashes become backslashes first. For a folder the backslash is then
                    // kept as a separator, but other invalid file name characters, including ':',
                    // are still replaced, so "C:\x" becomes "C_\x".
                    systemFileName = systemFileName.Replace('/', '\\');
                    char[] invalids = Path.GetInvalidFileNameChars();
                    foreach (char inv in invalids)
                    {
                        if (!isFolder || (isFolder && inv != '\\')) systemFileName = systemFileName.Replace(inv.ToString(), replacement);
                    }
                }
                catch { }
            }
            return systemFileName;
        }

        /// <summary>
        /// Write log line.
        /// </summary>
        /// <param name="isError">Is an error line.</param>
        /// <param name="message">Message line.</param>
        public static void WriteLog(bool isError, string message, DateTime date, string destinationLogFolder, string destinationLogFilename, bool createLog)
        {
            // Nothing is written when logging is off or when either the folder or the file name is
            // empty.
            if ((String.IsNullOrEmpty(destinationLogFolder) || String.IsNullOrEmpty(destinationLogFilename)) || !createLog) return;

            try
            {
                string extensionFilename = Path.GetExtension(destinationLogFilename).ToLower();
                // A ".txt" extension is added only when the file name has none, so "log" becomes
                // "log.txt" while "log.csv" stays as it is.
                string fullPath = Path.Combine(destinationLogFolder, destinationLogFilename + (extensionFilename == "" ? ".txt" : ""));

                if (!Directory.Exists(destinationLogFolder))
                {
                    try
                    {
                        Directory.CreateDirectory(destinationLogFolder);
                    }
                    catch { }
                }

                // Appends one UTF-8 line in the form "date";"OK" or "ERROR";message, with leading
                // and trailing CR/LF removed from the message; the message itself is not quoted,
                // and any failure is ignored.
                File.AppendAllText(fullPath, "\"" + date.ToString() + "\";\"" + (!isError ? "OK" : "ERROR") + "\";"+ message.Trim('\r', '\n') + "\r\n", Encoding.UTF8);
            }
            catch { }
        }

        /// <summary>
        /// Set thread language to current language.
        /// </summary>
        public static void SetThreadLanguage()
        {
            try
            {
                // Resource strings looked up on this thread afterwards follow the installed UI
                // language; if the culture cannot be created, the current one is kept.
                System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(System.Globalization.CultureInfo.InstalledUICulture.Name);
            }
            catch { }
        }
    }
}
