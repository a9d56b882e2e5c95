namespace Microsoft.Office.Interop.Outlook
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// One attachment of an item, as Attachments.Add returns it. No member is used.
    /// </summary>
    [ComImport, Guid("00063007-0000-0000-C000-000000000046"), TypeIdentifier]
    public interface Attachment
    {
    }
}
