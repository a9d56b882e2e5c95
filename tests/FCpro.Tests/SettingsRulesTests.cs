/*
 * Tests how ProcessingSettings stores and restores its values, and the rules of the Name dialog. A
 * profile saved with a login profile must read back field by field, with the password not stored
 * as plain text. Empty attributes in a profile fall back to defaults. The dialog disables OK for
 * empty, taken or reserved names, and drops characters it does not allow as they are typed.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using FCproExplorerExtension;
using Xunit;

namespace FCpro.Tests
{
    [Collection("server")]
    public class SettingsRulesTests
    {
        /// <summary>
        /// Asking for the fixture makes xUnit start the server and write the Default login profile
        /// before any test here runs.
        /// </summary>
        public SettingsRulesTests(ServerFixture server)
        {
        }

        [Fact]
        public void ProfileAndLogin_RoundTrip_PasswordEncoded()
        {
            ProcessingSettings settings = new ProcessingSettings("RoundTrip");
            settings.SelectedLoginProfile = "RoundTripLogin";
            settings.Password = ServerFixture.Password;
            settings.Priority = 9;
            settings.UseSourceFolder = false;
            settings.ProcessedFolder = "/tmp/out";
            settings.DescriptionProfile = "Round trip";
            // SaveSettings writes the login profile file as well as the settings profile, as the
            // file read below shows.
            settings.SaveSettings();

            string login = File.ReadAllText(Path.Combine(ServerFixture.LoginProfilesFolder, "RoundTripLogin.xml"));
            // This only checks for the password as a whole quoted attribute value, so it proves
            // the plain password is not stored as that value.
            Assert.DoesNotContain("\"" + ServerFixture.Password + "\"", login);

            // A new instance with the same name reads every value back, including the decoded
            // password.
            ProcessingSettings loaded = new ProcessingSettings("RoundTrip");
            Assert.Equal("RoundTripLogin", loaded.SelectedLoginProfile);
            Assert.Equal(ServerFixture.Password, loaded.Password);
            Assert.Equal(9, loaded.Priority);
            Assert.False(loaded.UseSourceFolder);
            Assert.Equal("/tmp/out", loaded.ProcessedFolder);
            Assert.Equal("Round trip", loaded.DescriptionProfile);
        }

        [Fact]
        public void EmptyValuesInProfile_GetDefaults()
        {
            ProcessingSettings settings = new ProcessingSettings("Defaults");
            XmlDocument xd = new XmlDocument();
            xd.LoadXml("<CONFIG_SETTINGS SelectedLoginProfile=\"\" ProcessedFolder=\"\" DestinationLogFolder=\"\" DestinationLogFilename=\"\" />");

            // Each empty attribute is replaced by a default. The login profile becomes "Default",
            // the folders become paths ending in Processed and Log, and the log file name becomes
            // log.txt.
            settings.GetSettingsFromXml(xd.DocumentElement);

            Assert.Equal("Default", settings.SelectedLoginProfile);
            Assert.EndsWith("Processed", settings.ProcessedFolder);
            Assert.EndsWith("Log", settings.DestinationLogFolder);
            Assert.Equal("log.txt", settings.DestinationLogFilename);
        }

        [Fact]
        public void NameDialog_DisablesOkForEmptyExistingOrReservedName_RefusesInvalidCharacters()
        {
            Ui.Run(() =>
            {
                // The first argument lists the names already taken.
                using (Name dialog = new Name(new[] { "Default" }, "New", "Name:"))
                {
                    Button ok = (Button)dialog.AcceptButton;
                    // Setting NewName updates OK's Enabled state at once, without any key events.
                    dialog.NewName = "Letters";
                    Assert.True(ok.Enabled);
                    dialog.NewName = "  ";
                    Assert.False(ok.Enabled);
                    dialog.NewName = "default";
                    // "default" is refused although its case differs from the taken "Default", so
                    // the check ignores case. "(none)" is refused although it isn't in the list.
                    Assert.False(ok.Enabled);
                    dialog.NewName = "(none)";
                    Assert.False(ok.Enabled);

                    // The private KeyPress handler is invoked directly. Handled set to true means
                    // the character is dropped, so '*' is rejected while a letter passes.
                    MethodInfo keyPress = typeof(Name).GetMethod("textBoxName_KeyPress", BindingFlags.NonPublic | BindingFlags.Instance);
                    KeyPressEventArgs star = new KeyPressEventArgs('*');
                    KeyPressEventArgs letter = new KeyPressEventArgs('a');
                    keyPress.Invoke(dialog, new object[] { null, star });
                    keyPress.Invoke(dialog, new object[] { null, letter });
                    Assert.True(star.Handled);
                    Assert.False(letter.Handled);
                }
            });
        }
    }
}
