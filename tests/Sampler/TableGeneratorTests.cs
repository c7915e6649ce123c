/*
 * Drives the command that builds the random sample table through three clicks on one map, and the
 * order matters because each click depends on what the previous one left. The map starts without
 * the table, so the first click creates it with ten fields. Once one sample row has been stored, a
 * click answered No keeps that row, and a click answered Yes leaves the table empty.
 */
using System.Windows.Forms;
using ESRI.ArcGIS.Geodatabase;
using SelviTix.GeoData.RandomSampler.Commands;
using SelviTix.GeoData.RandomSampler.DataAccess;
using Xunit;

namespace SelviTix.Tests.Sampler
{
    [Collection("Sampler")]
    public class TableGeneratorTests
    {
        [Fact]
        public void TheTableGeneratorCreatesTheSampleTableAndReplacesItOnlyWhenTheUserSaysYes()
        {
            SamplerMap.License();
            // Opening without the sample table makes the first click take the create path, not the
            // replace question.
            var host = SamplerMap.Open(withSampleTable: false);
            var command = new RandomSampleTableGenerateCommand();
            command.OnCreate(host.Catalog);

            using (var messageBoxes = new MessageBoxes())
            {
                command.OnClick();
                Assert.Equal(new[] { "Random Sample Table Generated." }, messageBoxes.Texts);
            }
            var table = host.Workspace.OpenTable(GdrsTableFactory.GeoDataRandomSamplesTableName);
            Assert.Equal(
                new[] { "OBJECTID", "SampleName", "UserID", "LastEditDateTime", "CreateDateTime", "Locked", "SampleDetails", "SampleRows", "ErrorDetails", "LastEditVersion" },
                Enumerable.Range(0, table.Fields.FieldCount).Select(i => table.Fields.get_Field(i).Name));
            host.CreateSamples(SamplerMap.Details("Kept", SampleMethods.Absolute, 2, "PARCEL_ID"), "Parcels");

            using (var messageBoxes = new MessageBoxes(DialogResult.No))
            {
                command.OnClick();
                Assert.StartsWith("The custom table 'GeoDataRandomSamples' already exists.", Assert.Single(messageBoxes.Texts));
            }
            // The single stored sample is what lets the No branch (one row kept) be told apart
            // from the Yes branch.
            Assert.Equal(1, host.Workspace.OpenTable(GdrsTableFactory.GeoDataRandomSamplesTableName).RowCount(null));

            using (var messageBoxes = new MessageBoxes(DialogResult.Yes))
            {
                command.OnClick();
                // Yes shows the replace question plus one further box; No showed only the
                // question.
                Assert.Equal(2, messageBoxes.Texts.Count);
            }
            // Zero rows, against one after No, shows the table was made again rather than kept.
            Assert.Equal(0, host.Workspace.OpenTable(GdrsTableFactory.GeoDataRandomSamplesTableName).RowCount(null));
        }
    }
}
