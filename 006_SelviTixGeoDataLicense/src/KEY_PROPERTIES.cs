/*
 * Mirrors a fixed-size ANSI record of license key fields for marshaling between managed and
 * unmanaged memory. Each string is stored inline as a fixed-length character buffer with one-byte
 * packing, so field order and the SizeConst values fix the byte layout, which totals 167 bytes.
 */
namespace SelviTix.GeoData.License
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Sequential layout with Pack = 1 places the fields back to back with no padding, so
    /// reordering or resizing any field shifts the offset of every field after it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct KEY_PROPERTIES
    {
        /// <summary>
        /// ByValTStr with SizeConst 3 reserves 3 inline bytes, and the marshaler keeps room for the
        /// terminator, so at most 2 characters survive a managed-to-unmanaged copy.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)] 
        public string KeyType;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)] 
        public string LicenseMode;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
        public string UserID;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
        public string MaxInstall;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
        public string InstallCount;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
        public string MaxUser;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 5)]
        public string MaxExec;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 5)]
        public string ExecCount;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
        public string MaxDay;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
        public string DayCount;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 5)]
        public string ExpYear;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
        public string ExpMonth;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
        public string ExpDay;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
        public string Options;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
        public string Modules;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string KeyData;

        /// <summary>
        /// With SizeConst 1 the buffer holds only the terminator, so this field carries no
        /// characters.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string Null;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 26)]
        public string Reserved;
    }
}
