namespace Shell32 {
    using System.Reflection;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Embedded COM type of a dual interface: calls go through the vtable, so the _VtblGap members
    /// hold the slots of Application, Parent and Name (get, set), and of GetLink, GetFolder and
    /// IsLink. The DispIds serve late binding.
    /// </summary>
    [ComImport]
    [TypeIdentifier]
    [DefaultMember("Name")]
    [Guid("FAC32C80-CBE4-11CE-8350-444553540000")]
    public interface FolderItem {
        void _VtblGap1_4();

        string Path {
            // Path comes back as a BSTR string.
            [DispId(1610743812)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        void _VtblGap2_3();

        bool IsFolder {
            [DispId(1610743816)]
            get;
        }
    }
}
