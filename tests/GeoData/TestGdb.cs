using GdbStorage;
using SelviTix.GeoData.Common.Util;

namespace SelviTix.Tests.GeoData
{
    /// <summary>
    /// Makes a file geodatabase (a .gdb folder in the stand-in's layout) from .sql text, in a new temporary folder.
    /// </summary>
    public static class TestGdb
    {
        public static readonly string LogFolder = Path.Combine(Path.GetTempPath(), "selvitix-tests");

        /// <summary>Creates &lt;temp&gt;/&lt;new folder&gt;/&lt;name&gt;.gdb from the .sql file copied next to the tests.</summary>
        public static string Create(string sqlFile, string name = "test")
        {
            string path = Path.Combine(Path.GetTempPath(), "selvitix-" + Guid.NewGuid().ToString("N"), name + ".gdb");
            using (var store = GdbStore.Create(path))
            {
                store.Execute(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GeoData", sqlFile)));
            }
            return path;
        }

        /// <summary>Starts the log that the geodatabase code writes to (the first call in the process decides the file).</summary>
        public static void InitializeLog()
        {
            Directory.CreateDirectory(LogFolder);
            Logger.Initialize(LogFolder, "geodata-tests.log", 1024, Logger.LogLevelDebug);
        }
    }
}
