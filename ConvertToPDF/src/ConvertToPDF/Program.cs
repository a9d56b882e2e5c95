/*
 * Converts the files named on the command line to PDF through the conversion service, then can
 * merge the results into one project and mail them. Arguments are split into flags and files, and
 * the settings profile chosen in the registry is loaded and connected. One Job per file is handed
 * to JobsProcessing, which three worker threads and one log thread drain in parallel. Afterwards
 * the results are read back in command-line order, looked up by each job's JobId. The exit code is
 * 2 for a usage error, 1 when the service can't be reached or any job or the merge failed, and 0
 * otherwise.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using FCproExplorerExtension;
using Microsoft.Win32;

namespace ConvertToPDF
{
    /// <summary>
    /// What the file manager's context menu runs for the selected files:
    /// ConvertToPDF.exe [/email] [/merge MERGED.pdf] FILE...
    /// </summary>
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            bool email = false;
            string mergedFile = null;
            List<string> files = new List<string>();
            for (int i = 0; i < args.Length; i++)
            {
                // /merge takes the next argument as the merged file name and skips over it; a
                // /merge with nothing after it is not consumed here and falls through to the file
                // list.
                if (args[i].Equals("/email", StringComparison.OrdinalIgnoreCase)) email = true;
                else if (args[i].Equals("/merge", StringComparison.OrdinalIgnoreCase) && i + 1 < args.Length) mergedFile = args[++i];
                else files.Add(args[i]);
            }
            if (files.Count == 0)
            {
                Console.Error.WriteLine("Usage: ConvertToPDF.exe [/email] [/merge MERGED.pdf] FILE...");
                return 2;
            }

            // The settings profile chosen in the tray program.
            string profile = "Default";
            // A missing key or value, or any failure while reading them, leaves the profile at
            // "Default".
            try
            {
                using (RegistryKey rk = Registry.CurrentUser.OpenSubKey(@"Software\Fabrikam Software\FCproExplorerExtension"))
                {
                    if (rk != null) profile = rk.GetValue("SettingsProfile", "Default").ToString();
                }
            }
            catch { }

            ProcessingSettings settings = new ProcessingSettings(profile);
            if (!settings.IsConnected) return 1;

            List<Job> jobs = new List<Job>();
            foreach (string file in files)
            {
                // With UseSourceFolder, C:\docs\letter.docx becomes C:\docs\letter.pdf; otherwise
                // every PDF goes to ProcessedFolder under the source's base name.
                string folder = settings.UseSourceFolder ? Path.GetDirectoryName(Path.GetFullPath(file)) : settings.ProcessedFolder;
                jobs.Add(new Job(file, Path.Combine(folder, Path.GetFileNameWithoutExtension(file) + ".pdf"), email, mergedFile != null, settings));
            }

            int errors = 0;
            // The workers run until their list empties, so they get a copy and jobs keeps the
            // command-line order for the results loop below.
            JobsProcessing processing = new JobsProcessing(new List<Job>(jobs), settings);
            processing.UpdateStatusEvent += (sender, e) =>
            {
                // The handler is raised on the worker threads, so the error count is incremented
                // atomically.
                if (e.Status == JobStatus.error) Interlocked.Increment(ref errors);
                Console.WriteLine(e.Status + "\t" + e.OriginalPath + "\t" + e.ResultPdf);
            };
            List<Thread> threads = new List<Thread>();
            for (int i = 0; i < 3; i++) threads.Add(new Thread(processing.ProcessJobs));
            threads.Add(new Thread(processing.WriteLog));
            foreach (Thread thread in threads) thread.Start();
            foreach (Thread thread in threads) thread.Join();

            // Results in the order of the command line, each with its source file name.
            List<string> results = new List<string>();
            Dictionary<string, string> bookmarks = new Dictionary<string, string>();
            foreach (Job job in jobs)
            {
                string pdf;
                // A job without an entry in Results is left out of both the merge and the mail.
                if (processing.Results.TryGetValue(job.JobId, out pdf))
                {
                    results.Add(pdf);
                    // Maps each PDF's full path to the source's file name, for example the result
                    // of C:\docs\letter.docx to "letter.docx".
                    bookmarks[pdf] = Path.GetFileName(job.OriginalPath);
                    Console.WriteLine("Result: " + pdf);
                }
            }

            if (mergedFile != null && results.Count > 0)
            {
                string pmtx = new PrepareZipForMerge(bookmarks).CreatePmtxFromFiles(mergedFile);
                if (pmtx != null) Console.WriteLine("Merge project: " + pmtx);
                else
                {
                    Console.Error.WriteLine("The merge project could not be saved.");
                    // All threads have been joined by now, so a plain increment is enough here.
                    errors++;
                }
            }
            if (email && results.Count > 0)
            {
                processing.SendPDFResultAsEmail(results);
            }
            return errors > 0 ? 1 : 0;
        }
    }
}
