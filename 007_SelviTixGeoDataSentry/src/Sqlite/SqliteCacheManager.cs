/*
 * Buffers error rows in memory and writes them in batches to a temporary SQLite database under a
 * hidden .data folder of the report path, using the sqlite-net object mapper. Rows become visible
 * to GetErrors only after a flush, which happens at 1000 buffered rows or when the caller calls
 * Flush. Dispose closes the connection and deletes the file, and the folder too once it is empty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SelviTix.GeoData.Sentry.Sqlite
{
    public class SqliteCacheManager : IDisposable
    {
        private SQLite.SQLiteConnection _conn;
        private string _fileName;
        private List<ErrorInfo> errors = new List<ErrorInfo>();

        public SqliteCacheManager(string reportPath)
        {
            // A fresh GUID per instance keeps several caches under one report path from sharing a
            // file.
            _fileName = Path.Combine(reportPath, ".data", "lh" +  Guid.NewGuid().ToString() + ".db");
            if (!Directory.Exists(Path.GetDirectoryName(reportPath)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(reportPath));
            }

            if (!Directory.Exists(Path.GetDirectoryName(_fileName)))
            {
                var di = Directory.CreateDirectory(Path.GetDirectoryName(_fileName));
                // The hidden attribute is set only when this instance creates the folder.
                di.Attributes = FileAttributes.Directory | FileAttributes.Hidden;
            }

            _conn = CreateDB(_fileName);
        }

        private static SQLite.SQLiteConnection CreateDB(string path)
        {
            if (File.Exists(path))
            {
                File.Delete(path);
            }

            if (!Directory.Exists(Path.GetDirectoryName(path)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
            }

            // The second argument makes sqlite-net store DateTime values as ticks.
            var conn =  new SQLite.SQLiteConnection(path, true);
            conn.CreateTable<ErrorInfo>();

            return conn;
        }

        public void Flush()
        {
            _conn.InsertAll(errors);
            errors.Clear();
        }

        public void AddErrorInfo(ErrorInfo errorInfo)
        {
            errors.Add(errorInfo);
            // Flush empties the buffer, so the count reaches exactly 1000 and never exceeds it.
            if (errors.Count == 1000)
            {
                Flush();
            }
        }

        public IEnumerable<ErrorInfo> GetErrors()
        {
            // Deferred, so rows are read as the caller enumerates and enumeration must finish
            // before Dispose.
            return _conn.DeferredQuery<ErrorInfo>("SELECT * FROM ErrorInfo");
        }

        public void Dispose()
        {
            _conn.Close();
            _conn.Dispose();
            if (File.Exists(_fileName))
            {
                File.Delete(_fileName);
                if (!Directory.EnumerateFileSystemEntries(Path.GetDirectoryName(_fileName)).Any())
                {
                    Directory.Delete(Path.GetDirectoryName(_fileName));
                }
            }

        }
    }
}
