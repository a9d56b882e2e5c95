namespace Microsoft.Office.Interop.Outlook
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Embedded interop type for the application object. "new Application()" creates the CoClass,
    /// which here is the Outlook stand-in in stubs/Outlook.
    /// </summary>
    [ComImport, Guid("00063001-0000-0000-C000-000000000046"), CoClass(typeof(Stubs.Outlook.ApplicationStandIn)), TypeIdentifier]
    public interface Application
    {
        /// <summary>
        /// Creates a new, unsaved item of the given type.
        /// </summary>
        [return: MarshalAs(UnmanagedType.IDispatch)]
        [MethodImpl(MethodImplOptions.InternalCall), DispId(266)]
        object CreateItem([In] Microsoft.Office.Interop.Outlook.OlItemType ItemType);
    }
}
