/*
 * Matches the test rows of two Excel run reports and copies each matched target row's outcome onto
 * the source row. ReadSheet maps each workbook's "Test Summary" sheet onto TestSummaryRecord
 * objects by matching header text to DataMember names. CompareReports then pairs each source
 * record with the first target record that IsSameTest accepts. It removes that target so it can't
 * be paired twice and calls CompareTo to store the target's failures, rows and status. Source
 * records with no partner go to a separate list.
 */
using SelviTix.GeoData.Sentry.Data;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;

namespace SelviTix.GeoData.Sentry.Reports
{
    internal class TestSummaryRecord
    {
        /// <summary>
        /// The DataMember names are the header texts ReadSheet looks for in row 0; a property whose
        /// name is missing from the header keeps its default value.
        /// </summary>
        [DataMember(Name = "Test ID")]
        public string TestID { get; set; }

        [DataMember(Name = "Suite")]
        public string Suite { get; set; }

        [DataMember(Name = "Test")]
        public string Test { get; set; }

        [DataMember(Name = "Feature Dataset")]
        public string FeatureDataset { get; set; }

        [DataMember(Name = "Geometric Network")]
        public string GeometricNetwork { get; set; }

        [DataMember(Name = "Feature Class")]
        public string FeatureClass { get; set; }

        [DataMember(Name = "Column")]
        public string Column { get; set; }

        [DataMember(Name = "Test Type and Basic Parameters")]
        public string Parameters { get; set; }

        [DataMember(Name = "Completion Status")]
        public string CompletionStatus { get; set; }
        
        [DataMember(Name = "Failures")]
        public int Failures { get; set; }

        [DataMember(Name = "Rows")]
        public int Rows { get; set; }

        /// <summary>
        /// These have no DataMember, so ReadSheet never fills them; only CompareTo sets them, from
        /// the matched target record.
        /// </summary>
        public int TargetFailures { get; set; }
        public int TargetRows { get; set; }
        public string TargetCompletionStatus { get; set; }



        #region Methods

        /// <summary>
        /// Every descriptive column must match with ordinal string equality. Failures, Rows and
        /// CompletionStatus are ignored, so a test whose outcome changed still matches.
        /// </summary>
        public bool IsSameTest(TestSummaryRecord other)
        {
            if (TestID == other.TestID && Suite == other.Suite && Test == other.Test && 
                FeatureClass == other.FeatureClass && FeatureDataset == other.FeatureDataset &&
                GeometricNetwork == other.GeometricNetwork && Column == other.Column && Parameters == other.Parameters)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns nothing; it copies the other record's outcome into the Target properties so both
        /// runs' values sit on one record.
        /// </summary>
        public void CompareTo(TestSummaryRecord other)
        {
            this.TargetFailures = other.Failures;
            this.TargetRows = other.Rows;
            this.TargetCompletionStatus = other.CompletionStatus;
        }

        #endregion
    }

    public class ExcelReportComparer
    {
        public void CompareReports(string sourceReport, string targetReport)
        {
            XSSFWorkbook wbSource = new XSSFWorkbook(sourceReport);
            XSSFWorkbook wbTarget = new XSSFWorkbook(targetReport);


            var sourceTestSummaries = this.ReadSheet<TestSummaryRecord>(wbSource, "Test Summary");
            var targetTestSummaries = this.ReadSheet<TestSummaryRecord>(wbTarget, "Test Summary");

            List<TestSummaryRecord> newTests = new List<TestSummaryRecord>();
            List<TestSummaryRecord> compared = new List<TestSummaryRecord>();

            foreach (var testSummary in sourceTestSummaries)
            {
                bool testAdded = false;

                foreach (var targetSummary in targetTestSummaries)
                {
                    if (testSummary.IsSameTest(targetSummary))
                    {
                        // Removing inside the foreach works only because break follows at once;
                        // continuing the enumeration after Remove would throw
                        // InvalidOperationException. The removal keeps one target row from
                        // matching a second identical source row.
                        targetTestSummaries.Remove(targetSummary);
                        testSummary.CompareTo(targetSummary);
                        testAdded = true;
                        compared.Add(testSummary);
                        break;
                    }
                }

                if (!testAdded)
                {
                    newTests.Add(testSummary);
                }
            }
        }



        #region Excel Utils

        private List<T> ReadSheet<T>(XSSFWorkbook wb, string sheetName)
        {
            ISheet sheet = wb.GetSheet(sheetName);
            IRow headerRow = sheet.GetRow(0);
            List<string> columnNames = new List<string>();

            // Header cells are read as strings, so every cell below LastCellNum (one past the last
            // index) must hold text.
            for (int i = 0; i < headerRow.LastCellNum; i++)
            {
                columnNames.Add(headerRow.GetCell(i).StringCellValue);
            }

            List<T> records = new List<T>();

            PropertyInfo[] properties = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.GetProperty | BindingFlags.SetProperty);
            Dictionary<string, PropertyInfo> nameMappings = new Dictionary<string, PropertyInfo>();

            foreach (PropertyInfo property in properties)
            {
                Attribute attribute = property.GetCustomAttribute(typeof(DataMemberAttribute));
                if (attribute != null)
                {
                    string key = ((DataMemberAttribute)attribute).Name;
                    // Dictionary.Add throws ArgumentException if two properties share a DataMember
                    // name.
                    nameMappings.Add(key, property);
                }
            }


            // Data rows start at index 1 and run through LastRowNum, which is inclusive, so row 0
            // stays the header.
            for (int i = 1; i <= sheet.LastRowNum; i++)
            {
                IRow currentRow = sheet.GetRow(i);
                T instance = Activator.CreateInstance<T>();


                foreach (var map in nameMappings)
                {
                    int index = columnNames.IndexOf(map.Key);
                    if (index >= 0)
                    {
                        ICell valueCell = currentRow.GetCell(index);

                        if (map.Value.PropertyType == typeof(int))
                        {
                            // Convert.ToInt32 rounds the double to the nearest integer, with
                            // halves going to even: 2.5 becomes 2 and 3.5 becomes 4.
                            int currentValue = Convert.ToInt32(valueCell.NumericCellValue);
                            map.Value.SetValue(instance, currentValue);
                        }

                        // Only int and string properties are filled; properties of other types are
                        // skipped.
                        if (map.Value.PropertyType == typeof(string))
                        {
                            string currentValue = valueCell.StringCellValue;
                            map.Value.SetValue(instance, currentValue);
                        }
                    }
                }

                records.Add(instance);
            }

            return records;
        }

        #endregion
    }
}
