/*
 * Tracks one file sent for conversion. The constructor copies the source into its own GUID-named
 * temp folder and decides where the PDF will go. DownloadFileJob later fetches the result bytes
 * through ProcessingSettings.Client for JobId and writes them to ResultPdf, then DeleteTempFiles
 * removes the copy. JobId has to be set before downloading, since every server call and log line
 * uses it. Errors come back as MessageLog entries instead of exceptions, each prefixed with a
 * quote, the job id and the temp path; UploadJobData and JobEventArgs only carry values, and
 * MessageLog entries compare and sort by creation time alone.
 */
using System;
using System.IO;
using System.Resources;
using System.Diagnostics.Contracts;
using System.Collections.Generic;
using FCproExplorerExtension;

namespace ConvertToPDF
{
    #region Job
    public class Job
    {
        public JobStatus Status;
        /// <summary>
        /// Set by the constructor to a fresh GUID, separate from the server-side JobId.
        /// </summary>
        public string InternalGuid = "";
        public string JobId = "";
        public bool IsProcessing = false;
        public DateTime LastStatusCheck = DateTime.Now;
        public string OriginalPath = "";
        /// <summary>
        /// Path of the temp copy; it stays empty when the source did not exist or the copy failed,
        /// so an empty value marks a job with no file to work on.
        /// </summary>
        public string FilePath = "";
        /// <summary>
        /// Target of the download; it is set only when the temp copy exists, and DownloadFileJob
        /// may replace it with another name.
        /// </summary>
        public string ResultPdf = "";
        public bool EmailResult;
        public bool Merged;

        public ProcessingSettings ProcessingSettings;

        /// <summary>
        /// result is used only when email is false; with email the PDF goes beside the temp copy.
        /// With merge the source file is deleted once copied, so only the temp copy remains.
        /// </summary>
        public Job(string file, string result, bool email, bool merge, ProcessingSettings settings)
        {
            InternalGuid = Guid.NewGuid().ToString();
            OriginalPath = file;
            EmailResult = email;
            Merged = merge;
            ProcessingSettings = settings;

            if (File.Exists(file))
            {
                string subPath = Guid.NewGuid().ToString(); // Create a unique subpath in order to avoid any conflicts in the temp folder

                // For C:\in\a.docx this gives <temp>\<guid>\a.docx.
                string fileTemp = Path.Combine(Path.Combine(Path.GetTempPath(), subPath), Path.GetFileName(file));

                if (!System.IO.Directory.Exists(Path.GetDirectoryName(fileTemp)))
                {
                    try
                    {
                        // A failure here is ignored; the copy below then fails as well and
                        // FilePath stays empty.
                        Directory.CreateDirectory(Path.GetDirectoryName(fileTemp));
                    }
                    catch { }
                }

                try
                {
                    // The GUID folder is new, so the copy does not meet an existing file of the
                    // same name.
                    File.Copy(file, fileTemp);

                    if (merge)
                    {
                        // The source is deleted only after a successful copy, because a throwing
                        // File.Copy skips this block.
                        try {

                            File.Delete(file);
                        }
                        catch { }
                    }
                }
                catch { }

                // The copy is checked on disk, not assumed: any failure above leaves both FilePath
                // and ResultPdf empty.
                if (File.Exists(fileTemp))
                {
                    FilePath = fileTemp;

                    // Example: with email, <temp>\<guid>\a.docx gives <temp>\<guid>\a.pdf, so the
                    // PDF lands in the same folder as the copy, which is why DeleteTempFiles keeps
                    // that folder in this case.
                    if (email)
                        ResultPdf = Path.ChangeExtension(FilePath, ".pdf");
                    else
                        ResultPdf = result;

                }
            }
            else
            {
                FilePath = "";
            }
        }

        /// <summary>
        /// Each failing server call is tried a second time before giving up. On every failure path
        /// the returned ResultPdf stays empty and the reason is in LogMessages; on success it holds
        /// the path actually written.
        /// </summary>
        public DownloadResult DownloadFileJob()
        {
            DownloadResult downloadResult = new DownloadResult();

            List<MessageLog> logMessages = new List<MessageLog>();        
        
            string fileExt = "";
            string logMessage = "";
            
            try
            {
                try
                {
                    // The extension is used only as a readiness check: a null or empty answer
                    // leads to the plain "Download file error" branch below.
                    fileExt = ProcessingSettings.Client.GetResultExt(JobId, 0);
                }
                catch
                {
                    try
                    {
                        fileExt = ProcessingSettings.Client.GetResultExt(JobId, 0);
                    }
                    catch(Exception ex3){

                        logMessage = "\"" + JobId + "(" + this.FilePath + "): " + ex3.Message + " | Download file error(GetResultEx2)";
                        logMessages.Add(new MessageLog { Message = logMessage });
                        downloadResult.LogMessages = logMessages;
                        return downloadResult;
                    }
                }

                if (!String.IsNullOrEmpty(fileExt))
                {
                    // Strips spaces and dots, e.g. " .pdf " becomes "pdf".
                    fileExt = fileExt.Trim().Trim(new Char[] { '.'}).Trim();
                    byte[] execRes = null;

                    try
                    {
                        execRes = ProcessingSettings.Client.DownloadResult(this.JobId, 0, false);
                    }
                    catch {
                        try
                        {
                            execRes = ProcessingSettings.Client.DownloadResult(this.JobId, 0, false);
                        }
                        catch (Exception ex2)
                        {
                            logMessage = "\"" + JobId + "(" + this.FilePath + "): " + ex2.Message + " | Download file from Fileconverter server failed";
                            logMessages.Add(new MessageLog { Message = logMessage });
                            downloadResult.LogMessages = logMessages;
                            return downloadResult;
                        }
                    }

                    if (execRes != null)
                    {
                        // The chosen output folder may not exist yet, so it is created before
                        // writing.
                        if (!System.IO.Directory.Exists(Path.GetDirectoryName(ResultPdf)))
                        {
                            try
                            {
                                Directory.CreateDirectory(Path.GetDirectoryName(ResultPdf));
                            }
                            catch (Exception ex1)
                            {
                                logMessage = "\"" + JobId + "(" + this.FilePath + "): " + ex1.Message + " | Download file, create directory error";
                                logMessages.Add(new MessageLog { Message = logMessage });
                                downloadResult.LogMessages = logMessages;
                                return downloadResult;
                            }
                        }
                        // An existing file at the target is not written over: the path becomes
                        // what Utils.GetUniqueFilename returns for it and its folder, and that new
                        // path is what the result reports.
                        if (System.IO.File.Exists(this.ResultPdf))
                        {
                            this.ResultPdf = FCproExplorerExtension.Utils.GetUniqueFilename(this.ResultPdf, System.IO.Path.GetDirectoryName(this.ResultPdf));
                        }
                        
                        // An exception here falls to the outer catch, which logs its message.
                        System.IO.File.WriteAllBytes(this.ResultPdf, execRes);
                        downloadResult.ResultPdf = this.ResultPdf ;

                    logMessage = "\"" + JobId + "(" + this.FilePath + "): " + Properties.Resources.downloadedTo + " " + this.ResultPdf;
                        logMessages.Add(new MessageLog { Message = logMessage });

                        // Cleanup runs only after a successful write, and its failures do not
                        // change the result.
                        try
                        {
                            //delete temp files
                            DeleteTempFiles();
                        }
                        catch { }
                    }
                    else
                    {
                        logMessage = "\"" + JobId + "(" + this.FilePath + "): Download file failed";
                        logMessages.Add(new MessageLog { Message = logMessage });
                        downloadResult.LogMessages = logMessages;
                    }
                }
                else // get result ext error
                {
                    logMessage = "\"" + JobId + "(" + this.FilePath + "): Download file error";
                    logMessages.Add(new MessageLog { Message = logMessage }); 
                    downloadResult.LogMessages = logMessages;
                }
            }
            catch (Exception ex)
            {

                logMessage = "\"" + JobId + "(" + this.FilePath + "): " + ex.Message + " | Download file error" ;
                 logMessages.Add(new MessageLog { Message = logMessage });
                 downloadResult.LogMessages = logMessages;
            }

            // Assigned again because the success path never set it; the error paths already
            // assigned this same list.
            downloadResult.LogMessages = logMessages;

            return downloadResult;
        }

        /// <summary>
        /// Removes the temp copy. It also removes the copy's GUID folder, but only when the PDF was
        /// not written there; with EmailResult the folder is kept because ResultPdf sits inside it.
        /// Nothing happens when the copy is already gone.
        /// </summary>
        public void DeleteTempFiles()
        {
            if (System.IO.File.Exists(this.FilePath))
            {
                try
                {
                    System.IO.File.Delete(this.FilePath);
                }
                catch { }

                if (!this.EmailResult)
                {
                    var directoryName = Path.GetDirectoryName(this.FilePath);
                    if (System.IO.Directory.Exists(directoryName))
                    {
                        try
                        {
                            // The recursive delete also clears anything else left in the per-job
                            // folder.
                            System.IO.Directory.Delete(directoryName, true);
                        }
                        catch { }
                    }
                }
            }
        }

        /// <summary>
        /// Formats statusError with the same prefix as the download messages and flags it as an
        /// error; it only builds the entry, without logging it or changing the job.
        /// </summary>
        public MessageLog ProcessError(string statusError)
        {
            string logMessage = "\"" + JobId + "(" + this.FilePath + "): " + statusError;            
            return new MessageLog { Message = logMessage, IsError = true };

        }

        
    }
    #endregion

    #region UploadJobData

    public class UploadJobData
    {
        public string Ext { get; set; }
        public string SettingsName { get; set; }
        public int MaxPages { get; set; }
        public string AdditionalOutput { get; set; }
        public string Label { get; set; }
        public string FilePath { get; set; }
        public int Priority { get; set; }
        public ProcessingSettings ProcessingSettings { get; set; }

        /// <summary>
        /// Label, FilePath and ProcessingSettings are left null and MaxPages 0; Priority starts at
        /// 5.
        /// </summary>
        public UploadJobData()
        {
            Ext = "";
            SettingsName = "";
            AdditionalOutput = "";
            Priority = 5;
        }
    }

    #endregion

    #region JobEventArgs

    public class JobEventArgs : EventArgs
    {
        public string GuidId { get; set; }
        public string OriginalPath { get; set; } 
        public string ResultPdf { get; set; }
        public JobStatus Status { get; set; }
        public int JobsErrors { get; set; }
        public int JobsProcessed { get; set; }
    }
    #endregion JobEventArgs

    /// <summary>
    /// Identity and order both rest on LogDate only. Two entries made at the same instant count as
    /// equal whatever their text, and sorting a list puts the entries in creation order.
    /// </summary>
    public class MessageLog : IEquatable<MessageLog>, IComparable<MessageLog>
    {
        public DateTime LogDate { get; set; }
        public string Message { get; set; }
        public bool IsError { get; set; }
        public bool Writed { get; set; }

        public MessageLog()
        {
            // Local time at construction, the sole key for Equals and CompareTo.
            LogDate = DateTime.Now;
            Message = "";
            IsError = false;
            Writed = false;
        }

        public bool Equals(MessageLog comparePart)
        {
            // If parameter is null, return false.
            if (comparePart == null)
            {
                return false;
            }

          
            return this.LogDate.Equals(comparePart.LogDate);
        }

        /// <summary>
        /// Orders by LogDate; a null argument sorts before any entry.
        /// </summary>
        public int CompareTo(MessageLog comparePart)
        {
            // A null value means that this object is greater.
            if (comparePart == null)
                return 1;

            else
                return this.LogDate.CompareTo(comparePart.LogDate);
        }

    }
}
