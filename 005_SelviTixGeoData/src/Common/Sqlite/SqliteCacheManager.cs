/*
 * Buffers error records and writes test records to a per-instance SQLite file, reads them back,
 * and deletes the file on disposal. The writing constructor always builds a fresh database with
 * both tables under a hidden .data folder. The read-only constructor opens an existing path. Error
 * rows are held in memory and written in batches, so Flush must run before GetErrors can see them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SelviTix.GeoData.Common.Sqlite
{
    public class SqliteCacheManager : IDisposable
    {
        public SqliteCacheManager(string reportPath)
        {
            // A new GUID for each instance keeps caches under the same report path from sharing a
            // file.
            _fileName = Path.Combine(reportPath, ".data", "lh" + Guid.NewGuid().ToString() + ".db");

            // This creates the parent of reportPath; the .data step below creates any missing
            // folders along the way.
            if (!Directory.Exists(Path.GetDirectoryName(reportPath)))
                Directory.CreateDirectory(Path.GetDirectoryName(reportPath));

            if (!Directory.Exists(Path.GetDirectoryName(_fileName)))
            {
                // Only a newly created .data folder is marked hidden; an existing one keeps its
                // attributes.
                Directory.CreateDirectory(Path.GetDirectoryName(_fileName)).Attributes =
                    FileAttributes.Directory | FileAttributes.Hidden;
            }
            _conn = CreateDB(_fileName);
        }

        public SqliteCacheManager(string dbPath, bool readOnly)
        {
            if (readOnly)
            {
                _fileName = dbPath;
                _conn = OpenDB(_fileName);
            }
            else
            {
                // A call with readOnly false always fails, so new caches come only from the other
                // constructor.
                throw new Exception("Must be read only");
            }
        }

        private static SQLite.SQLiteConnection OpenDB(string path)
        {
            return new SQLite.SQLiteConnection(path, true);
        }

        private static SQLite.SQLiteConnection CreateDB(string path)
        {
            if (File.Exists(path))
                File.Delete(path);

            if (!Directory.Exists(Path.GetDirectoryName(path)))
                Directory.CreateDirectory(Path.GetDirectoryName(path));

            SQLite.SQLiteConnection conn = new SQLite.SQLiteConnection(path, true);
            conn.CreateTable<ErrorInfo>();
            conn.CreateTable<TestInfo>();
            return conn;
        }

        public void Flush()
        {
            // If InsertAll throws, Clear is never reached and the rows stay buffered.
            _conn.InsertAll(errors, true);
            errors.Clear();
        }

        public void AddErrorInfo(ErrorInfo errorInfo)
        {
            errors.Add(errorInfo);
            // Equality is enough because Flush empties the list: the 1000th add writes rows 1 to
            // 1000, and the count restarts at zero for the next batch.
            if (errors.Count == 1000)
                Flush();
        }

        public void AddTestInfo(TestInfo testInfo)
        {
            _conn.Insert(testInfo);
        }

        private List<ErrorInfo> errors = new List<ErrorInfo>();
        private SQLite.SQLiteConnection _conn;
        private string _fileName;

        public string CachePath { get { return _fileName; } }

        public IEnumerable<ErrorInfo> GetErrors()
        {
            // The query runs lazily, so it must be consumed before Dispose closes the connection.
            // Rows still in the buffer are not returned.
            return _conn.DeferredQuery<ErrorInfo>("SELECT * FROM ErrorInfo");
        }

        public IEnumerable<TestInfo> GetTests()
        {
            return _conn.DeferredQuery<TestInfo>("SELECT * FROM TestInfo");
        }

        public void Dispose()
        {
            // Buffered errors are not flushed here. The file is deleted even when it came from the
            // read-only constructor.
            _conn.Close();
            _conn.Dispose();
            if (File.Exists(_fileName))
            {
                File.Delete(_fileName);
                // The folder is removed only when this file was its last entry.
                if (!Directory.EnumerateFileSystemEntries(Path.GetDirectoryName(_fileName)).Any())
                {
                    Directory.Delete(Path.GetDirectoryName(_fileName));
                }
            }
        }
    }

    public class TestInfo
    {
        public string SuiteName { get; set; }
        public string TestID { get; set; }
        public string PresentationName { get; set; }
        public string FeatureDataset { get; set; }
        public string GeometricNetwork { get; set; }
        public string FeatureClass { get; set; }
        public string Column { get; set; }
        public string CompletionCode { get; set; }
        public int FailureCount { get; set; }
        public int TotalCount { get; set; }
        public string ReportParameters { get; set; }
    }

    public class ErrorInfo
    {
        public string TableName { get; set; }
        public string TestNum { get; set; }
        public string TestSuite { get; set; }
        public string TestType { get; set; }
        public string Subtype { get; set; }
        public string AssetType { get; set; }
        public string OID { get; set; }
        public string GlobalID { get; set; }
        public string TestDescription { get; set; }
        public DateTime TimeStamp { get; set; }
    }
}
