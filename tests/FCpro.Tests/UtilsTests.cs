/*
 * Tests two helpers in Utils: GetUniqueFilename, which numbers names that are already taken, and
 * WriteLog, with its line format, the extension it adds and its on/off switch.
 */
using System;
using System.IO;
using FCproExplorerExtension;
using Xunit;

namespace FCpro.Tests
{
    public class UtilsTests
    {
        [Fact]
        public void GetUniqueFilename_NumbersTakenNames()
        {
            string folder = TestFolder.Create();
            string wanted = Path.Combine(folder, "report.pdf");
            // A name that is free comes back unchanged.
            Assert.Equal(wanted, Utils.GetUniqueFilename(wanted, folder));

            File.WriteAllText(wanted, "");
            File.WriteAllText(Path.Combine(folder, "report (1).pdf"), "");
            // "(1)" is taken too, so numbering goes on to "(2)". Taken numbers are skipped until a
            // free name is found.
            Assert.Equal(Path.Combine(folder, "report (2).pdf"), Utils.GetUniqueFilename(wanted, folder));
        }

        [Fact]
        public void WriteLog_WritesOkAndErrorLines_AddsTxt()
        {
            string folder = Path.Combine(TestFolder.Create(), "Log");
            DateTime date = new DateTime(2026, 1, 2, 3, 4, 5);
            // The Log folder doesn't exist yet, so WriteLog creates it and adds ".txt" to "log".
            // The trailing CRLF of "done" is dropped, keeping each entry on one line.
            Utils.WriteLog(false, "done\r\n", date, folder, "log", true);
            Utils.WriteLog(true, "failed", date, folder, "log", true);

            string[] lines = File.ReadAllLines(Path.Combine(folder, "log.txt"));
            // Each line holds the quoted date, then OK or ERROR in quotes as chosen by the first
            // argument, then the unquoted message, separated by semicolons.
            Assert.Equal(new[] { "\"" + date + "\";\"OK\";done", "\"" + date + "\";\"ERROR\";failed" }, lines);
        }

        [Fact]
        public void WriteLog_LoggingOff_WritesNothing()
        {
            string folder = TestFolder.Create();
            // With the last argument false, nothing is written, not even for an error.
            Utils.WriteLog(true, "failed", DateTime.Now, folder, "log.txt", false);
            Assert.Empty(Directory.GetFiles(folder));
        }
    }
}
