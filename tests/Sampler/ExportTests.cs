/*
 * Exercises ManageSamplesViewModel.ExportSample end to end. A six-row sample on Mains is created,
 * and one row is marked visited with a comment and an error. A basic export and a management-view
 * export are then written beside the geodatabase and read back. The expected lines fix the CSV
 * layout: column order, quoting of fields that hold commas, quotes or line breaks, the companion
 * _ErrorDetails file and the computed completion figure.
 */
using SelviTix.GeoData.RandomSampler.DataAccess;
using SelviTix.GeoData.RandomSampler.Domain;
using SelviTix.GeoData.RandomSampler.Esri;
using SelviTix.GeoData.RandomSampler.ViewModels;
using Xunit;

namespace SelviTix.Tests.Sampler
{
    [Collection("Sampler")]
    public class ExportTests
    {
        [Fact]
        public void TheExportsWriteTheSampleRowsTheErrorDetailsAndTheManagementView()
        {
            SamplerMap.License();
            var host = SamplerMap.Open();
            host.CreateSamples(SamplerMap.Details("Mains, review", SampleMethods.Absolute, 6, "ASSET_ID"), "Mains");
            var samples = host.Samples();
            var sample = samples.GetSampleByName("Mains, review");
            // ObjectId 2 is the row whose identifier value is expected as M-02 in the export
            // below.
            var row = sample.Rows.Single(r => r.ObjectId == 2);
            row.HasBeenVisited = true;
            row.ErrorsCount = 1;
            row.Comments = "Leak, \"minor\"";
            sample.Details.VisitedCount = 1;
            sample.Details.ErrorsCount = 1;
            sample.Details.Reviewer = "GIS Analyst";
            // The row changes and the error are stored while this user holds the lock. Unlock
            // follows, so the management view reports Locked as False.
            samples.TryLock(sample.Details);
            samples.Save(sample);
            new SampleErrorsRepository(new RandomSamplerWorkspaceFactory().Create(host.Application)).Save(new SampleErrors
            {
                SampleId = sample.Details.SampleId,
                Errors = new[] { new SampleErrors.Error { SampleRowGuid = row.Guid, Comment = "Wrong\nmaterial", ErrorType = "Attribute" } }
            });
            samples.Unlock(sample.Details);
            var viewModel = new ManageSamplesViewModel(host.Application);
            var errors = new List<string>();
            // Any error the view model raises during either export is collected here and fails the
            // final assertion.
            viewModel.ErrorOccured += (s, e) => errors.Add(e.Data.UiMessage);
            string folder = Path.GetDirectoryName(host.GdbPath);

            viewModel.ExportSample(new ExportDetails
            {
                Path = Path.Combine(folder, "Mains review.csv"),
                SampleIds = new[] { sample.Details.SampleId },
                AdditionalFields = new[] { "MATERIAL" }
            });
            viewModel.ExportSample(new ExportDetails
            {
                Path = Path.Combine(folder, "ManagementViewExport.csv"),
                SampleIds = new[] { sample.Details.SampleId },
                ExportType = ExportType.ManagementView
            });

            var rows = File.ReadAllLines(Path.Combine(folder, "Mains review.csv"));
            Assert.Equal(
                "Sample Name,DataSet,Errors,Visited,Further Action,Last User,Date,Comments,Identifier Field ,Identifier Value,Object ID,MATERIAL",
                rows[0]);
            // Each of the six sample rows starts with the sample name in quotes, because the name
            // holds a comma.
            Assert.Equal(6, rows.Skip(1).Count(l => l.StartsWith("\"Mains, review\",Mains,")));
            // The comment is quoted with its inner quotes doubled, and Last User and Date are
            // expected empty for this row.
            Assert.Contains("\"Mains, review\",Mains,1,True,False,,,\"Leak, \"\"minor\"\"\",ASSET_ID,M-02,2,Ductile Iron", rows);
            // The error details file takes the export's file name plus _ErrorDetails and holds one
            // line per error. The line break inside the comment stays inside its quoted field.
            Assert.Equal(
                "Sample Name,DataSet,Identifier Field ,Identifier Value,Object ID,Error Type,Error Comments,MATERIAL" + Environment.NewLine +
                "\"Mains, review\",Mains,ASSET_ID,M-02,2,Attribute,\"Wrong\nmaterial\",Ductile Iron" + Environment.NewLine,
                File.ReadAllText(Path.Combine(folder, "Mains review_ErrorDetails.csv")));
            var management = File.ReadAllLines(Path.Combine(folder, "ManagementViewExport.csv"));
            Assert.Equal("Sample Name,Sample Method,Locked,Last User,Size,Errors,Visited,% Complete,DataSet,Reviewer,Created,", management[0]);
            // Percent complete is 1 visited out of a size of 6, which is 16.67 to two places.
            // StartsWith leaves out the Created value at the end of the line.
            Assert.StartsWith("\"Mains, review\",Absolute,False," + Environment.UserName + ",6,1,1,16.67,Mains,GIS Analyst,", management[1]);
            Assert.Empty(errors);
        }
    }
}
