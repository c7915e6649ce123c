namespace SelviTix.GeoData.RandomSampler.License
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// This structure defines the license key for the main product license decryption
    /// </summary>
    public struct KEY_PROPERTIES
    {
        /// <summary>
        /// Determines whether the license is for a node locked or floating key
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
        public string KeyType;

        /// <summary>
        /// Determines whether the license does not expire ("0"), or expires based on conditions ("1")
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
        public string LicenseMode;

        /// <summary>
        /// Windows UserID
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
        public string UserID;

        /// <summary>
        /// Maximum instances of the product installed
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
        public string MaxInstall;

        /// <summary>
        /// Number of installations
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
        public string InstallCount;

        /// <summary>
        /// Maximum number of concurrently running instances of the application
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
        public string MaxUser;

        /// <summary>
        /// Maximum number of times the application can execute
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 5)]
        public string MaxExec;

        /// <summary>
        /// Number of executions
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 5)]
        public string ExecCount;

        /// <summary>
        /// Maximum number of uses for a given day
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
        public string MaxDay;

        /// <summary>
        /// Number of uses for the day
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
        public string DayCount;

        /// <summary>
        /// Expiration year
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 5)]
        public string ExpYear;

        /// <summary>
        /// Expiration month
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
        public string ExpMonth;

        /// <summary>
        /// Expiration day
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
        public string ExpDay;

        /// <summary>
        /// Home or Published license decription
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
        public string Options;

        /// <summary>
        /// Modules enabled or disabled
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
        public string Modules;

        /// <summary>
        /// License Key Data
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string KeyData;

        /// <summary>
        /// With ByValTStr, at most SizeConst minus one characters are written, followed by a
        /// terminating null, so this field holds no text. It still takes one slot, though. The
        /// fields total 167 characters, and their order and sizes must match the native layout,
        /// because changing any of them shifts every later field.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string Null;

        /// <summary>
        /// Reserved for future use
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 26)]
        public string Reserved;
    }
}
