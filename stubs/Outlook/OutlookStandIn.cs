// Stand-in for Microsoft Outlook. There is no COM on this machine, so this is the CoClass behind
// "new Microsoft.Office.Interop.Outlook.Application()". A mail item is not shown to a user:
// Display writes it (subject.txt and the attached files under their names) into a new folder of
// the outbox named by the OUTLOOK_OUTBOX environment variable (default: <temp>/OutlookOutbox)
// and returns at once.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Microsoft.Office.Interop.Outlook;

namespace Stubs.Outlook
{
    /// <summary>
    /// Application object of the stand-in.
    /// </summary>
    public class ApplicationStandIn : Application
    {
        public object CreateItem(OlItemType ItemType)
        {
            if (ItemType != OlItemType.olMailItem) throw new NotSupportedException("Only mail items are supported.");
            return new MailItemStandIn();
        }
    }

    /// <summary>
    /// Mail item of the stand-in.
    /// </summary>
    public class MailItemStandIn : MailItem
    {
        private AttachmentsStandIn attachments = new AttachmentsStandIn();

        public string Subject { get; set; }

        public Attachments Attachments
        {
            get { return attachments; }
        }

        /// <summary>
        /// Writes the mail into the outbox instead of opening a window.
        /// </summary>
        public void Display(object Modal)
        {
            string outbox = Environment.GetEnvironmentVariable("OUTLOOK_OUTBOX");
            if (String.IsNullOrEmpty(outbox)) outbox = Path.Combine(Path.GetTempPath(), "OutlookOutbox");

            string mailFolder = Path.Combine(outbox, DateTime.Now.ToString("yyyyMMdd-HHmmss") + "-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(mailFolder);
            File.WriteAllText(Path.Combine(mailFolder, "subject.txt"), Subject ?? "");
            foreach (AttachmentStandIn attachment in attachments)
            {
                File.WriteAllBytes(Path.Combine(mailFolder, attachment.FileName), attachment.Data);
            }
        }
    }

    /// <summary>
    /// Attachment list of a mail item.
    /// </summary>
    public class AttachmentsStandIn : Attachments
    {
        private List<AttachmentStandIn> items = new List<AttachmentStandIn>();

        /// <summary>
        /// Reads the file at once, since the caller may delete it right after.
        /// </summary>
        public Attachment Add(object Source, object Type, object Position, object DisplayName)
        {
            string path = (string)Source;
            AttachmentStandIn attachment = new AttachmentStandIn { FileName = Path.GetFileName(path), Data = File.ReadAllBytes(path) };
            items.Add(attachment);
            return attachment;
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }

    /// <summary>
    /// One attached file: its name and bytes.
    /// </summary>
    public class AttachmentStandIn : Attachment
    {
        public string FileName { get; set; }
        public byte[] Data { get; set; }
    }
}
