using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using SelviTix.GeoData.RandomSampler.DataAccess;
using Xunit;

namespace SelviTix.Tests.Sampler
{
    [Collection("Sampler")]
    public class CreateSampleTests
    {
        public CreateSampleTests()
        {
            SamplerMap.License();
        }

        [Fact]
        public void AnAbsoluteSampleOfAWholeLayerIsStoredAsOneUnlockedRowWithItsBlobsAndVersion()
        {
            var host = SamplerMap.Open();

            host.CreateSamples(SamplerMap.Details("Parcel check", SampleMethods.Absolute, 5, "PARCEL_ID"), "Parcels");

            var table = host.Workspace.OpenTable(GdrsTableFactory.GeoDataRandomSamplesTableName);
            var row = table.Search(null, false).NextRow();
            Assert.Equal("Parcel check", row.get_Value(row.Fields.FindField("SampleName")));
            Assert.Equal(DBNull.Value, row.get_Value(row.Fields.FindField("Locked")));
            Assert.Equal("1.1.0.0", row.get_Value(row.Fields.FindField("LastEditVersion")));
            Assert.IsType<DateTime>(row.get_Value(row.Fields.FindField("CreateDateTime")));

            var sample = host.Samples().GetSampleByName("Parcel check");
            Assert.Equal(SampleMethods.Absolute, sample.Details.SampleMethod);
            Assert.Equal(new[] { "Parcels" }, sample.Details.Datasets);
            Assert.Equal(5, sample.Details.SampleSize);
            Assert.Equal(5, sample.Rows.Select(r => r.ObjectId).Distinct().Count(oid => oid >= 1 && oid <= 20));
            Assert.All(sample.Rows, r => Assert.Equal("Parcels", r.DatasetName));
        }

        [Fact]
        public void APercentageSampleOfTheSelectedFeaturesIsSplitIntoPartsAtTheBreakpoint()
        {
            var host = SamplerMap.Open();
            host.Select(host.Layer("Hydrants"), "OBJECTID <= 8");

            var details = SamplerMap.Details("Hydrant check", SampleMethods.Percentage, 50, "ASSET_ID", breakpoint: 3);
            details.SampleSelectionType = SampleSelectionType.SelectedFeatures;

            host.CreateSamples(details, "Hydrants");

            var part1 = host.Samples().GetSampleByName("Hydrant check_1");
            var part2 = host.Samples().GetSampleByName("Hydrant check_2");
            Assert.Equal(3, part1.Details.SampleSize);
            Assert.Equal(1, part2.Details.SampleSize);
            var rows = part1.Rows.Concat(part2.Rows).ToList();
            Assert.Equal(rows.Select(r => r.ObjectId).OrderBy(oid => oid), rows.Select(r => r.ObjectId));
            Assert.All(rows, r => Assert.InRange(r.ObjectId, 1, 8));
            Assert.All(rows, r => Assert.Equal($"H-{r.ObjectId:00}", r.CustomColumnValue));
        }

        [Fact]
        public void TheWhereClauseNarrowsTheLayerAndAnEmptyOrInvalidOneIsReported()
        {
            var host = SamplerMap.Open();
            var rural = SamplerMap.Details("Rural", SampleMethods.Absolute, 50, "PARCEL_ID");
            rural.WhereClause = "ZONE = 'Rural'";
            var none = SamplerMap.Details("None", SampleMethods.Absolute, 5, "PARCEL_ID");
            none.WhereClause = "ZONE = 'Industrial'";
            var invalid = SamplerMap.Details("Invalid", SampleMethods.Absolute, 5, "PARCEL_ID");
            invalid.WhereClause = "ZONE = ";

            host.CreateSamples(rural, "Parcels");
            var error = Assert.Throws<InvalidOperationException>(() => host.CreateSamples(none, "Parcels"));
            var sqlError = Assert.Throws<InvalidOperationException>(() => host.CreateSamples(invalid, "Parcels"));

            Assert.Equal(new[] { 11, 12, 13, 14, 15, 16 }, host.Samples().GetSampleByName("Rural").Rows.Select(r => r.ObjectId));
            Assert.Equal("No sample data returned for the following samples: None", error.Message);
            Assert.StartsWith("Invalid SQL in where clause.", sqlError.Message);
            Assert.True(host.Samples().IsSampleNameUnique("None"));
        }
    }
}
