namespace Shell32 {
    using System.Reflection;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Embedded COM type; members are bound by the DispIds below, so they must match the Shell
    /// automation interface.
    /// </summary>
    [ComImport]
    [TypeIdentifier]
    [DefaultMember("Name")]
    [Guid("FAC32C80-CBE4-11CE-8350-444553540000")]
    public interface FolderItem {
        string Path {
            // Path comes back as a BSTR string.
            [DispId(1610743812)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        bool IsFolder {
            [DispId(1610743816)]
            get;
        }
    }
}
