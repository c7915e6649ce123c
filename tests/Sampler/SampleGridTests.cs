using System.Data;
using SelviTix.GeoData.RandomSampler.DataAccess;
using SelviTix.GeoData.RandomSampler.Domain;
using SelviTix.GeoData.RandomSampler.Esri;
using SelviTix.GeoData.RandomSampler.ViewModels;
using Xunit;

namespace SelviTix.Tests.Sampler
{
    [Collection("Sampler")]
    public class SampleGridTests
    {
        [Fact]
        public void TheGridLoadsASampleLockedForTheUserAndSavesVisitsCommentsAndErrors()
        {
            SamplerMap.License();
            var host = SamplerMap.Open();
            host.CreateSamples(SamplerMap.Details("Hydrant review", SampleMethods.Absolute, 3, "ASSET_ID"), "Hydrants");
            int sampleId = host.Samples().GetSampleByName("Hydrant review").Details.SampleId;
            var viewModel = new RandomSampleGridViewModel(host.Application);
            var errorMessages = new List<string>();
            viewModel.ErrorOccured += (s, e) => errorMessages.Add(e.Data.UiMessage);
            Sample loaded = null;
            DataTable errors = null;
            viewModel.LoadSampleDone += (s, e) => loaded = e.Data;
            viewModel.LoadErrorsDone += (s, e) => errors = e.Data;

            viewModel.LoadSample(sampleId);
            Assert.True(loaded.Details.IsLocked);
            Assert.Equal(Environment.UserName, loaded.Details.LastEditUserId);
            var rows = loaded.SampleRowsAsTable;
            Assert.Equal(3, rows.Rows.Count);
            rows.Rows[0]["HasBeenVisited"] = true;
            rows.Rows[0]["Comments"] = "Cap missing";
            rows.Rows[0]["ErrorsCount"] = 1;
            errors.Rows.Add(rows.Rows[0]["Guid"], "No cap on the outlet", "Missing Feature");
            viewModel.SaveSample(rows);
            viewModel.SaveSampleErrors(errors);
            viewModel.UnLoadSample();

            var saved = host.Samples().GetSampleById(sampleId);
            Assert.Equal(1, saved.Details.VisitedCount);
            Assert.Equal(1, saved.Details.ErrorsCount);
            Assert.False(saved.Details.IsLocked);
            var visited = Assert.Single(saved.Rows, r => r.HasBeenVisited);
            Assert.Equal("Cap missing", visited.Comments);
            var error = Assert.Single(saved.Errors.Errors);
            Assert.Equal(visited.Guid, error.SampleRowGuid);
            Assert.Equal("Missing Feature", error.ErrorType);
            Assert.Empty(errorMessages);
        }

        [Fact]
        public void TheGridCannotSaveASampleThatAnotherUserHasLockedAndShowsUnknownErrorTypesAsGeneric()
        {
            SamplerMap.License();
            var host = SamplerMap.Open();
            host.CreateSamples(SamplerMap.Details("Locked review", SampleMethods.Absolute, 2, "ASSET_ID"), "Hydrants");
            var samples = host.Samples();
            var sample = samples.GetSampleByName("Locked review");
            samples.TryLock(sample.Details);
            new SampleErrorsRepository(new RandomSamplerWorkspaceFactory().Create(host.Application)).Save(new SampleErrors
            {
                SampleId = sample.Details.SampleId,
                Errors = new[] { new SampleErrors.Error { SampleRowGuid = sample.Rows[0].Guid, ErrorType = "Retired Type" } }
            });
            var row = host.Workspace.OpenTable(GdrsTableFactory.GeoDataRandomSamplesTableName).GetRow(sample.Details.SampleId);
            row.set_Value(row.Fields.FindField("UserID"), "someone.else");
            row.Store();
            var viewModel = new RandomSampleGridViewModel(host.Application);
            var messages = new List<string>();
            viewModel.ErrorOccured += (s, e) => messages.Add(e.Data.UiMessage);
            Sample loaded = null;
            DataTable errors = null;
            viewModel.LoadSampleDone += (s, e) => loaded = e.Data;
            viewModel.LoadErrorsDone += (s, e) => errors = e.Data;

            viewModel.LoadSample(sample.Details.SampleId);
            viewModel.SaveSample(loaded.SampleRowsAsTable);

            Assert.Equal("someone.else", loaded.Details.LastEditUserId);
            Assert.Equal("Generic", Assert.Single(errors.Rows.Cast<DataRow>())["ErrorType"]);
            Assert.Equal(new[] { "User someone.else has a lock on the sample. Unable to save sample." }, messages);
        }
    }
}
