/*
 * Builds a suite of domain-check tests for every field that has a geodatabase domain. It reads
 * field definitions first from each feature class and then from each table. It matches each
 * field's domain name against the geodatabase's coded and range domain lists to choose the kind of
 * test. Each test is a single-column table test carrying the domain name and the AllowNulls flag
 * from the generator data. The tests are added, in the order found, to a suite whose title and
 * description come from the controller settings.
 */
namespace SelviTix.GeoData.Sentry.Controllers.Generators
{

    using SelviTix.GeoData.Sentry.Data;
    using SelviTix.GeoData.Sentry.Data.Sentry;
    using SelviTix.GeoData.Sentry.Controllers;
    using SelviTix.GeoData.Common.DataAccess;
    using ArcGIS.Core.Data;
    using System.Collections.Generic;
    public class DomainsGenerator : ISuiteGenerator
    {
        public DomainsGenerator()
        {
        }

        public SuiteRunData Generate(ILhGeodatabase gdb, GeneratorData generatorData)
        {
            // Feature classes are scanned before tables, so the tests for feature-class fields
            // come first in the finished suite.
            List<WhereClauseData> dataTests = new List<WhereClauseData>();
            AddCodedDomainsFromFeatureClasses(generatorData, gdb, dataTests);
            AddCodedDomainsFromTables(generatorData, gdb, dataTests);

            // The suite takes the collected tests one by one, keeping the order in which they were
            // found.
            SuiteRunData suiteData = new SuiteRunData(ControllersSettings.Default.GeneratedDomainsTitle, ControllersSettings.Default.GeneratedDomainsDescription);
            foreach (WhereClauseData data in dataTests)
            {
                suiteData.Add(data);
            }
            return suiteData;
        }

        private static void AddCodedDomainsFromFeatureClasses(GeneratorData domainsGeneratorData, ILhGeodatabase gdb,
            ICollection<WhereClauseData> dataTests)
        {
            foreach (KeyValuePair<string, LhFeatureClass> kv in gdb.FeatureClasses)
            {
                // The feature class is opened through the shared workspace cache only to read its
                // field definitions; no rows are read here.
                FeatureClassDefinition def = kv.Value.OpenFeatureClass(gdb.WorkspaceCache).GetDefinition();
                string featureClassName = kv.Value.Name;
                AddDomainsFromFields(domainsGeneratorData, gdb, def.GetFields(), featureClassName, dataTests);
            }
        }

        private static void AddCodedDomainsFromTables(GeneratorData domainsGeneratorData, ILhGeodatabase gdb,
            ICollection<WhereClauseData> dataTests)
        {
            foreach (KeyValuePair<string, LhTable> kv in gdb.Tables)
            {
                Table table = kv.Value.OpenTable(gdb.WorkspaceCache);
                // A table's name is passed in the same parameter used for feature class names, so
                // table tests are built exactly like feature-class tests.
                string featureClassName = kv.Value.Name;
                TableDefinition def = table.GetDefinition();
                AddDomainsFromFields(domainsGeneratorData, gdb, def.GetFields(), featureClassName, dataTests);
            }
        }

        private static void AddDomainsFromFields(GeneratorData domainsGeneratorData, ILhGeodatabase gdb,
            IEnumerable<Field> fields, string featureClassName, ICollection<WhereClauseData> dataTests)
        {
            foreach (Field field in fields)
            {
                // A field with no domain produces no test.
                if (field.GetDomain() == null) continue;
                // The coded list is checked first, so a domain name found in both lists gives a
                // coded test. A name found in neither list adds nothing.
                if (gdb.Domains.CodedDomains.ContainsKey(field.GetDomain().GetName()))
                {
                    AddCodedDomain(domainsGeneratorData, field, featureClassName, dataTests);
                }
                else if (gdb.Domains.RangeDomains.ContainsKey(field.GetDomain().GetName()))
                {
                    AddRangeDomain(domainsGeneratorData, field, featureClassName, dataTests);
                }
            }
        }

        private static void AddRangeDomain(GeneratorData domainsGeneratorData, Field field, string featureClassName,
            ICollection<WhereClauseData> dataTests)
        {
            // The field becomes a one-column table test tagged with its domain name as
            // DomainSource. The domain name is passed again as the domain to check, together with
            // the AllowNulls flag.
            RangeDomainData data = new RangeDomainData(
                new TableTestData(featureClassName, new[] { field.Name }) { DomainSource = field.GetDomain().GetName() },
                field.GetDomain().GetName(), domainsGeneratorData.AllowNulls);
            dataTests.Add(data);
        }

        private static void AddCodedDomain(GeneratorData domainsGeneratorData, Field field, string featureClassName,
            ICollection<WhereClauseData> dataTests)
        {
            // This has the same shape as the range case, but it builds a coded-domain test.
            CodedDomainData data = new CodedDomainData(
                new TableTestData(featureClassName, new[] { field.Name }) { DomainSource = field.GetDomain().GetName() },
                field.GetDomain().GetName(), domainsGeneratorData.AllowNulls);
            dataTests.Add(data);
        }
    }
}
