/*
 * Declares Outlook's attachment collection as an embedded COM interface, so its items can be
 * enumerated and new attachments added to an item.
 */
namespace Microsoft.Office.Interop.Outlook
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [DefaultMember("Item"), TypeIdentifier, ComImport, Guid("0006303C-0000-0000-C000-000000000046")]
    public interface Attachments : IEnumerable
    {
        /// <summary>
        /// Each argument is sent as a VARIANT and the optional ones can be omitted; the new
        /// attachment comes back as a COM interface.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x65)]
        Microsoft.Office.Interop.Outlook.Attachment Add([In, MarshalAs(UnmanagedType.Struct)] object Source, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Type, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Position, [In, Optional, MarshalAs(UnmanagedType.Struct)] object DisplayName);
    }
}
