/*
 * Drives the tray program's settings window through its real menu items and buttons. Every test
 * runs through WithWindow, which opens the window from the tray item on the UI thread, answers
 * each dialog through a callback, and finally closes and disposes the window. The tests cover
 * adding, copying, renaming and deleting settings and login profiles, choosing profiles, testing
 * the connection, checking fields on OK, Cancel, clearing the log, the stored UI language,
 * confirming exit and keeping the window position. Profile files and registry values belong to the
 * current user, so what one test saves is still there for the next.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FCproExplorerExtension;
using Microsoft.Win32;
using Xunit;

namespace FCpro.Tests
{
    /// <summary>
    /// The tray program's jobs through ConfigSettings as Program creates it, clicking the controls
    /// that InitializeComponent wires.
    /// </summary>
    [Collection("server")]
    public class SettingsWindowTests
    {
        /// <summary>
        /// A key under HKEY_CURRENT_USER. The tests read the chosen settings profile from it as
        /// SettingsProfile and set the UI language in it as UILanguage.
        /// </summary>
        private const string RegistryKeyName = @"Software\Fabrikam Software\FCproExplorerExtension";
        /// <summary>
        /// Each settings profile is a file in this per-user folder, named after the profile with
        /// .xml added.
        /// </summary>
        private static readonly string profilesFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "FCproExplorerExtension", "Profiles");
        private readonly ServerFixture server;

        public SettingsWindowTests(ServerFixture server)
        {
            this.server = server;
        }

        /// <summary>
        /// Opens the window as the tray's "Open settings" item does, runs the test on the UI thread
        /// with every dialog answered by answer, then closes the window for good.
        /// </summary>
        private void WithWindow(Func<Form, string, DialogResult> answer, Action<ConfigSettings> test)
        {
            Ui.Run(() =>
            {
                // The window is closed inside the timer's using block, so a dialog raised while
                // closing is still answered.
                using (Timer timer = Ui.Answer(answer))
                {
                    ConfigSettings window = new ConfigSettings();
                    try
                    {
                        Click(window, "openConfigUIToolStripMenuItem");
                        test(window);
                    }
                    finally
                    {
                        // The field is private, hence reflection. Close and Dispose sit in
                        // finally, so a window never outlives its test, even a failing one.
                        typeof(ConfigSettings).GetField("closeFromMenu", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(window, true);
                        window.Close();
                        window.Dispose();
                    }
                }
            });
        }

        private static void Click(ConfigSettings window, string name)
        {
            // Controls are read by the names of the window's fields, so a renamed field breaks the
            // test only when it runs, not at compile time.
            object item = Ui.Field<object>(window, name);
            if (item is ToolStripItem)
            {
                ((ToolStripItem)item).PerformClick();
                return;
            }
            // A button on a tab page can be clicked once its page is shown.
            Button button = (Button)item;
            if (button.Parent is TabPage) ((TabControl)button.Parent.Parent).SelectedTab = (TabPage)button.Parent;
            button.PerformClick();
        }

        /// <summary>
        /// Builds an answer callback. Each Name dialog gets the next queued name and OK; any other
        /// dialog gets Yes, so confirmations such as deleting are accepted. If the queue runs out,
        /// Dequeue throws InvalidOperationException.
        /// </summary>
        private static Func<Form, string, DialogResult> Names(params string[] names)
        {
            Queue<string> queue = new Queue<string>(names);
            return (dialog, text) =>
            {
                if (dialog is Name) ((Name)dialog).NewName = queue.Dequeue();
                return dialog is Name ? DialogResult.OK : DialogResult.Yes;
            };
        }

        [Fact]
        public void SettingsProfiles_NewCopyRenameDelete()
        {
            // Three names are queued, one each for New, Copy and Rename. The delete confirmation
            // is answered Yes.
            WithWindow(Names("Alpha", "Beta", "Gamma"), window =>
            {
                Click(window, "tsBtnNewSettingsProfile");
                Assert.Equal("Alpha", window.SelectedSettingsProfile);
                // A new profile is saved to disk at once, before any OK.
                Assert.True(File.Exists(Path.Combine(profilesFolder, "Alpha.xml")));

                window.DescriptionProfile = "Alpha values";
                Click(window, "tsBtnCopySettingsProfile");
                Assert.Equal("Beta", window.SelectedSettingsProfile);
                // The description typed into the window before copying ends up in the saved Beta
                // file, so Copy takes the window's current values.
                Assert.Equal("Alpha values", new ProcessingSettings("Beta").DescriptionProfile);

                Click(window, "tsBtnRenameSettingsProfile");
                Assert.Equal("Gamma", window.SelectedSettingsProfile);
                // Renaming removes the old file, and the tray submenu lists the new name.
                Assert.False(File.Exists(Path.Combine(profilesFolder, "Beta.xml")));
                Assert.Contains(Ui.Field<ToolStripMenuItem>(window, "profilesToolStripMenuItem").DropDownItems.Cast<ToolStripItem>(), i => i.Text == "Gamma");

                Click(window, "tsBtnDeleteSettingsProfile");
                Assert.False(File.Exists(Path.Combine(profilesFolder, "Gamma.xml")));
                // Deleting removes only the selected profile, and Alpha survives.
                Assert.True(File.Exists(Path.Combine(profilesFolder, "Alpha.xml")));
            });
        }

        [Fact]
        public void TrayProfilesSubmenu_ChoosesProfile()
        {
            // The profile is created on the UI thread and saved before the window opens, so the
            // tray submenu lists Scans when the window is shown.
            ProcessingSettings scans = Ui.Run(() => new ProcessingSettings("Scans"));
            scans.DescriptionProfile = "Scanned letters";
            scans.SaveSettings();

            WithWindow(Names(), window =>
            {
                ToolStripMenuItem item = Ui.Field<ToolStripMenuItem>(window, "profilesToolStripMenuItem").DropDownItems.Cast<ToolStripMenuItem>().Single(i => i.Text == "Scans");
                // The submenu item shows the profile's description as its tooltip.
                Assert.Equal("Scanned letters", item.ToolTipText);
                item.PerformClick();

                Assert.Equal("Scans", window.SelectedSettingsProfile);
                Assert.True(item.Checked);
                Assert.Equal("Scanned letters", window.DescriptionProfile);
                // Clicking the item also records the choice in the registry, so it survives a
                // restart.
                using (RegistryKey rk = Registry.CurrentUser.OpenSubKey(RegistryKeyName))
                    Assert.Equal("Scans", rk.GetValue("SettingsProfile"));
            });
        }

        [Fact]
        public void LoginProfiles_NewCopyRenameDelete()
        {
            WithWindow(Names("Second", "Third", "Fourth"), window =>
            {
                Click(window, "toolStripButtonNewLoginProfile");
                Assert.Equal("Second", window.SelectedLoginProfile);
                // A new login profile starts with an empty URL rather than copying the current
                // one.
                Assert.Equal("", window.URL);
                Assert.True(File.Exists(Path.Combine(ServerFixture.LoginProfilesFolder, "Second.xml")));

                window.URL = "https://localhost/copied";
                Click(window, "toolStripButtonCopyLoginProfile");
                Assert.Equal("Third", window.SelectedLoginProfile);

                Click(window, "toolStripButtonRenameLoginProfile");
                Assert.Equal("Fourth", window.SelectedLoginProfile);
                Assert.False(File.Exists(Path.Combine(ServerFixture.LoginProfilesFolder, "Third.xml")));
                // Copy takes the URL typed into the window, and Rename keeps that URL in the file
                // under the new name.
                Assert.Contains("https://localhost/copied", File.ReadAllText(Path.Combine(ServerFixture.LoginProfilesFolder, "Fourth.xml")));

                Click(window, "toolStripButtonDeleteLoginProfile");
                Assert.False(File.Exists(Path.Combine(ServerFixture.LoginProfilesFolder, "Fourth.xml")));
            });
        }

        [Fact]
        public void ChoosingLoginProfile_LoadsItAndReconnects()
        {
            // Only the service path differs, so the same server answers and the connection is
            // expected to succeed.
            string otherUrl = server.Url.Replace("FileConverterProService2.svc", "other.svc");
            ServerFixture.SaveLogin("Other", otherUrl, ServerFixture.User, ServerFixture.Password);

            WithWindow(Names(), window =>
            {
                // Setting the property alone, without a click, loads the profile and points the
                // client at its URL.
                window.SelectedLoginProfile = "Other";

                Assert.Equal(otherUrl, window.URL);
                ProcessingSettings settings = Ui.Field<ProcessingSettings>(window, "processingSettings");
                Assert.True(settings.IsConnected);
                Assert.Equal(otherUrl, settings.Client.Endpoint.Address.Uri.ToString());
                // Switches back to Default so later tests start from the fixture's login.
                window.SelectedLoginProfile = "Default";
            });
        }

        [Fact]
        public void TestConnection_ListsServerProfiles_HoverShowsDescription()
        {
            List<string> messages = new List<string>();
            WithWindow((dialog, text) => { messages.Add(text); return DialogResult.OK; }, window =>
            {
                FCProLogin login = Ui.Field<FCProLogin>(window, "fcProLogin");
                // Clearing the list first proves its items come from the connection test and not
                // from loading earlier.
                login.cmbFCProProfile.Items.Clear();

                Click(window, "btnTestConnect");

                Assert.Contains(messages, m => m.Contains("Connected to the conversion server."));
                // These are the two profiles the server was started with, in the same order.
                Assert.Equal(new object[] { "Default", "Archive" }, login.cmbFCProProfile.Items.Cast<object>().ToArray());
                window.FCProProfile = "Archive";
                // OnMouseHover is protected on Control, so reflection raises the hover that sets
                // the tooltip to the chosen profile's description.
                typeof(Control).GetMethod("OnMouseHover", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(login.cmbFCProProfile, new object[] { EventArgs.Empty });
                Assert.Equal("PDF/A for archiving", Ui.Field<ToolTip>(window, "tipProfiles").GetToolTip(login.cmbFCProProfile));
            });
        }

        [Fact]
        public void Ok_ChecksFields_ThenSavesAndHides()
        {
            List<string> messages = new List<string>();
            WithWindow((dialog, text) => { messages.Add(text); return DialogResult.OK; }, window =>
            {
                string url = window.URL;
                window.URL = "";
                // An empty URL makes OK show a message and keep the window open.
                Click(window, "btnOk");
                Assert.Contains(messages, m => m.Contains("Please enter the server URL."));
                Assert.True(window.Visible);

                window.URL = url;
                window.Priority = 7;
                // The 60-character description pushes the tray text over its limit, and the window
                // cuts it to exactly 63 characters.
                window.DescriptionProfile = new string('d', 60);
                Click(window, "btnOk");
                Assert.False(window.Visible);
                Assert.Equal(63, Ui.Field<NotifyIcon>(window, "notifyIconFCProExtension").Text.Length);
                // OK saved the priority into the selected profile's file, which a new instance
                // reads back.
                Assert.Equal(7, new ProcessingSettings(window.SelectedSettingsProfile).Priority);
            });
        }

        [Fact]
        public void Cancel_Hides_TrayOpensAgain()
        {
            WithWindow(Names(), window =>
            {
                // Cancel only hides the window. The tray item then shows the same instance again.
                Click(window, "btnCancel");
                Assert.False(window.Visible);
                Click(window, "openConfigUIToolStripMenuItem");
                Assert.True(window.Visible);
            });
        }

        [Fact]
        public void ClearLog_EmptiesLogFile()
        {
            string folder = TestFolder.Create();
            File.WriteAllText(Path.Combine(folder, "run.txt"), "a line");
            WithWindow(Names(), window =>
            {
                // The folder and the file name without extension point at run.txt. The size is
                // checked after WithWindow returns, once the window is closed.
                window.DestinationLogFolder = folder;
                window.DestinationLogFilename = "run";
                Click(window, "btnClearLog");
            });
            Assert.Equal(0, new FileInfo(Path.Combine(folder, "run.txt")).Length);
        }

        [Fact]
        public void StoredGermanChoice_ShowsGerman()
        {
            // The language is stored before the window is built, so the window picks it up when it
            // is created.
            using (RegistryKey rk = Registry.CurrentUser.CreateSubKey(RegistryKeyName))
                rk.SetValue("UILanguage", "de-DE");
            try
            {
                WithWindow(Names(), window =>
                {
                    Assert.Equal("Abbrechen", Ui.Field<Button>(window, "btnCancel").Text);
                    Assert.True(Ui.Field<ToolStripMenuItem>(window, "germanToolStripMenuItem").Checked);
                    Assert.Equal("Protokoll", Ui.Field<TabPage>(window, "tabPageLog").Text);
                });
            }
            finally
            {
                // Removes the value and resets the UI thread's culture, so later tests see the
                // default texts again.
                using (RegistryKey rk = Registry.CurrentUser.CreateSubKey(RegistryKeyName))
                    rk.DeleteValue("UILanguage");
                Ui.Run(() => System.Threading.Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        [Fact]
        public void Exit_AsksFirst()
        {
            bool answerYes = false;
            // The lambda captures answerYes, so changing the variable between clicks changes the
            // answer. No leaves the window alive, and Yes disposes it.
            WithWindow((dialog, text) => answerYes ? DialogResult.Yes : DialogResult.No, window =>
            {
                Click(window, "exitToolStripMenuItem");
                Assert.False(window.IsDisposed);

                answerYes = true;
                Click(window, "exitToolStripMenuItem");
                Assert.True(window.IsDisposed);
            });
        }

        [Fact]
        public void WindowPosition_IsKept()
        {
            WithWindow(Names(), window =>
            {
                // The position set here comes back when a new window opens in the next WithWindow
                // call.
                window.Location = new System.Drawing.Point(123, 45);
                Click(window, "btnCancel");
            });
            WithWindow(Names(), window => Assert.Equal(new System.Drawing.Point(123, 45), window.Location));
        }
    }
}
