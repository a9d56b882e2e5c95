/*
 * Drives a batch of file jobs through a remote conversion client. Worker threads running
 * ProcessJobs claim jobs one at a time from a shared list through GetNextJob, upload each ready
 * file, poll the server until the job has ended, then download the resulting PDF into Results.
 * Each pass moves a job at most one stage and then releases it, so different workers may advance
 * the same job in turn. Status changes go out through UpdateStatusEvent, and log lines are queued
 * in a locked list that WriteLog empties on its own thread; when GetNextJob finds the list empty,
 * a shared flag stops both the workers and the log writer. SendPDFResultAsEmail attaches result
 * PDFs to an Outlook mail, and PrepareZipForMerge writes a PMTX bookmark tree describing a set of
 * PDFs to merge.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Diagnostics;
using System.Threading;
using FCproExplorerExtension;
using ConvertToPDF.Properties;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Xml;
using PDFMerge;

namespace ConvertToPDF
{
    /// <summary>
    /// Owns the shared job list, the log queue and the counters used by every worker thread; all of
    /// them are touched under locks or Interlocked calls.
    /// </summary>
    public class JobsProcessing
    {
        #region events
        public event EventHandler<JobEventArgs> UpdateStatusEvent;
        /// <summary>
        /// An exception thrown by any handler is swallowed so that it cannot end the worker loop;
        /// handlers after the failing one in the invocation list are then not called.
        /// </summary>
        protected virtual void OnUpdateStatusEvent(JobEventArgs e)
        {
            try
            {
                if (UpdateStatusEvent != null)
                    UpdateStatusEvent(this, e);
            }
            catch { }
        }
        #endregion
        #region private variables
        /// <summary>
        /// Shared by all workers and always accessed under lock(jobs); jobs leave it once they are
        /// downloaded, failed or cancelled.
        /// </summary>
        private List<Job> jobs = new List<Job>();
        /// <summary>
        /// One entry per running worker, added when ProcessJobs starts and removed when it ends;
        /// the value stored is always 0.
        /// </summary>
        private Dictionary<Thread, int> threads = new Dictionary<Thread, int>();
        private List<MessageLog> logMessages = new List<MessageLog>();
        private ProcessingSettings processingSettings;

        /// <summary>
        /// Set only by GetNextJob when it finds the job list empty; ProcessJobs and WriteLog both
        /// stop their loops once they see it.
        /// </summary>
        private bool processingFinished;
        /// <summary>
        /// Number of ProcessJobs calls currently running, kept with Interlocked.
        /// </summary>
        private int processingCount;
        #endregion
        /// <summary>
        /// Maps each server JobId to the path of its downloaded PDF; writes happen under
        /// lock(Results).
        /// </summary>
        public Dictionary<string, string> Results = new Dictionary<string, string>();
        /// <summary>
        /// Running totals of downloaded and failed jobs, changed with Interlocked and copied into
        /// every status event.
        /// </summary>
        private int processed, errors;

        public JobsProcessing(List<Job> listJobs, ProcessingSettings settings)
        {
            jobs = listJobs; // List with all jobs
            processingSettings = settings;
        }
        /// <summary>
        /// Returns null in two cases: when the list is already empty, which also signals the end of
        /// processing, and when every remaining job is claimed by another worker, in which case the
        /// caller simply tries again later.
        /// </summary>
        public Job GetNextJob()
        {
            lock (jobs)
            {
                if (jobs.Count == 0)
                {
                    // Only a call that finds the list already empty sets the flag, so after the
                    // last job leaves the list, one more pass by a worker is needed before the
                    // workers stop.
                    processingFinished = true;
                    return null;
                }
                // Finished jobs are collected first and removed afterwards, because removing items
                // while a foreach enumerates the same list would throw.
                List<Job> finishedJobs = new List<Job>();
                foreach (Job job in jobs)
                    if (job.Status == JobStatus.error || job.Status == JobStatus.downloaded || job.Status == JobStatus.cancelled)
                        finishedJobs.Add(job);
                foreach (Job job in finishedJobs)
                    jobs.Remove(job);              
                // Picks the first unclaimed job in list order; after the purge above, only ready,
                // uploaded and converted jobs can remain.
                foreach (Job job in jobs) // selecting next available job
                    if (!job.IsProcessing && job.Status != JobStatus.downloaded && job.Status != JobStatus.error)
                    {
                        // The claim is made while the lock is still held, so two workers can never
                        // take the same job.
                        job.IsProcessing = true;
                        return job;
                    }
            }
            return null;
        }
        #region queue folders
        /// <summary>
        /// Worker loop; it can run on several threads at once, each claiming jobs through
        /// GetNextJob. It runs until the job list empties, checking about once a second. Any
        /// exception ends this worker and fails the job it held, so the list can still empty; the
        /// thread entry is removed afterwards.
        /// </summary>
        public void ProcessJobs()
        {
            // Registration happens before the try block, and deregistration comes after the catch,
            // so the thread entry and the count are undone on both normal and failed exit.
            Interlocked.Increment(ref processingCount);
            lock (threads)
                threads[Thread.CurrentThread] = 0;
            Job job = null;
            try
            {
                // Applied once per worker thread, before any status text from Resources is built
                // on it.
                Utils.SetThreadLanguage();
                while (!processingFinished) // Main cycle to process jobs
                {
                    // The sleep comes at the top, so every pass, the first included, waits one
                    // second before claiming a job.
                    Thread.Sleep(1000);
                    job = GetNextJob();
                    if (job != null)
                    {
                        // Each state does one step and then falls through to the release below, so
                        // a job keeps its place in the list and goes back and forth between
                        // workers until it ends.
                        switch (job.Status)
                        {
                            case JobStatus.ready: // Job just prepared to start conversion
                                {
                                    FCproExplorerExtension.ServiceReference1.JobResult jobResult = null;
                                    // For example, "Report.DOCX" gives "docx"; a path without an
                                    // extension gives an empty string.
                                    string ext = Path.GetExtension(job.FilePath).ToLower().TrimStart(new char[] { '.' });
                                    // An empty profile name is sent when the settings object, the
                                    // profile, or its text is missing or empty.
                                    string jobsettings = processingSettings != null && processingSettings.FCProProfile != null && processingSettings.FCProProfile.Length > 0 ? processingSettings.FCProProfile : "";

                                    string exc = "";
                                    UploadJobData jobData = new UploadJobData() // prepare data & file to upload
                                    {
                                        Ext = ext,
                                        SettingsName = jobsettings,
                                        MaxPages = 0,
                                        Label = "",
                                        FilePath = job.FilePath,
                                        Priority = processingSettings.Priority
                                    };
                                    try
                                    {
                                        // The whole file is read into memory and sent as one byte
                                        // array, so a missing or unreadable file fails here as
                                        // well.
                                        jobResult = processingSettings.Client.UploadJobEx5(jobData.Ext, jobData.SettingsName, jobData.MaxPages, jobData.AdditionalOutput, jobData.Label, jobData.Priority, File.ReadAllBytes(jobData.FilePath));
                                    }
                                    catch
                                    {
                                        // A single retry follows any failure of the first attempt;
                                        // only the message from the second failure is kept.
                                        try
                                        {
                                            jobResult = processingSettings.Client.UploadJobEx5(jobData.Ext, jobData.SettingsName, jobData.MaxPages, jobData.AdditionalOutput, jobData.Label, jobData.Priority, File.ReadAllBytes(jobData.FilePath));
                                        }
                                        catch (Exception ex)
                                        {
                                            exc = ex.Message;
                                        }
                                    }
                                    if (jobResult != null)
                                    {
                                        // An upload counts as accepted only when the server
                                        // returns both a job id and a page count above zero; in
                                        // any other case the server's Errors text becomes the
                                        // failure message.
                                        if (!string.IsNullOrEmpty(jobResult.JobGuid) && jobResult.PageCount > 0)
                                        {
                                            job.JobId = jobResult.JobGuid; // set status uploaded to wait it to process on the server
                                            // The uploaded event is raised before the job's own
                                            // Status changes; handlers get the new state from the
                                            // event arguments.
                                            OnUpdateStatusEvent(new JobEventArgs() { GuidId = job.InternalGuid, OriginalPath = job.OriginalPath, ResultPdf = job.ResultPdf, Status = JobStatus.uploaded, JobsErrors = errors, JobsProcessed = processed });
                                            string message = "\"" + job.JobId + "(" + job.FilePath + "): " + Resources.uploaded;
                                            string message2 = "\"" + job.JobId + "(" + job.FilePath + "): " + Resources.converting;
                                            lock (logMessages)
                                            {
                                                logMessages.Add(new MessageLog() { Message = message });
                                                logMessages.Add(new MessageLog() { Message = message2 });
                                            }
                                        }
                                        else
                                            exc = jobResult.Errors + " | Upload error";
                                    }
                                    else
                                        exc += " | Upload file error";
                                    // Any non-empty message means the upload failed; FailJob also
                                    // releases the job, so the release at the end of the switch is
                                    // skipped.
                                    if (exc.Length > 0)
                                    {
                                        FailJob(job, exc);
                                        continue;
                                    }
                                    // Starting the clock here makes the first status poll wait
                                    // more than two seconds after the upload.
                                    job.LastStatusCheck = DateTime.Now;
                                    job.Status = JobStatus.uploaded;
                                    break;
                                }
                            case JobStatus.uploaded: // conversion start and check status
                                {
                                    FCproExplorerExtension.ServiceReference1.JobResult jobResult = null;
                                    string exc = "";
                                    int status = 0;
                                    string message = "";

                                    // Until more than 2000 ms have passed since the last check,
                                    // the job is only released again without any change.
                                    if ((DateTime.Now - job.LastStatusCheck).TotalMilliseconds > 2000) // time to check status
                                    {
                                        if (processingSettings.Client != null)
                                        {
                                            try
                                            {
                                                // When no client is set, status stays 0 and exc
                                                // stays empty, so the job simply waits for the next
                                                // poll.
                                                status = processingSettings.Client.GetStatus(job.JobId); //Get Job status.
                                            }
                                            catch (Exception ex)
                                            {
                                                exc = ex.Message;
                                            }
                                        }

                                        // Server status codes above 5 mean the job has ended: 8 is
                                        // treated as cancelled, any other such code is checked for
                                        // errors through GetJob. Codes 5 and below other than 4
                                        // leave the job in the uploaded state and it is polled
                                        // again, unless the status request failed.
                                        if (status > 5) //converted or error.
                                        {
                                            if (status == 8)//cancelled
                                            {
                                                job.Status = JobStatus.cancelled;
                                                job.IsProcessing = false;
                                                // The job is released here; since it is now
                                                // cancelled, the next GetNextJob call removes it
                                                // from the list.
                                                continue;
                                            }

                                            try
                                            {
                                                jobResult = processingSettings.Client.GetJob(job.JobId);
                                                if (jobResult != null)
                                                {
                                                    // A null Errors value counts as no errors.
                                                    exc = jobResult.Errors ?? "";
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                exc = ex.Message;
                                            }

                                            // When GetJob returns no errors, the job has ended
                                            // converted and its result is downloaded next.
                                            if (exc.Length == 0)
                                                status = 4;
                                        }
                                        // A failed status request or an ended job with errors
                                        // ends as an error.
                                        if (exc.Length > 0)
                                        {
                                            FailJob(job, exc);
                                            continue;
                                        }
                                        // Reached either when the server itself reported 4 or when
                                        // an ended job had no errors, as set above.
                                        if (status == 4)
                                        {
                                            message = "\"" + job.JobId + "(" + job.FilePath + "): " + Resources.converted;
                                            lock (logMessages)
                                                logMessages.Add(new MessageLog() { Message = message });
                                            OnUpdateStatusEvent(new JobEventArgs() { GuidId = job.InternalGuid, OriginalPath = job.OriginalPath, ResultPdf = job.ResultPdf, Status = JobStatus.converted, JobsErrors = errors, JobsProcessed = processed });
                                            job.Status = JobStatus.converted;
                                        }
                                        // The two-second window restarts whether or not the status
                                        // changed.
                                        job.LastStatusCheck = DateTime.Now;
                                    }
                                    break;
                                }
                            case JobStatus.converted: // conversion finished, downloading result
                                {
                                    // Any log messages produced by the download are forwarded to
                                    // the shared log queue.
                                    DownloadResult dResult = job.DownloadFileJob();
                                    if (dResult.LogMessages.Count > 0)
                                        foreach (MessageLog ml in dResult.LogMessages)
                                            lock (logMessages)
                                                logMessages.Add(ml);
                                    if (!string.IsNullOrEmpty(dResult.ResultPdf))
                                    {
                                        lock (Results)
                                        {
                                            // When the same JobId is already present, the first
                                            // stored path is kept.
                                            if (!Results.ContainsKey(job.JobId))
                                                Results.Add(job.JobId, dResult.ResultPdf);
                                        }
                                        // The counter is raised before the event, so the event's
                                        // total already includes this job.
                                        Interlocked.Increment(ref processed);
                                        OnUpdateStatusEvent(new JobEventArgs() { GuidId = job.InternalGuid, OriginalPath = job.OriginalPath, ResultPdf = job.ResultPdf, Status = JobStatus.downloaded, JobsErrors = errors, JobsProcessed = processed });
                                        job.Status = JobStatus.downloaded;
                                    }
                                    else
                                    {
                                        // A download that produced no PDF path counts as an error
                                        // and ends the job without calling FailJob.
                                        Interlocked.Increment(ref errors);
                                        OnUpdateStatusEvent(new JobEventArgs() { GuidId = job.InternalGuid, OriginalPath = job.OriginalPath, ResultPdf = job.ResultPdf, Status = JobStatus.error, JobsErrors = errors, JobsProcessed = processed });
                                        job.Status = JobStatus.error;
                                        job.IsProcessing = false;
                                        continue;
                                    }
                                    break;
                                }
                        }
                        // Releasing the claim lets any worker pick the job up for its next stage.
                        job.IsProcessing = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // job still refers to the last job this worker claimed.
                if (job != null)
                    FailJob(job, ex.Message);
            }
            lock (threads)
                threads.Remove(Thread.CurrentThread);
            Interlocked.Decrement(ref processingCount);
        }     
        /// <summary>
        /// Counts the job as failed, reports and logs the error, and takes the job out of processing.
        /// </summary>
        private void FailJob(Job job, string error)
        {
            // The count is raised before the event is sent, so the reported error total includes
            // this job.
            Interlocked.Increment(ref errors);
            OnUpdateStatusEvent(new JobEventArgs() { GuidId = job.InternalGuid, OriginalPath = job.OriginalPath, ResultPdf = job.ResultPdf, Status = JobStatus.error, JobsErrors = errors, JobsProcessed = processed });
            lock (logMessages)
                logMessages.Add(job.ProcessError(error));
            job.Status = JobStatus.error;
            job.IsProcessing = false;
        }
        #endregion
        #region log
        /// <summary>
        /// Writes the queued log messages to the log about once a second, sorted by MessageLog
        /// ordering, until processing finishes. The last pass runs after the finish was seen, so it
        /// writes the final messages too.
        /// </summary>
        public void WriteLog()
        {
            bool finished = false;
            while (!finished)
            {
                Thread.Sleep(1000);
                // The flag is read before the pass, so messages queued before the finish are still
                // written in the final pass.
                finished = processingFinished;
                lock (logMessages)
                {
                    logMessages.Sort();
                    // A copy is enumerated because each message is removed from the queue as soon
                    // as it has been written.
                    foreach (MessageLog ml in logMessages.ToList())
                    {
                        // Each message is written with its own error flag and date, to the folder
                        // and file name from the settings; the CreateLog setting is passed along
                        // with them.
                        Utils.WriteLog(ml.IsError, ml.Message, ml.LogDate, this.processingSettings.DestinationLogFolder, this.processingSettings.DestinationLogFilename, this.processingSettings.CreateLog);
                        logMessages.Remove(ml);
                    }
                }
            }
        }
        #endregion
        #region Outlook Email
        /// <summary>
        /// Returns null after showing the exception text in a message box if Outlook cannot be
        /// reached or started.
        /// </summary>
        private Microsoft.Office.Interop.Outlook.Application GetOutlookApplication()
        {
            Microsoft.Office.Interop.Outlook.Application application = null;
            try
            {
                // Check whether there is an Outlook process running.
                if (Process.GetProcessesByName("OUTLOOK").Length > 0)
                {
                    // If so, use the GetActiveObject method to obtain the process and cast it to an Application object.
                    application = Marshal.GetActiveObject("Outlook.Application") as Microsoft.Office.Interop.Outlook.Application;
                }
                else
                {
                    // If not, create a new instance of Outlook.
                    application = new Microsoft.Office.Interop.Outlook.Application();
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
            return application;
        }
        /// <summary>
        /// Attaches every existing PDF to a new mail and shows it modally. Each attached file and its
        /// whole containing folder are deleted afterwards; a PDF that could not be attached is kept
        /// and the error is shown.
        /// </summary>
        public void SendPDFResultAsEmail(List<string> pdfResults)
        {
            Microsoft.Office.Interop.Outlook.Application oApp = null;
            Microsoft.Office.Interop.Outlook.MailItem oMsg = null;
            try
            {
                // Without an Outlook application or a mail item, nothing is attached and no mail
                // is shown.
                oApp = GetOutlookApplication();
			    if (oApp != null)
                    oMsg = oApp.CreateItem(Microsoft.Office.Interop.Outlook.OlItemType.olMailItem) as Microsoft.Office.Interop.Outlook.MailItem;
                // An empty list gives no mail window at all.
                if(oMsg != null && pdfResults.Count > 0)
                {
                    foreach (string attachment in pdfResults)
                        if (File.Exists(attachment))
                        {
                            bool attached = false;
                            try
                            {
                                try
                                {
                                // The subject collects every file name followed by a space; for
                                // a.pdf and b.pdf it becomes "a.pdf b.pdf ".
                                oMsg.Subject = oMsg.Subject + Path.GetFileName(attachment) + " ";
                                   oMsg.Attachments.Add(attachment);
                                   attached = true;
                                }
                                catch (Exception ex)
                                {
                                    System.Windows.Forms.MessageBox.Show(ex.Message);
                                }
                            }
                                finally
                                {
                                // This cleanup runs after every attempt, but deletes the file and
                                // its folder only when the attach call succeeded.
                                try
                                {
                                    if (attached) File.Delete(attachment);
                                }
                                catch{}
                                string folder = Path.GetDirectoryName(attachment);
                                if (attached && Directory.Exists(folder))
                                {
                                    try
                                    {
                                        Directory.Delete(folder, true);
                                    }
                                    catch { }

                                }
                            }
                        }
                    // Display(true) blocks the calling thread until the mail window is closed.
                    oMsg.Display(true);
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
            finally
            {
                try
                {
                    // The mail item's COM reference is released whether or not sending went wrong;
                    // a failure during release is ignored.
                    if(oMsg != null)
                        Marshal.ReleaseComObject(oMsg);
                }
                catch{}
            }
        }
        #endregion
    }
    /// <summary>
    /// Holds a map from PDF paths to bookmark titles and turns it into a PMTX merge file.
    /// </summary>
    public class PrepareZipForMerge
    {
        /// <summary>
        /// Key is the PDF path and value is the bookmark title used for it.
        /// </summary>
        private Dictionary<string, string> filesPath_Bookmarks;
        public PrepareZipForMerge(Dictionary<string, string> files)
        {
            this.filesPath_Bookmarks = files;
        }
        /// <summary>
        /// Static, so all instances share it; each CreatePmtxFromFiles call replaces it with a new
        /// tree.
        /// </summary>
        private static Bookmark bookMarkTree = new Bookmark();
        /// <summary>
        /// Builds a PMTX merge description for the files in the dictionary (key = PDF path, value =
        /// bookmark title) under ROOT, then a node named after the merged file. Returns null for an
        /// empty dictionary or when saving failed; otherwise it returns the PMTX path.
        /// </summary>
        public string CreatePmtxFromFiles(string pdfMergedFile)
        {
            if (filesPath_Bookmarks.Count == 0)
                return null;

            // GetTempFileName creates an empty .tmp file; the PMT and PMTX paths share its name,
            // so a temp file tmpAB12.tmp gives tmpAB12.PMT and tmpAB12.PMTX.
            string tempFile = Path.GetTempFileName();
            string pmtFile = Path.ChangeExtension(tempFile, "PMT");
            string pmtxFile = Path.ChangeExtension(tempFile, "PMTX");
            string outputPdfBookMarkName = "ROOT";
            // The tree is ROOT, then one node named after the merged file, then one child per
            // input PDF.
            bookMarkTree = new Bookmark("ROOT", "", new List<Bookmark>());
            Bookmark mergedFile = new Bookmark(Path.GetFileNameWithoutExtension(pdfMergedFile), "", new List<Bookmark>());
            bookMarkTree.Children.Add(mergedFile);
            XmlDocument pmtXml = new XmlDocument();
            PmtX px = new PmtX();
            try
            {
                foreach (KeyValuePair<string, string> kvp in filesPath_Bookmarks)
                    try
                    {
                        // Paths that no longer exist are left out of the tree without any error.
                        if (File.Exists(kvp.Key))
                            mergedFile.Children.Add(new Bookmark(kvp.Value, kvp.Key, new List<Bookmark>()));
                    }
                    catch { }

                try
                {
                    // When saving fails, pmtXml stays the empty document created above, and that
                    // empty document is what gets written to the PMTX.
                    pmtXml = PmtXml.SaveXml(pmtFile, bookMarkTree, pdfMergedFile, outputPdfBookMarkName);
                }
                catch{}
                try
                { 
                    px.SavePmtX(pmtxFile, pmtXml, false);
                }
                catch
                {
                    // A partly written PMTX is removed and null is returned to mark the failure.
                    try
                    {
                        File.Delete(pmtxFile);
                    }
                    catch { }
                    pmtxFile = null;
                }
            }
            catch { }
            finally
            {
                // Only the PMTX file is left behind; the temp file and the intermediate PMT are
                // always cleaned up.
                if (File.Exists(tempFile))
                    try
                    {
                        File.Delete(tempFile);
                    }
                    catch { }
                if (File.Exists(pmtFile))
                    try
                    {
                        File.Delete(pmtFile);
                    }
                    catch { }
            }
            // The caller receives the PMTX path and owns the file from then on.
            return pmtxFile;
        }
    }
}
