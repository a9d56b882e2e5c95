/*
 * Declares the part of Outlook's mail item COM interface that this code uses: showing the item,
 * reading or setting its subject, and getting its attachment collection.
 */
namespace Microsoft.Office.Interop.Outlook
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, Guid("00063034-0000-0000-C000-000000000046"), TypeIdentifier]
    public interface _MailItem
    {
        /// <summary>
        /// Modal is sent as a VARIANT and may be omitted.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(61606)]
        void Display([In, Optional, MarshalAs(UnmanagedType.Struct)] object Modal);
        [DispId(55)]
        string Subject { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall), DispId(55)] get; [param: In, MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall), DispId(55)] set; }
        /// <summary>
        /// Read-only; it returns the collection declared in Attachments.
        /// </summary>
        [DispId(63509)]
        Microsoft.Office.Interop.Outlook.Attachments Attachments { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall), DispId(63509)] get; }
    }
}
