namespace Microsoft.Office.Interop.Outlook
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The mail item as CreateItem(olMailItem) returns it; its members are those of _MailItem.
    /// </summary>
    [ComImport, Guid("00063034-0000-0000-C000-000000000046"), TypeIdentifier]
    public interface MailItem : Microsoft.Office.Interop.Outlook._MailItem
    {
    }
}
