/*
 * Holds the outcome of one result download: the path of the written PDF, which stays empty when
 * nothing was written, and the log messages.
 */
using System.Collections.Generic;

namespace ConvertToPDF
{
    public class DownloadResult
    {
        public string ResultPdf { get; set; }
        public List<MessageLog> LogMessages { get; set; }
        public DownloadResult()
        {
            ResultPdf = "";
            LogMessages = new List<MessageLog>();
        }  
    }
}
